using UnityEngine;
using Xunit;

public class RunTests
{
	private static Game NewGame()
	{
		Engine.Reset();
		PlayerPrefs.Folder = null;
		Game game = new GameObject("Game").AddComponent<Game>();
		game.settings = new GameObject("GameSettings").AddComponent<GameSettings>();
		game.Session = new GameSession();
		return game;
	}

	private static GamePlayer NewPlayer(Game game, Vector3 position)
	{
		GamePlayer player = ((GameObject)Object.Instantiate(Resources.Load<GameObject>("GamePlayer"))).GetComponent<GamePlayer>();
		player.Initialize(game);
		player.MovementSpeed = () => game.Settings.SkateSpeed;
		player.SetPosition(position);
		return player;
	}

	private static GameObject Roof(string name, float fromX, float toX, float top)
	{
		GameObject roof = new GameObject(name);
		roof.transform.position = new Vector3((fromX + toX) * 0.5f, top - 5f, 0f);
		roof.AddComponent<BoxCollider>().size = new Vector3(toX - fromX, 10f, 4f);
		return roof;
	}

	private static void Run(GamePlayer player, float seconds)
	{
		for (float t = 0f; t < seconds; t += 1f / 60f)
		{
			player.UpdatePlayer();
			Engine.Step();
		}
	}

	[Fact]
	public void JumpCarriesTheSkaterOverAGapOntoTheNextRoof()
	{
		Game game = NewGame();
		Roof("roof1", -5f, 5f, 0f);
		Roof("roof2", 7f, 30f, 1f);
		GamePlayer player = NewPlayer(game, new Vector3(0f, 0.1f, 0f));
		Run(player, 1.1f);
		Assert.True(player.transform.position.x > 4f && player.transform.position.y < 0.05f);
		player.Jump(false);
		Run(player, 0.25f);
		player.Jump(false);
		Run(player, 1.5f);
		Assert.InRange(player.transform.position.y, 1f, 1.05f);
		Assert.True(player.transform.position.x > 10f);
		Assert.False(player.IsDead);
	}
}
