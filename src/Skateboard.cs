/*
 * Spins a skateboard's wheel transforms while the board moves. Awake caches the Game shared by
 * every instance, finds any unassigned wheels by name, and enlarges the wheels by 10%. Update
 * rotates both wheel sets about the local x axis, but only when the board has moved since the last
 * frame. The angle grows only while the game is playing.
 */
using UnityEngine;

public class Skateboard : MonoBehaviour {

    public Transform frontWheels;
    public Transform backWheels;

    private float wheelRotation;
    private Vector3 lastPosition;
    private Vector3 axis;
    private static Game game;

    private void Awake()
    {
        if (game == null)
            game = Object.FindObjectOfType<Game>();

        Search(transform);
        
        if (frontWheels != null)
            frontWheels.localScale = frontWheels.localScale * 1.1f;
        if (backWheels != null)
            backWheels.localScale = backWheels.localScale * 1.1f;

        axis = new Vector3(1, 0, 0);
    }

    private void Search(Transform t)
    {
        // Children are searched depth-first, and the first name containing "back" or "front" fills
        // each unset slot. A name containing both words fills the back slot.
        if (backWheels == null && t.name.Contains("back"))
            backWheels = t;
        else if (frontWheels == null && t.name.Contains("front"))
            frontWheels = t;
        
        foreach(Transform child in t)
        {
            Search(child);	
        }
    }
    
    void Update () 
    {
        if (frontWheels == null || backWheels == null)
            return;

        Vector3 position = transform.position;

        // A board that has not moved keeps its current wheel angle and skips the rotation work.
        if (position == lastPosition)
            return;
        lastPosition = position;

        if (game.CurrentState == Game.State.Playing)
        {
            // Degrees added per frame are deltaTime × 720 × velocity.x × 50. For example, 0.02 s
            // at velocity 1 adds 720 degrees.
            wheelRotation += Time.deltaTime * 720 * game.Player.Velocity.x * 50;
        }

        Quaternion q = Quaternion.AngleAxis(wheelRotation, axis);
        
        frontWheels.localRotation = backWheels.localRotation = q;
    }
}
