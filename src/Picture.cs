public class Picture
{
	public Picture() { }

	/// <summary>
	/// Holds the object found under the JSON key "data".
	/// </summary>
	[JsonSerializable("data")]
	public PictureData Data { get; set; } 
}
