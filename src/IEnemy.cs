/// <summary>
/// Implemented by objects whose Explode method is called with no arguments.
/// </summary>
public interface IEnemy
{
	void Explode();
}
