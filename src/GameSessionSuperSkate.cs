using System;

/// <summary>
/// The run's super skate word: its letters are collected one by one, and the last one starts super
/// skate.
/// </summary>
public class GameSessionSuperSkate
{
	public event Action<GameSessionSuperSkate> WordChanged;
	public event Action<GameSessionSuperSkate> LetterIndexChanged;
	public event Action<GameSessionSuperSkate> AllLettersCollectedChanged;

	public string Word { get; private set; }

	// How many letters of the word are collected.
	public int LetterIndex { get; private set; }

	// How many words were completed in the run.
	public int ActivatedCounter { get; private set; }

	public string NextLetter
	{
		get { return this.AllLettersCollected || this.Word == null ? string.Empty : this.Word[this.LetterIndex].ToString(); }
	}

	public bool AllLettersCollected
	{
		get { return !string.IsNullOrEmpty(this.Word) && this.LetterIndex >= this.Word.Length; }
	}

	public void SetWord(string word)
	{
		bool allCollected = this.AllLettersCollected;
		this.Word = word;
		this.LetterIndex = 0;
		if (this.WordChanged != null)
		{
			this.WordChanged(this);
		}
		if (allCollected && this.AllLettersCollectedChanged != null)
		{
			this.AllLettersCollectedChanged(this);
		}
	}

	public void CollectLetter()
	{
		if (string.IsNullOrEmpty(this.Word) || this.AllLettersCollected)
		{
			return;
		}
		this.LetterIndex++;
		if (this.LetterIndexChanged != null)
		{
			this.LetterIndexChanged(this);
		}
		if (this.AllLettersCollected)
		{
			this.ActivatedCounter++;
			if (this.AllLettersCollectedChanged != null)
			{
				this.AllLettersCollectedChanged(this);
			}
		}
	}

	public bool IsLetterCollected(int index)
	{
		return index < this.LetterIndex;
	}

	public void Reset()
	{
		this.Word = null;
		this.LetterIndex = 0;
		this.ActivatedCounter = 0;
	}
}
