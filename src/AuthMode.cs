/// <summary>
/// How a cloud request signs in; its name is sent as the auth table's mode.
/// </summary>
public enum AuthMode
{
	Device,
	User,
}
