/*
 * Builds a gradient backdrop for the camera on this object. Initialize creates a collider-free
 * quad parented 500 units ahead, using the material from the theme's GameSettings, plus an
 * optional sky prefab instance. Each LateUpdate shows or hides both with the camera, sizes the
 * quad from the field of view, keeps it upright and sets its height from the camera's height.
 */
using UnityEngine;

public class CameraGradient : MonoBehaviour
{
    void Awake()
    {
        Initialize();
    }

    public void Initialize()
    {
        // return on multiple calls;
        if (skyQuad != null)
        {
            return;
        }

        cam = gameObject.GetComponent<Camera>();
        settings = GameSettings.GetSettings();

        skyQuad = GameObject.CreatePrimitive(PrimitiveType.Quad);
        // Removing the collider keeps the backdrop out of physics and raycasts.
        GameObject.Destroy(skyQuad.collider);

        skyQuadTransform = skyQuad.transform;
        skyQuadTransform.parent = transform;

        skyQuadTransform.localPosition = new Vector3(0f, 0f, 500f);
        skyQuadTransform.localRotation = Quaternion.identity;

        skyQuad.renderer.sharedMaterial = settings.gradientMaterial;

        if(settings.skyObjectPrefab != null)
        {
            // The sky object is not parented to the camera, so LateUpdate moves it by hand and
            // OnDisable hides it separately.
            skyObject = (GameObject.Instantiate(settings.skyObjectPrefab) as GameObject).transform;
        }
    }

    void OnDisable()
    {
        if(skyObject != null)
        {
            skyObject.gameObject.SetActive(false);
        }
    }

    void LateUpdate()
    {
        // updates visibility and size to match camera
        skyQuad.SetActive(cam.enabled);
        if (skyObject != null)
        {
            skyObject.gameObject.SetActive(cam.enabled);
        }

        if (skyQuad.activeSelf)
        {
            Vector3 camDir = skyQuadTransform.position - transform.position;
            // Flattening the direction to the horizontal keeps the quad vertical even when the
            // camera pitches.
            camDir.y = 0;

            float radiansFOV = cam.fieldOfView / 2 * Mathf.Deg2Rad;

            float radius = 2 * Mathf.Tan(radiansFOV);
            // Example: a 60 degree field of view gives tan 30° ≈ 0.577, radius ≈ 1.155 and scale ≈
            // 1386, so the width is ≈ 2464 at 16:9.
            float newScale = radius * cubeSize;

            skyQuadTransform.localScale = new Vector3(newScale * 16f / 9f, newScale, 1);

            skyQuadTransform.rotation = Quaternion.LookRotation(camDir, upVector);

            Vector3 pos = skyQuadTransform.position;
            // A higher camera lowers the quad: camera y 12.1 gives -(12.1/121)*500 + 161 = 111.
            pos.y = -(transform.position.y / horizonDistance) * 500f + horizonOffset;
            skyQuadTransform.position = pos;

            if(skyObject != null)
            {
                skyObject.position = transform.position + new Vector3(209f, 70f, 246f);
                skyObject.rotation = skyQuadTransform.rotation;
            }
        }
    }

    [HideInInspector]
    const float cubeSize = 1200f;

    GameSettings settings = null;
    GameObject skyQuad = null;
    Camera cam = null;

    Transform skyQuadTransform = null;
    Transform skyObject = null;

    Vector3 upVector = new Vector3(0,1,0);

    public float horizonOffset = 161f;
    public float horizonDistance = 121f;
}
