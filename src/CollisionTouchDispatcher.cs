/*
 * Forwards the collider from each CharacterController hit to the named method on target, if
 * present.
 */
using UnityEngine;

public class CollisionTouchDispatcher : MonoBehaviour
{
    public GameObject target;
    public string method;

    void OnControllerColliderHit( ControllerColliderHit other )
    {
        target.SendMessage(method, other.collider, SendMessageOptions.DontRequireReceiver );
    }
}
