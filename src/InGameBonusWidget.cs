/*
 * Slides a label panel on screen and back off. Initialize must run first: it creates a manually
 * stepped fiber, which Update advances once per frame. Show starts Animate, which moves the panel
 * in and then either waits a fixed time or loops while the widget is visible, wobbling the label
 * or easing it back to its normal scale. Hide only clears flags and stores a delay; the running
 * fiber notices on its next step, waits out the delay and moves the panel off. Reset stops the
 * fiber at once and hides the panel.
 */
using System;
using System.Collections;
using System.Text;
using Fibers;
using Fibers.Animations;
using UnityEngine;

public class InGameBonusWidget : MonoBehaviour
{
    
    public Transform onLocation;
    public Transform offLocation;
    public UILabel label;
    public AnimationCurve wobbleCurve;
    public Transform movePivot;
    public Transform moveOffCurve;

    private Fiber fiber;
    private bool isVisible;
    private AnimationCurve easeCurve;
    public UIContainer container;
    private Vector3 labelSourceScale;
    private float isVisibleTimer;

    public event Action<InGameBonusWidget> OnShown;
    
    public bool IsVisible { get { return isVisible; } }
    /// <summary>
    /// Throws if read before Initialize has created the fiber.
    /// </summary>
    public bool IsAnimating { get { return !fiber.IsTerminated; } }

    public bool Wobble { get; set; }
    
    public void Initialize()
    {
        fiber = new Fiber(FiberBucket.Manual);
        
        Reset();

        // Captured once as the resting scale that both wobbling and easing work from.
        labelSourceScale = label.transform.localScale;

        easeCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
    }

    
    
    void Update ()
    {
        if (fiber != null)
            fiber.Step();
    }
    
    public void SetTextFromStringBuilder(StringBuilder sb)
    {
        label.MarkAsChanged();
        
        label.dynamicText.SetFromStringBuilder(sb);
    }

    public void Show(float showTimer)
    {
        isVisible = true;
        
        movePivot.gameObject.SetActive(true);
        
        fiber.Start(Animate(showTimer));

        if (OnShown != null)
            OnShown(this);

    }

    public void Hide(float timer = 0)
    {
        //On next frame start hiding
        
        isVisible = false;

        Wobble = false;

        // The delay only matters when Show was given a non-positive timer; the timed path never
        // reads it.
        isVisibleTimer = timer;
        
    }

    public void Reset()
    {
        if (fiber == null)
            return;
        
        movePivot.gameObject.SetActive(false);
        Wobble = false;
        isVisible = false;

        fiber.Terminate();



    }

    IEnumerator Animate(float showTimer)
    {
        yield return FiberHelper.Compound(
            FiberAnimations.MoveLocalTransform(movePivot, offLocation.localPosition, onLocation.localPosition, easeCurve, 0.3f));

        // A positive timer hides the widget on its own and ignores Hide and Wobble.
        if (showTimer > 0)
        {
            yield return new Fiber.Wait(showTimer);
        }
        else
        {
            while (isVisible)
            {
                // Wobble samples the curve at ten times game time. Otherwise the scale closes
                // 4*deltaTime of the gap each frame, about 6.7% at 60 fps.
                label.transform.localScale = Wobble
                    ? labelSourceScale * wobbleCurve.Evaluate(Time.time * 10f)
                    : Vector3.Lerp(label.transform.localScale, labelSourceScale, 4f * Time.deltaTime);
                yield return null;
            }

            //Timer unti dissapear
            if(isVisibleTimer>0)
                yield return FiberHelper.Wait(isVisibleTimer);
        }

        var newPos = moveOffCurve.position;
        newPos.z = onLocation.position.z;
        yield return FiberAnimations.MoveLocalTransform(movePivot, onLocation.localPosition, offLocation.localPosition, easeCurve, 0.3f);


        // Deactivated only after sliding off, matching the state that Reset leaves.
        movePivot.gameObject.SetActive(false);
    }
    
}
