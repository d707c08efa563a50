using UnityEngine;

/// <summary>
/// A character standing in the menu scene with its skin and the current board. When a run starts
/// it skates off until the player takes over.
/// </summary>
public class MainMenuCharacter : MonoBehaviour
{
	public float skateSpeed = 8f;

	private GamePlayerSkin skin;

	private GameObject board;

	private bool skating;

	public void Show(GamePlayerSkin skin, Vector3 position)
	{
		this.skin = skin;
		this.skating = false;
		this.transform.position = position;
		skin.transform.parent = this.transform;
		skin.transform.localPosition = Vector3.zero;
		skin.transform.localRotation = Quaternion.identity;
		skin.transform.localScale = Vector3.one;
		skin.gameObject.SetActive(true);
		this.gameObject.SetActive(true);
		skin.animationPlayer.Play(skin.animationPlayer.GetAnimation("MainMenuIdle"), true);
	}

	public void SetBoard(BoardDefinition definition)
	{
		Object.Destroy(this.board);
		this.board = (GameObject)Object.Instantiate(definition.prefab);
		this.board.transform.parent = this.transform;
		this.board.transform.localPosition = Vector3.zero;
	}

	public void StartSkating()
	{
		this.skating = true;
		this.skin.animationPlayer.Play(this.skin.animationPlayer.GetAnimation("MainMenuSkate"), true);
	}

	public void PlayingStarted()
	{
		this.skating = false;
	}

	private void Update()
	{
		if (this.skating)
		{
			this.transform.position += Vector3.right * this.skateSpeed * Time.deltaTime;
		}
	}
}
