using UnityEngine;

public class CollisionDispatcher : MonoBehaviour {

    public GameObject target;
    public string method;
    public string exitMethod;

    void OnTriggerEnter( Collider other )
    {
        // DontRequireReceiver means a target without the named method is silently ignored.
        target.SendMessage(method, other, SendMessageOptions.DontRequireReceiver );
    }

    void OnTriggerExit(Collider other)
    {
        // exitMethod may be empty, the trigger means specifically "I don't need to trigger this method"
        if (string.IsNullOrEmpty(exitMethod))
            return;
        target.SendMessage(exitMethod, other, SendMessageOptions.DontRequireReceiver);
    }
}
