using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameSessionSuperSkate
{
	public event Action<GameSessionSuperSkate> WordChanged;
	public event Action<GameSessionSuperSkate> LetterIndexChanged;
	public event Action<GameSessionSuperSkate> AllLettersCollectedChanged;

	public string Word { get { throw new NotImplementedException(); } }
	public int LetterIndex { get { throw new NotImplementedException(); } }
	public string NextLetter { get { throw new NotImplementedException(); } }
	public bool AllLettersCollected { get { throw new NotImplementedException(); } }
	public int ActivatedCounter { get { throw new NotImplementedException(); } }

	public void SetWord(string word) { throw new NotImplementedException(); }
	public void CollectLetter() { throw new NotImplementedException(); }
	public bool IsLetterCollected(int index) { throw new NotImplementedException(); }
	public void Reset() { throw new NotImplementedException(); }
}
