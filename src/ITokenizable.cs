/// <summary>
/// Gives each implementing object a read-only string TokenID.
/// </summary>
public interface ITokenizable
{
	string TokenID { get; }
}
