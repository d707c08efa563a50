/*
 * A water hazard that drowns the player once per game entry. The first Enter disables the
 * helicopter, calls Drown and pushes Flow onto a manual fiber, which GameUpdated steps only after
 * that. Flow raises the player from one unit below the water until the head is just under the
 * surface, starts the splash effect at the head, and bobs the player while they stay dead. Its
 * OnExit handler restores the helicopter and stops the effect, and GameExited terminates the
 * fiber.
 */
using System.Collections;
using Fibers;
using UnityEngine;

public class WaterZone : GameElementTraits
{
    public AnimationCurve playerPopUpCurve;

    public ParticleSystem waterEffect;

    private Game game;

    private bool hasFired;

    private Fiber flowFiber;

	protected override void GameEntered(Game game, int moduleIndex)
	{
        this.game = game;
        hasFired = false;

        // The fiber is created once and reused across game entries.
        if (flowFiber == null)
            flowFiber = new Fibers.Fiber(Fibers.FiberBucket.Manual);

        waterEffect.Stop();
	}

    public override void GameExited(Game game)
    {
        if (flowFiber != null)
            flowFiber.Terminate();
    }
    
    private void Enter(Collider collider)
    {
        if (game == null)
            return;
        
        if (game.Player == null)
            return;
        
        if (hasFired)
            return;

        hasFired = true;
        
        // Disabled while drowning and re-enabled by the OnExit handler in Flow.
        game.Helicopter.ChopperAllowed = false;

        game.Player.Drown();

        flowFiber.Push(Flow());
    }

    public override void GameUpdated()
    {
        if (!hasFired)
            return;

        if (flowFiber != null)
            flowFiber.Step();
    }
    
    private IEnumerator Flow()
    {
        yield return new Fiber.OnExit(delegate() {
            game.Helicopter.ChopperAllowed = true;
            this.waterEffect.Stop();
        });

        Vector3 waterPosition = transform.position;

        // wait a bit till the character head touch the water
        yield return FiberHelper.Wait(0.15f);

        // slowly rize character to water height
        Vector3 sourcePosition = game.Player._transform.position;
        // Starts one unit below the water surface, keeping the player's current x and z.
        sourcePosition.y = waterPosition.y - 1f;
        
        Vector3 characterOffset = game.Player.skinner.skin.headTransform.position - game.Player._transform.position;
        
        Vector3 destPosition = game.Player._transform.position;
        // Root y is water y − head offset − 0.07, which puts the head 0.07 below the surface. For
        // example, water at 0 and a head 1.5 above the root gives −1.57.
        destPosition.y = waterPosition.y - characterOffset.y - 0.07f;
        
        // kuro specific adjustments
        if(game.Player.skinner.skin.characterType == CharacterType.Kuro)
        {
            destPosition.y -= 0.05f;
        }
        
        // The rise takes 0.4 seconds, shaped by playerPopUpCurve.
        yield return FiberAnimations.MoveTransform(game.Player._transform, sourcePosition, destPosition, this.playerPopUpCurve, 0.4f);
     
        Vector3 playerPos = game.Player._transform.position;

        float time = 0f;

        // center water effect on heads aka top bip
        Vector3 centerOfBip = game.Player.skinner.skin.headTransform.position;

        waterEffect.transform.position = new Vector3(centerOfBip.x, waterPosition.y - 0.07f, centerOfBip.z);
        waterEffect.Play();

        // Starting the phase at −π/2 makes sin begin at −1, so the offset 0.05 + sin × 0.05 starts
        // at 0 and ranges from 0 to 0.1 with no jump.
        time = -Mathf.PI / 2;

        // float
        while (game.Player.IsDead)
        {
            game.Player._transform.position = playerPos + new Vector3(0, 0.05f + Mathf.Sin(time) * 0.05f, 0);

            // The phase advances 2 radians per second, giving a period of about 3.1 seconds.
            time += Time.deltaTime * 2f;
            yield return null;
        }
    }
}
