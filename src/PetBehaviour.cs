using UnityEngine;

/// <summary>
/// The current pet, made for a run: it flies behind the skater until the playing state ends.
/// </summary>
public class PetBehaviour : MonoBehaviour
{
	private static readonly Vector3 Offset = new Vector3(-0.8f, 1.2f, 0f);

	private GamePlayer player;

	public void Begin(Game game, GamePlayer player)
	{
		this.player = player;
		this.transform.position = player.transform.position + Offset;
		this.gameObject.SetActive(true);
	}

	public void Step()
	{
		this.transform.position = Vector3.Lerp(this.transform.position, this.player.transform.position + Offset, 5f * Time.deltaTime);
	}

	public void End()
	{
		Destroy(this.gameObject);
	}
}
