/*
 * Draws a semi-transparent green 0.5×1×0.5 box resting on this object's position in the Scene
 * view.
 */
using UnityEngine;

public class ModuleStartPosition : MonoBehaviour
{
    void OnDrawGizmos()
    {
       Gizmos.color = new Color(0f, 1f, 0f, 0.8f);
       Gizmos.DrawCube(transform.position + new Vector3(0f, 0.5f, 0f), new Vector3(0.5f, 1f, 0.5f));
    }
}
