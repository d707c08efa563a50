/*
 * Marks a module anchor point by drawing three white, slightly transparent axis lines through its
 * position in the Scene view. ExecuteInEditMode keeps it active outside Play mode.
 */
using UnityEngine;

[ExecuteInEditMode]

public class ModuleAnchor : MonoBehaviour
{
    public enum BoundsMode
    {
        None,
        Left,
        Right
    }

    public BoundsMode boundsMode = BoundsMode.None;

    void OnDrawGizmos()
    {
        Vector3 pos = transform.position;
        // Each line reaches 10 units to either side of the position, so it spans 20 units end to
        // end.
        Vector3 size = new Vector3( 10.0f, 10.0f, 10.0f );

        Gizmos.color = new Color( 1.0f, 1.0f, 1.0f, 0.8f );
        Gizmos.DrawLine( pos + new Vector3(0, -size.y, 0), pos + new Vector3(0, size.y, 0) );
        Gizmos.DrawLine( pos + new Vector3(-size.x, 0, 0), pos + new Vector3(size.x, 0, 0) );
        Gizmos.DrawLine( pos + new Vector3(0, 0, -size.z), pos + new Vector3(0, 0, size.z) );
    }
}
