using UnityEngine;

/// <summary>
/// The current pet: it comes along in a run, flying behind the skater.
/// </summary>
public class PetBehaviour : MonoBehaviour
{
	public Vector3 offset = new Vector3(-0.8f, 1.2f, 0f);

	private GamePlayer player;

	public void Begin(Game game, GamePlayer player)
	{
		this.player = player;
		this.transform.position = player.transform.position + this.offset;
		this.gameObject.SetActive(true);
	}

	public void Step()
	{
		this.transform.position = Vector3.Lerp(this.transform.position, this.player.transform.position + this.offset, 5f * Time.deltaTime);
	}

	public void End()
	{
		this.gameObject.SetActive(false);
	}
}
