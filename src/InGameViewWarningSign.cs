/*
 * Shows a warning sign pinned to the right edge of the game camera's view at a given world height.
 * It scales in, holds for 0.6 seconds, scales out, then raises WillDestroy. Every enabled sign is
 * kept in a static list, so a newly started sign can raise WillDestroy on any other sign within
 * 0.3 units of it in x and y. Update does nothing until StartAnimate has run. After that, each
 * frame steps the animation and recomputes the position, so the sign follows the camera.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Fibers;
using UnityEngine;

public class InGameViewWarningSign : MonoBehaviour
{
    public Transform pivot;

    public AnimationCurve FadeInCurve;
    public AnimationCurve FadeOutCurve;

    private Vector3 worldPosition;
    private GameMenu gameMenu;

    public Action WillDestroy;
    /// <summary>
    /// Membership follows OnEnable and OnDisable.
    /// </summary>
    private static List<InGameViewWarningSign> warningSigns = new List<InGameViewWarningSign>();

    private void OnEnable()
    {
        warningSigns.Add(this);
    }

    private void OnDisable()
    {
        warningSigns.Remove(this);
    }

    private static void RemoveOverlapping(InGameViewWarningSign sign)
    {
        float minDist = 0.3f;
        // Squared so it can be compared with sqrMagnitude without a square root.
        minDist *= minDist;

        // Iterates a copy, so WillDestroy handlers that disable signs, and so remove them from the
        // list, do not disturb the loop.
        var signs = new List<InGameViewWarningSign>(warningSigns);

        for (int i = 0; i < signs.Count; i++)
        {
            InGameViewWarningSign warning = signs[i];
            if (warning == sign)
            {
                continue;
            }

            Vector3 diff = sign.transform.position - warning.transform.position;
            diff.z = 0.0f;

            float dist = diff.sqrMagnitude;
            if (dist < minDist)
            {
                if (warning.WillDestroy != null)
                {
                    warning.WillDestroy();
                }
            }
        }
    }

    public void StartAnimate(Vector3 worldPosition, GameMenu gameMenu)
    {
        this.worldPosition = worldPosition;
        this.gameMenu = gameMenu;

        fiber = new Fiber(Animate(worldPosition, gameMenu), FiberBucket.Manual);
        // Positioned before the first step so the sign appears at the edge right away, and before
        // RemoveOverlapping, which compares transform positions.
        CalculatePosition();
        fiber.Step();

        RemoveOverlapping(this);
    }

    private IEnumerator Animate(Vector3 viewportPosition, GameMenu gameMenu)
    {
        yield return FiberAnimations.ScaleTransform(
            pivot,
            Vector3.zero,
            Vector3.one,
            FadeInCurve,
            0.3f
            );

        yield return new Fiber.Wait(0.6f);

        yield return FiberAnimations.ScaleTransform(
            pivot,
            Vector3.zero,
            Vector3.one,
            FadeOutCurve,
            0.3f
            );

        // Removal is left to whoever set WillDestroy.
        if (WillDestroy != null)
        {
            WillDestroy();
        }
    }

    private void CalculatePosition()
    {
        Vector3 middle = worldPosition;
        // Keeps the world height and depth but takes x from the camera origin. After conversion to
        // the viewport, x is forced to 1, the right edge, and the point is converted back to world
        // space.
        middle.x = gameMenu.Game.gameCamera.transform.TransformPoint(new Vector3(0, 0, 0)).x;

        Vector3 translation = gameMenu.Game.gameCamera.camera.WorldToViewportPoint(middle);
        translation.x = 1.0f;

        Vector3 world = gameMenu.Game.gameCamera.camera.ViewportToWorldPoint(translation);
        transform.position = world;
    }

    private Fiber fiber;

    private void Update()
    {
        if (fiber == null)
        {
            return;
        }

        fiber.Step();
        CalculatePosition();
    }
}
