using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

// Reads the host's commands, one a line, and runs them against the game.
public class Commands
{
	private readonly Game game;
	private readonly TextWriter output;
	private int errorsShown;

	public Commands(Game game, TextWriter output)
	{
		this.game = game;
		this.output = output;
	}

	public bool Quit { get; private set; }

	public void Frames(int count)
	{
		for (int i = 0; i < count && !this.Quit; i++)
		{
			Engine.Step();
			this.Quit = Application.isQuitting;
		}
		this.ReportErrors();
	}

	// Each new script error once, with how often it was thrown since the last report.
	private void ReportErrors()
	{
		Dictionary<string, int> counts = new Dictionary<string, int>();
		for (; this.errorsShown < Engine.Errors.Count; this.errorsShown++)
		{
			Exception e = Engine.Errors[this.errorsShown];
			string text = e.GetType().Name + ": " + e.Message + " (" + e.TargetSite + ")";
			int count;
			counts.TryGetValue(text, out count);
			counts[text] = count + 1;
		}
		foreach (KeyValuePair<string, int> error in counts)
		{
			this.output.WriteLine("error: " + error.Key + (error.Value > 1 ? " x" + error.Value : ""));
		}
	}

	public void Run(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
		{
			return;
		}
		try
		{
			switch (words[0])
			{
				case "frames":
					this.Frames(int.Parse(words[1]));
					break;
				case "wait":
					this.Frames((int)Math.Round(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture) / Time.FrameLength));
					break;
				case "key":
					this.Hold(words[1], 1);
					break;
				case "hold":
					this.Hold(words[1], int.Parse(words[2]));
					break;
				case "tap":
					this.Hold(null, 1);
					break;
				case "click":
					this.Click(words[1], words[2], words.Length > 3 ? words[3] : null);
					break;
				case "screen":
					this.Screen();
					break;
				case "resume":
					ActivityManager.Resume();
					Engine.SendToAll("OnApplicationPause", false);
					this.Frames(1);
					break;
				case "pause":
					Engine.SendToAll("OnApplicationPause", true);
					this.Frames(1);
					break;
				case "open":
					ActivityManager.OpenUrl(words[1]);
					this.Frames(1);
					break;
				case "quit":
					this.Quit = true;
					break;
				default:
					this.output.WriteLine("unknown command: " + words[0]);
					break;
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
		{
			this.output.WriteLine("bad command: " + line.Trim() + " (" + e.Message + ")");
		}
	}

	// Holds a key, or the mouse button when key is null, for the given frames, then releases it for one.
	private void Hold(string key, int frames)
	{
		KeyCode code = key == null ? KeyCode.None : (KeyCode)Enum.Parse(typeof(KeyCode), key, true);
		this.SetHeld(code, true);
		this.Frames(frames);
		this.SetHeld(code, false);
		this.Frames(1);
	}

	private void SetHeld(KeyCode code, bool down)
	{
		if (code == KeyCode.None)
		{
			Input.SetMouseButton(down);
		}
		else
		{
			Input.SetKey(code, down);
		}
	}

	private IEnumerable<ViewDirector> Directors()
	{
		GameMenu menu = this.game.GameMenu;
		if (menu != null)
		{
			yield return menu.MainViews;
			yield return menu.OverlayViews;
			yield return menu.Notification;
		}
	}

	// Presses an active button of the view on top that sends the handler, as a touch does: the button's receiver gets a
	// UIEvent with the button's own payload, or the word when it has none. Where several buttons send the handler, the
	// word names one, by its object's name or its place among them (0 first).
	private void Click(string viewName, string handler, string word)
	{
		ViewDirector director = null;
		foreach (ViewDirector candidate in this.Directors())
		{
			if (candidate.ActiveView != null && candidate.ActiveView.GetType().Name == viewName)
			{
				director = candidate;
			}
		}
		if (director == null)
		{
			this.output.WriteLine("no view " + viewName + " on screen");
			return;
		}
		// The menu turns off the input of the views under an overlay or a notification.
		if (!director.UICamera.enabled)
		{
			this.output.WriteLine(viewName + " is under another view");
			return;
		}
		View view = director.ActiveView;
		int number;
		object value = word == null ? null : int.TryParse(word, out number) ? (object)number : word;
		UIButtonSimple[] buttons = Array.FindAll(view.GetComponentsInChildren<UIButtonSimple>(true), b => b.methodName == handler && b.receiver != null);
		if (buttons.Length == 0)
		{
			if (!Array.Exists(view.GetComponentsInChildren<MonoBehaviour>(), c => HasHandler(c.GetType(), handler)))
			{
				this.output.WriteLine(viewName + " has no handler " + handler);
				return;
			}
			// A button the view's layout leaves out: the view's parts (tabs, pages, rows) handle their own buttons, so every
			// active part that has the handler gets it.
			view.gameObject.BroadcastMessage(handler, new UIEvent { sender = view.gameObject, payload = value }, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			UIButtonSimple[] active = Array.FindAll(buttons, b => b.gameObject.activeInHierarchy);
			UIButtonSimple button = active.Length == 1 ? active[0] : Array.Find(active, b => b.name == word) ?? (value is int && (int)value >= 0 && (int)value < active.Length ? active[(int)value] : null);
			if (button == null)
			{
				this.output.WriteLine(active.Length == 0 || word != null ? viewName + " has no active button " + (word != null ? word + " " : "") + "for " + handler : string.Format("{0} has {1} active buttons for {2}: name one or give its place", viewName, active.Length, handler));
				return;
			}
			button.receiver.SendMessage(handler, new UIEvent { sender = button.gameObject, payload = button.ID >= 0 ? button.ID : button.payload ?? value });
		}
		this.Frames(1);
	}

	private static bool HasHandler(Type type, string handler)
	{
		for (; type != null; type = type.BaseType)
		{
			if (type.GetMethod(handler, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) != null)
			{
				return true;
			}
		}
		return false;
	}

	// Prints the game state, each director's top view with the text of its active labels, and the run.
	private void Screen()
	{
		GameLoader loader = UnityEngine.Object.FindObjectOfType<GameLoader>();
		if (this.game.IsLoading || this.game.GameMenu == null)
		{
			this.output.WriteLine(string.Format("loading {0:0}%", loader != null ? loader.Progress * 100f : 0f));
			return;
		}
		this.output.WriteLine("state: " + this.game.CurrentState);
		string[] names = { "main", "overlay", "notification" };
		int index = 0;
		foreach (ViewDirector director in this.Directors())
		{
			View view = director.ActiveView;
			List<string> texts = new List<string>();
			if (view != null)
			{
				foreach (UILabel label in view.GetComponentsInChildren<UILabel>(false))
				{
					if (!string.IsNullOrEmpty(label.text))
					{
						texts.Add(label.text.Replace("\n", " "));
					}
				}
			}
			this.output.WriteLine(string.Format("{0}: {1}{2}", names[index++], view == null ? "-" : view.GetType().Name, texts.Count > 0 ? " | " + string.Join(" | ", texts) : ""));
		}
		if (this.game.CurrentState == Game.State.Playing && this.game.Session != null)
		{
			this.output.WriteLine(string.Format("run: score {0:0}, distance {1} m, coins {2}", this.game.Session.Score, this.game.Session.SkateDistanceDisplayValue, this.game.Session.Coins));
		}
	}
}
