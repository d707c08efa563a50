/*
 * Draws an immediate-mode debug menu over the whole screen every GUI pass while the component is
 * enabled. It offers toggles for static flags that other code can read and buttons that
 * deliberately raise managed and native crashes. Enabling the component blocks UI camera input and
 * disabling it restores input, so the menu takes all touches while shown. Show or Initialize
 * clears the finished flag, and Finished becomes true only after Done is pressed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DeveloperMenuView : View, IGameView {

	private List< List<string> > modulesByRank = new List< List<string> >();
	private Vector2 scrollPosition = new Vector2(0f, 0f);
	private List<string> allRanks = new List<string>();
	private Texture2D background;

	public static bool ShowDeveloperHUD = false;
	
	private bool resetInProgress;
	
	public GameSettings settings;
	
	private bool finished;
	
	private void Start() {
		// Built once here, then stretched over the screen in OnGUI and tinted through GUI.color
		// into a translucent dark backdrop.
		background = new Texture2D(2, 2, TextureFormat.ARGB32, false);
		background.SetPixel(0, 0, Color.white);
		background.Apply();
	}
	
	public void Show() {
		finished = false;
	}
	
	public override void OnEnable() {
		UICamera.DisableInput();
	}
	
	public GUISkin debugSkin;
	public static bool EnableEveryplay;
	public static bool _30FPSLock;

	public static void StaticInitialize()
	{
	}

	public void Initialize(GameMenu gameMenu)
	{
		finished = false;
	}
	
	public bool Finished {
		get { return finished; }
	}
	
	private void OnDisable() {
		UICamera.EnableInput();
	}
	
	private void OnGUI() {
		GUISkin oldSkin = GUI.skin;
		GUI.skin = debugSkin;
		
		Color oldColor = GUI.color;
		GUI.color = new Color(0f, 0f, 0f, 0.8f);
		GUI.DrawTexture(new Rect(10, 10, Screen.width - 20, Screen.height - 20), background, ScaleMode.StretchToFill, false);
		GUI.color = oldColor;
		
		GUILayout.BeginArea(new Rect(20, 20, Screen.width - 40, Screen.height - 40));
		
		scrollPosition = GUILayout.BeginScrollView(scrollPosition);
		
			GUILayout.BeginVertical();
			
				ShowDeveloperHUD = GUILayout.Toggle(ShowDeveloperHUD, "Show FPS");
				
				EnableEveryplay = GUILayout.Toggle(EnableEveryplay, "Enable Everyplay");

				bool new30Lock = GUILayout.Toggle(_30FPSLock, "30 FPS Lock");
				// The frame settings are applied only when the toggle actually changes, not on
				// every GUI pass.
				if (new30Lock != _30FPSLock)
				{
					_30FPSLock = new30Lock;
					// A vSyncCount of 2 presents on every second vertical blank, which on a 60 Hz
					// display gives 30 frames per second, and the target rate is set to match.
					QualitySettings.vSyncCount = _30FPSLock ? 2 : 1;
					Application.targetFrameRate = _30FPSLock ? 30 : 60;
				}
				
				GUILayout.BeginHorizontal();
					if( GUILayout.Button("C# NullReference") ) {
						GameDirector instance = null;
				        // Calls through a null local on purpose so that a managed null reference
				        // exception is raised.
				        instance.CloudClient.GetUserForCloudId(string.Empty);
					}
					
					if( GUILayout.Button("C# Exception") ) {
						throw new Exception("TESTING");
					}
					
					if( GUILayout.Button("Native null pointer") ) {
						HockeySDKCommon.forceCrashNullPointer();
					}

				    if (GUILayout.Button("Native raise exception"))
				    {
				        HockeySDKCommon.forceCrashRaiseException();
				    }

				    if (GUILayout.Button("Native throw exception"))
				    {
				        HockeySDKCommon.forceCrashThrowException();
				    }

				GUILayout.EndHorizontal();
				
				GUILayout.Space(10f);
				
				GUILayout.FlexibleSpace();
				
				if( GUILayout.Button("Done") ) {
					finished = true;
					// Sets the flag read through Finished, then closes the modal with exit code 0.
					EndModal(0);
				}
				
			GUILayout.EndVertical();
		
		GUILayout.EndScrollView();
		GUILayout.EndArea();
	}

	/// <summary>
	/// Returns the enum value after the given one when its button is clicked, wrapping at the end.
	/// For a three-name enum at index 2, a click gives (2+1)%3 = 0. A value whose name is not found
	/// counts as index 0.
	/// </summary>
	T ToggleEnum<T>(string text, T selected)
	{
		int selectedIndex = 0;
		string[] names = Enum.GetNames(typeof(T));
		for (int i = 0; i < names.Length; ++i)
		{
			if (selected.ToString() == names[i])
			{
				selectedIndex = i;
				break;
			}
		}

		if (GUILayout.Button(names[selectedIndex]))
		{
			++selectedIndex;
			selectedIndex %= names.Length;
		}

		return (T)Enum.Parse(typeof(T), names[selectedIndex]);
	}

	private void Slider(string text, ref float variable, float min, float max) {
		GUILayout.BeginHorizontal();
		GUILayout.Label(string.Format("{0} {1}", text, variable.ToString("0.0")));
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		variable = GUILayout.HorizontalSlider(variable, min, max);
		GUILayout.EndHorizontal();
	}
	
	private float FloatButtons(string text, float variable, float smallIncrement = 0.1f, float largeIncrement = 1f) {
		GUILayout.BeginHorizontal();
		GUILayout.Label(string.Format("{0}: {1}", text, variable.ToString("0.0")), GUILayout.Width(250));
		// The first minus/plus pair steps by the large increment and the second pair by the small
		// one.
		if (GUILayout.Button("-")) {
			variable -= largeIncrement;
		}
		if (GUILayout.Button("+")) {
			variable += largeIncrement;
		}
		if (GUILayout.Button("-")) {
			variable -= smallIncrement;
		}
		if (GUILayout.Button("+")) {
			variable += smallIncrement;
		}
		// The value is floored at zero after all buttons are handled, so 0.5 with the large minus
		// gives -0.5 and 0 is returned.
		variable = Mathf.Max(0f, variable);
		GUILayout.EndHorizontal();
		
		return variable;
	}

}
