/*
 * Shows the board upgrade celebration. Initialize caches the Game, creates a manually stepped
 * fiber and sets up the share button, and it must run before Show. Show fills the title and level
 * labels, restarts the confetti and spawns the board prefab under a pivot. It then fills the
 * modifier labels, choosing a per-type panel or a special-ability panel from how many boards share
 * the type. Update advances the fiber each frame, and CloseClicked ends the view once, stopping
 * effects and destroying the spawned board, after which Finished reports true.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BoardLevelUpView:View, IGameView
{

	public UILabel upgradeTitle;
	public UILabel levelLabel;
	public ParticleSystem confetti;
	public Transform boardPivot;
	public Transform scooterPivot;
	public UILabel boardNameLabel;
	public UILabel boardValueLabel;
	public UILabel boardTotalLabel;
	public UILabel typeValueLabel;
	public UILabel typeTotalLabel;
	public GameObject normalPivot;
	public GameObject specialPivot;
	public UILabel specialAbilityLabel;
	public Instantiator2 shareButton;

	private Game game;
	private Fibers.Fiber flowFiber = null;
	private GameObject boardObject;
	private bool finished = false;

	[Serializable]
	public class TypePivot 
	{
		public string name;
		public GameObject pivot;
	}
	public TypePivot[] types;

	/// <summary>
	/// Enables only the entries whose name equals the argument and disables every other; if none
	/// match, all type pivots end up hidden.
	/// </summary>
	public void ActivateTypePivot(string name)
	{
		for(int i = 0; i < types.Length; i++)
		{
			types[i].pivot.SetActive(types[i].name == name);
		}
	}

	public void Initialize(GameMenu gameMenu)
	{
		game = gameMenu.Game;

		flowFiber = new Fibers.Fiber(Fibers.FiberBucket.Manual);

		// Disable automatic loading at startup; the content is loaded manually
		shareButton.DisableAutomaticInstanceCreation = true;
		shareButton.GetInstanceAs<ShareButton>().Initialize(game);
	}

	/// <summary>
	/// The fiber is created in the manual bucket and is advanced from here; before Initialize the
	/// field is null and nothing runs.
	/// </summary>
	void Update()
	{
		if (flowFiber != null)
		{ 
			flowFiber.Step();
		}
	}
	
	public void Show(Board board, int upgradePrice)
	{
		finished = false;

		
		upgradeTitle.text = string.Format(NGUILocalization.Get ("ITEM_UPGRADED"), board.Definition.Name);
		// Level is shown one higher than stored, so a board at Level 2 reads 3.
		levelLabel.text = (board.Level+1).ToString();
		
		// Play celebration
		game.Director.Sounds.levelUp.Play();
		// Stop, rewind, a tiny Simulate and Play restart the particle system from its beginning on
		// every Show, even if a previous burst is still running.
		confetti.Stop();
		confetti.time = 0;
		confetti.Simulate(0.001f);
		confetti.Play();
		
		// Spawn skin
		boardObject = (GameObject)Instantiate(board.Definition.prefab);
		// Boards and scooters use different pivots; any class other than BoardClass.Skateboard goes
		// on the scooter pivot.
		boardObject.transform.parent = board.Definition.boardClass == BoardDefinition.BoardClass.Skateboard ? boardPivot : scooterPivot;
		boardObject.transform.localScale = Vector3.one;
		boardObject.transform.localPosition = Vector3.zero;
		boardObject.transform.localRotation = Quaternion.identity;
		NGUITools.SetLayer (boardObject.gameObject, gameObject.layer);
		boardObject.gameObject.SetActive(true);
		
		boardNameLabel.text = board.Definition.Name;

		var modifierName = board.Definition.boardType.ModifierType.LocalizedName().ToUpper();
		var modifierValue = board.Definition.GetModifierValue(game, board.Level);
		// The total after the slash is the same modifier evaluated at level 24; both values are
		// rounded up, so 12.1 shows as 13%.
		var modifierTotal = board.Definition.GetModifierValue(game, 24);
		boardValueLabel.text = string.Format("{0}%", Mathf.CeilToInt(modifierValue));
		boardTotalLabel.text = string.Format("/ {0}% {1}", Mathf.CeilToInt(modifierTotal), modifierName);
		CenterLabels(boardValueLabel, boardTotalLabel);
		
		
		int sameTypeCount = game.Director.boardDatabase.CountBoardsOfType(board.Definition);
		// With more than one board of this definition's type, the type-wide bonus panel is shown;
		// a board alone in its type shows its ability description instead.
		bool normalLevelup = sameTypeCount > 1;
		normalPivot.SetActive(normalLevelup);
		specialPivot.SetActive(!normalLevelup);

		if (!normalLevelup)
		{
			// Special levelup
			specialAbilityLabel.text = game.Director.boardDatabase.GetAbilityData(board.Definition.ability).Description;
		}
		else
		{
			// Normal levelup
			var typeModifierValue = game.Director.UserSettings.Boards.GetModifierValueOfType(game, board.Definition);
			var typeModifierTotal = game.Director.boardDatabase.GetModifierTotalOfType(game, board.Definition, 24);
			typeValueLabel.text = string.Format("{0}%", Mathf.CeilToInt(typeModifierValue));
			typeTotalLabel.text = string.Format("/ {0}% {1}", Mathf.CeilToInt(typeModifierTotal), modifierName);
			CenterLabels (typeValueLabel, typeTotalLabel);
			ActivateTypePivot(board.Definition.boardType.Name);
		}


		flowFiber.Start(FlowLogic(board));
		flowFiber.Terminate();

		// Handle social sharing
		int coinsEarned = Mathf.RoundToInt(upgradePrice *.1f);
		shareButton.GetInstanceAs<ShareButton>().Refresh(coinsEarned, true, (SocialSharingHelper.ServiceType service, Action<bool> didShareCallback) =>
		                                                 	SocialSharingHelper.PostUpgradeBoardStory(game, board, service, didShareCallback));
		ControllerInputManager.Instance.RefreshGroups();
		
	}
	
	public bool Finished
	{
		get
		{
			return finished;
		}
	}
	
	/// <summary>
	/// The finished flag makes repeated clicks do nothing until the next Show clears it.
	/// </summary>
	void CloseClicked(UIEvent e)
	{
		if (finished) { return; }
		
		finished = true;
		
		
		confetti.Stop();
		Destroy(boardObject);


		flowFiber.Terminate();
	}

	/// <summary>
	/// Jitters the transform around its starting local position. The offset is random per axis in
	/// -1..1, scaled by a strength that moves linearly from start to end over duration and by one
	/// more random factor. Once the timer passes duration, it snaps back to the saved position.
	/// </summary>
	private IEnumerator Shake(Transform transform, float start, float end, float duration)
	{
		var position = transform.localPosition;
		var timer = 0f;
		
		while (true)
		{
			var shakeStrength = Mathf.Lerp(start, end, Mathf.Clamp01(timer / duration));
			var shake = new Vector3(-1 + UnityEngine.Random.value * 2f, -1 + UnityEngine.Random.value * 2f, -1 + UnityEngine.Random.value * 2f) * shakeStrength;
			transform.localPosition = position + shake * UnityEngine.Random.value;
			
			if (timer > duration) { break; }
			
			timer += Time.deltaTime;
			yield return null;
		}

		transform.localPosition = position;
	}
	
	private IEnumerator FlowLogic(Board board)
	{
		yield return FiberHelper.Wait(0.3f);
	}

	/// <summary>
	/// Measures both labels' printed widths scaled by their world x scale, caps the second at its
	/// line width and pads each by 0.1. It then places each label half the other's width from x=0,
	/// so widths 2 and 4 put the first at -2 and the second at 1.
	/// </summary>
	private void CenterLabels(UILabel label1, UILabel label2)
	{
		var size1 = label1.font.CalculatePrintedSize(label1.text, label1.supportEncoding);
		size1.x *= label1.transform.lossyScale.x;

		var size2 = label2.font.CalculatePrintedSize(label2.text, label2.supportEncoding);
		size2.x *= label2.transform.lossyScale.x;
		size2.x = Mathf.Min(size2.x, (label2.lineWidth * label2.transform.lossyScale.x));

		size1.x += 0.1f; 
		size2.x += 0.1f; 

		var label1Pos = label1.transform.localPosition;
		var label2Pos = label2.transform.localPosition;
		label1Pos.x = -size2.x/2f;
		label2Pos.x = size1.x/2f;
		label1.transform.localPosition = label1Pos; 
		label2.transform.localPosition = label2Pos; 
	}
}
