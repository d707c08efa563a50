using Fibers;
using UnityEngine;

/// <summary>
/// The scene's boot object: runs Game.Load in a fiber and shows how far it has come; once loading is
/// done, Game.Update runs the frames.
/// </summary>
public class GameLoader : MonoBehaviour
{
	public Game game;

	private Fiber loading;

	public float Progress { get; private set; }

	private void Start()
	{
		this.loading = new Fiber(this.game.Load(this.ShowProgress), FiberBucket.Manual);
	}

	private void Update()
	{
		if (this.loading == null)
		{
			return;
		}
		this.loading.Step();
		if (this.loading.IsTerminated)
		{
			this.loading = null;
		}
	}

	private void ShowProgress(float progress)
	{
		this.Progress = progress;
		Debug.Log(string.Format("Loading {0:0}%", progress * 100f));
	}
}
