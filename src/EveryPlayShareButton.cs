using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Offers the run's replay for sharing; hidden until a view gives it something to share, and again
/// once shared.
/// </summary>
public class EveryPlayShareButton : MonoBehaviour
{
	private Func<Action<bool>, IEnumerator> share;
	private bool isSharing;

	public void Initialize(Game game)
	{
		this.gameObject.SetActive(false);
	}

	public void Refresh(Func<Action<bool>, IEnumerator> share)
	{
		this.share = share;
		this.isSharing = false;
		this.gameObject.SetActive(true);
	}

	private void ShareClicked(UIEvent e)
	{
		if (this.isSharing)
		{
			return;
		}
		this.isSharing = true;
		FiberCtrl.Pool.Run(this.Share(), false);
	}

	private IEnumerator Share()
	{
		yield return this.share(delegate(bool didShare)
		{
			if (didShare)
			{
				this.gameObject.SetActive(false);
			}
		});
		this.isSharing = false;
	}
}
