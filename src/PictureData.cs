/// <summary>
/// Each property maps to a snake_case JSON key through its attribute.
/// </summary>
public class PictureData
{
	public PictureData() { }

	[JsonSerializable("height")]
	public int Height { get; set; } 

	[JsonSerializable("width")]
	public int Width { get; set; } 

	[JsonSerializable("is_silhouette")]
	public bool IsSilhouette { get; set; }

	[JsonSerializable("url")]
	public string URL { get; set; } 
}
