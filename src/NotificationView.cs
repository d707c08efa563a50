using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows notices one after another, each for its own duration; the view reports Finished once the
/// last has run out, and its director then takes it away.
/// </summary>
public class NotificationView : View, IGameView
{
	public enum MessageType
	{
		Mission,
		Achievement,
		Coins,
		Bucks,
		DailyEvent,
		Token,
	}

	private class Notice
	{
		public string title;
		public string text;
		public string icon;
		public float duration;
	}

	public UILabel titleLabel;

	public UILabel textLabel;

	public UISprite icon;

	private readonly Queue<Notice> queue = new Queue<Notice>();

	private float timeLeft;

	public void Initialize(GameMenu gameMenu)
	{
	}

	public bool Finished
	{
		get { return this.timeLeft <= 0f && this.queue.Count == 0; }
	}

	/// <summary>
	/// Without an icon of its own a notice shows its type's icon, a sprite named after the type.
	/// </summary>
	public void ShowNotification(string title, string text, MessageType type = MessageType.Mission, float duration = 3.5f, string icon = null)
	{
		this.queue.Enqueue(new Notice { title = title, text = text, icon = icon ?? type.ToString(), duration = duration });
		if (this.timeLeft <= 0f)
		{
			this.ShowNext();
		}
	}

	private void ShowNext()
	{
		Notice notice = this.queue.Dequeue();
		this.titleLabel.text = notice.title;
		this.textLabel.text = notice.text;
		this.icon.spriteName = notice.icon;
		this.timeLeft = notice.duration;
	}

	private void Update()
	{
		this.timeLeft -= Time.deltaTime;
		if (this.timeLeft <= 0f && this.queue.Count > 0)
		{
			this.ShowNext();
		}
	}
}
