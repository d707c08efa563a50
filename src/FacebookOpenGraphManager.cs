using System.Collections;

/// <summary>
/// Tells the player's Facebook friends, through an Open Graph action, when the player beats their
/// own high score while logged in, with the run's score.
/// </summary>
public class FacebookOpenGraphManager
{
	private GameDirector director;

	public FacebookOpenGraphManager(GameDirector director)
	{
		this.director = director;
		director.GameEventManager.OnEvent += this.HandleGameEvent;
	}

	private void HandleGameEvent(GameEventManager manager, GameEventType gameEvent, int amount, bool isAbsolute)
	{
		if (gameEvent == GameEventType.BeatOwnHighScore && this.director.FacebookClient.IsSessionValid)
		{
			FiberCtrl.Pool.Run(this.director.FacebookClient.PostOpenGraphActionCr("beat", new Hashtable { { "score", this.director.Game.Session.ScoreDisplayValue } }, error => { }), false);
		}
	}
}
