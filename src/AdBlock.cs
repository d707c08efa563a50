using UnityEngine;
using System.Collections;

public class AdProviderInputBlocker : IAdProviderInputBlocker
{
	private Game game;
	private AdBlockView adBlockView;

	public AdProviderInputBlocker( Game game ) : base()	
	{
		this.game = game;
	}

	public IEnumerator Show()
	{
		// Pushes the blocking overlay only once; a second Show while a view is shown does nothing,
		// so the overlay never stacks.
		if ( this.adBlockView == null )
		{
			this.adBlockView = game.GameMenu.OverlayViews.PushView<AdBlockView>();
			this.adBlockView.Show();
		}
		yield break;
	}

	public IEnumerator Hide()
	{
		// Close only marks the view finished, and the director pops it; the field is cleared, so a
		// later Show pushes a new overlay.
		if ( this.adBlockView )
		{
			this.adBlockView.Close();
			this.adBlockView = null;
		}
		yield break;
	}
}

/// <summary>
/// Overlay view that just reports Finished once Close is called; Show resets it so it can be
/// reused.
/// </summary>
public class AdBlockView : View, IGameView
{
	private bool exit = false;

	public void Initialize( GameMenu gameMenu )
	{
	}

	public void Show()
	{
		exit = false;
	}

	public void Close()
	{
		exit = true;
	}

	public bool Finished
	{
		get { return exit; }
	}
}
