/// <summary>
/// JSON-mapped event version number and image name.
/// </summary>
public class EventInfo {
	
	public EventInfo() {}
	
	[JsonSerializable("Version")]
	public int Version
	{
		get; set;
	}
	
	[JsonSerializable("Image")]
	public string Image
	{
		get; set;
	}	
}
