/// <summary>
/// Embedded makes JsonSerializer fill the object a property already holds instead of creating one.
/// </summary>
public enum JsonOption
{
	Simple,
	Embedded,
	Container,
}
