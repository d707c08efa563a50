/*
 * Shows the current super-skate word as a row of pooled letter objects under a pivot that slides
 * between a visible and an invisible anchor. Session events drive it: a word change runs a fiber
 * that hides the old word and waits for the slide to finish before rebuilding the letters. Each
 * letter-index change lights the collected letters and shows the word for five seconds. Collecting
 * all letters starts a blink, then a back-and-forth sweep. The work runs on four manual-bucket
 * fibers that Update steps while the game is not paused, so Initialize must run before GameStarted
 * or any handler.
 */
using System.Collections;
using System.Collections.Generic;
using Fibers;
using UnityEngine;

public class InGameSuperSkateWord : MonoBehaviour
{
    public GamePrefabPool letterPool;
    public Transform pivot;
    public Transform visiblePivot;
    public Transform invisiblePivot;

    /// <summary>
    /// Stays null until Initialize, and Update does nothing while it is null.
    /// </summary>
    private Game game;
    private Fiber animateFiber;
    private Fiber celebrateFiber;
    private Fiber visibleFiber;
    private Fiber changeWordFiber;

    private List<InGameSuperSkateLetter> letters;
    /// <summary>
    /// The word last built. Null means no word has been shown since Clear, so ChangeWord builds the
    /// next word without first sliding the old one out.
    /// </summary>
    private string previousWord;
    private bool visible;


    public void Initialize(Game game)
    {
        this.game = game;

        animateFiber = new Fiber(FiberBucket.Manual);
        celebrateFiber = new Fiber(FiberBucket.Manual);
        letters = new List<InGameSuperSkateLetter>();
        visibleFiber = new Fiber(FiberBucket.Manual);
        changeWordFiber = new Fiber(FiberBucket.Manual);

        // Starts hidden, matching visible = false.
        pivot.localPosition = invisiblePivot.localPosition;
        visible = false;
    }

    public void GameStarted(Game game)
    {
        game.Session.SuperSkate.WordChanged += HandleGameSessionSuperSkateWordChanged;
        game.Session.SuperSkate.AllLettersCollectedChanged += HandleGameSessionSuperSkateAllLettersCollectedChanged;

        // Called once directly so that a word already set before subscribing is built at once.
        HandleGameSessionSuperSkateWordChanged(game.Session.SuperSkate);
    }

    public void Clear()
    {
        DeleteWord();
        previousWord = null;

        // Setting Visible starts a slide, but the fibers are terminated below, so the pivot is
        // snapped to the hidden anchor at the end instead.
        Visible = false;

        if (changeWordFiber != null)
        {
            changeWordFiber.Terminate();
        }

        if (animateFiber != null)
        {
            animateFiber.Terminate();
        }

        if (celebrateFiber != null)
        {
            celebrateFiber.Terminate();
        }

        if (visibleFiber != null)
        {
            visibleFiber.Terminate();
        }

        pivot.localPosition = invisiblePivot.localPosition;
    }

    private void DeleteWord()
    {
        // Letters is null until Initialize, so Clear before Initialize is a no-op here.
        if (letters == null)
        {
            return;
        }

        for (int i = 0; i < letters.Count; i++)
        {
            InGameSuperSkateLetter letter = letters[i];
            // Each letter is detached from the pivot and switched off before it goes back to the
            // pool.
            letter.transform.parent = null;
            letter.IsActive = false;

            letterPool.Release(letter.gameObject);
        }

        letters.Clear();
    }

    private void CreateWord(string word)
    {
        DeleteWord();
        // Recorded even for a null or empty word. An empty string still counts as a previous word
        // in ChangeWord, but null does not.
        previousWord = word;

        if (string.IsNullOrEmpty(word))
        {
            return;
        }

        foreach (char c in word)
        {
            InGameSuperSkateLetter letter = letterPool.Get<InGameSuperSkateLetter>();
            // Each letter is put on this object's layer and parented to the pivot, so it moves
            // with the slide.
            NGUITools.SetLayer(letter.gameObject, gameObject.layer);
            letter.transform.parent = pivot;
            letter.ParticleEnabled = true;
            letter.SetLetter(c.ToString());
            letter.IsActive = false;

            letters.Add(letter);
        }

        AlignWord();
    }

    //sets the activity of the letters
    public void UpdateWord(int letterIndex)
    {
        // Every letter is refreshed from the session by its position i, so letters collected out
        // of order are lit correctly.
        for (int i = 0; i < letters.Count; i++)
        {
            letters[i].IsActive = game.Session.SuperSkate.IsLetterCollected(i);
        }
    }

    public void AlignWord()
    {
        // Centres the row on the pivot. With widths 2, 4 and 2, the total is 8 and pos starts at
        // -4, giving centres at -3, 0 and 3. Each letter also sits 0.1 further along z than the
        // one before it.
        float width = 0.0f;

        for (int i = 0; i < letters.Count; i++)
        {
            InGameSuperSkateLetter letter = letters[i];
            width += letter.container.size.x;
        }

        float pos = -width * 0.5f;

        for (int i = 0; i < letters.Count; i++)
        {
            Vector2 containerSize = letters[i].container.size;

            letters[i].transform.localPosition = new Vector3(pos + containerSize.x * 0.5f, 0, i * 0.1f);
            pos += containerSize.x;
        }
    }

    private void HandleGameSessionSuperSkateAllLettersCollectedChanged(GameSessionSuperSkate obj)
    {
        if (obj.AllLettersCollected)
        {
            // Detaching stops further index changes from starting the five-second show, and the
            // word is slid in to stay during the celebration.
            game.Session.SuperSkate.LetterIndexChanged -= HandleGameSessionSuperSkateLetterIndexChanged;
            Visible = true;
            celebrateFiber.Start(Celebrate());
        }
    }

    private void HandleGameSessionSuperSkateWordChanged(GameSessionSuperSkate obj)
    {
        changeWordFiber.Start(ChangeWord(obj.Word));
        // Stepped at once, so when there is no previous word ChangeWord never yields and the
        // letters are built within this call, not on the next frame.
        changeWordFiber.Step();

        // A null word leaves the letter-index handler unattached.
        if (obj.Word != null)
        {
            // Removed first, so however often the word changes the handler is attached once.
            game.Session.SuperSkate.LetterIndexChanged -= HandleGameSessionSuperSkateLetterIndexChanged;
            game.Session.SuperSkate.LetterIndexChanged += HandleGameSessionSuperSkateLetterIndexChanged;
        }
    }

    private void HandleGameSessionSuperSkateLetterIndexChanged(GameSessionSuperSkate obj)
    {
        animateFiber.Start(ShowForDuration(5.0f));
        UpdateWord(obj.LetterIndex);
    }

    private void Update()
    {
        if (game == null)
        {
            return;
        }

        // While paused, no fiber is stepped, so the slides, timers and celebration all freeze.
        if (game.Paused)
        {
            return;
        }

        if (changeWordFiber != null)
        {
            changeWordFiber.Step();
        }

        if (animateFiber != null)
        {
            animateFiber.Step();
        }

        if (celebrateFiber != null)
        {
            celebrateFiber.Step();
        }

        if (visibleFiber != null)
        {
            visibleFiber.Step();
        }
    }

    private IEnumerator ChangeWord(string word)
    {
        // With a word already shown, the letters are replaced only after the hide slide on
        // visibleFiber has finished.
        if (previousWord != null)
        {
            Visible = false;
            while (!visibleFiber.IsTerminated)
            {
                yield return null;
            }
        }
            
        // The celebration is stopped before the letters list is rebuilt, because Celebrate indexes
        // into that list.
        celebrateFiber.Terminate();

        CreateWord(word);
    }

    public bool Visible
    {
        set
        {
            // Repeating the current value returns early, so the slide is not restarted.
            if (visible == value)
            {
                return;
            }

            visible = value;
            // The slide starts from the pivot's current position, so a reversal mid-slide
            // continues from where the pivot is.
            visibleFiber.Start(MoveLocalTransform(visible ? visiblePivot.localPosition : invisiblePivot.localPosition));
        }
        get
        {
            return visible;
        }
    }

    private IEnumerator ShowForDuration(float time)
    {
        Visible = true;

        yield return FiberHelper.Wait(time);
        Visible = false;
    }

    private IEnumerator MoveLocalTransform(UnityEngine.Vector3 target)
    {
        // A 0.5-second ease-in-out from the current local position to the target.
        yield return FiberAnimations.MoveLocalTransform(
            pivot,
            pivot.localPosition,
            target,
            UnityEngine.AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f),
            0.5f
            );
    }

    private IEnumerator Celebrate()
    {
        for (int i = 0; i < letters.Count; i++)
        {
            // Particles go off for the celebration, and CreateWord turns them on again for the
            // next word.
            letters[i].ParticleEnabled = false;
        }

        // Ten toggles 0.1 seconds apart, starting with the letters off and ending with all of them
        // lit.
        bool on = false;
        for (int i = 0; i < 10; i++)
        {
            for (int j = 0; j < letters.Count; j++)
            {
                letters[j].IsActive = on;
            }

            on = !on;
            yield return new Fiber.Wait(0.1f);
        }

        int index = 0;
        // Runs until the fiber is terminated by ChangeWord or Clear.
        while (true)
        {
            // Sweeps back and forth. With 4 letters, index 0 to 6 gives slots 0, 1, 2, 3, 2, 1, 0.
            int slot = (int)Mathf.PingPong(index, letters.Count - 1);
            for (int i = 0; i < letters.Count; i++)
            {
                letters[i].IsActive = slot == i;
            }

            index++;
            yield return new Fiber.Wait(0.08f);
        }
    }
}
