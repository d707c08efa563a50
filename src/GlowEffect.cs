/*
 * Adds a blurred glow overlay to the camera on this object. Awake removes the component on
 * low-performance devices. Otherwise it builds a quad just in front of the camera and a disabled
 * helper camera that renders into two static 512x512 textures shared by every instance. Before
 * each cull, OnPreCull renders the scene with a replacement shader into the glow texture and blurs
 * it into the second texture. It also sizes the quad so that its material, which samples the
 * blurred texture, covers the view.
 */
using UnityEngine;

public class GlowEffect : MonoBehaviour {

    public Shader glowQuadShader;
    public Material glowMaterial;
    public Material blurMaterial;


    public int iterations = 1;

    Transform quadTransform;

    Camera glowCamera;
    GameObject glowQuad;
    Camera cam;

    static RenderTexture glowRenderTexture;
    static RenderTexture blurRenderTexture;


    private void CreateQuad()
    {
        GameObject go = new GameObject();
        go.name = "GlowQuad";
        quadTransform = go.transform;
        quadTransform.parent = this.transform;
        // At local z 1 the quad's half-height must equal tan(fov/2) to fill the view, and
        // OnPreCull sets that scale.
        quadTransform.localPosition = new Vector3(0,0,1);
        quadTransform.localRotation = Quaternion.identity;
        quadTransform.localScale = new Vector3(1, 1, 1);

        MeshRenderer mesh = go.AddComponent<MeshRenderer>();
        MeshFilter mf = go.AddComponent<MeshFilter>();
        Vector3[] vert = new Vector3[4];
        vert[0] = new Vector3(-1,-1,0);
        vert[1] = new Vector3(-1,1,0);
        vert[2] = new Vector3(1,1,0);
        vert[3] = new Vector3(1,-1,0);

        Vector2[] uv = new Vector2[4];
        uv[0] = new Vector2(0,0);
        uv[1] = new Vector2(0,1);
        uv[2] = new Vector2(1,1);
        uv[3] = new Vector2(1,0);

        int[] tri = new int[]{0,1,2,0,2,3};

        Mesh m = new Mesh();
        m.vertices = vert;
        m.uv = uv;
        m.triangles = tri;

        mf.mesh = m;

        mesh.material = glowMaterial;

        glowQuad = go;
    }

    private void CreateGlowCamera()
    {
        cam = camera;

        GameObject glowCamOb = new GameObject("GlowCamera");
        glowCamOb.transform.parent = transform;
        glowCamOb.transform.localPosition = Vector3.zero;
        glowCamOb.transform.localRotation = Quaternion.identity;

        glowCamera = glowCamOb.AddComponent<Camera>();
        glowCamera.clearFlags = CameraClearFlags.Color;
        glowCamera.backgroundColor = Color.black;
        // On the first instance this is still null; it is assigned again below once the texture
        // exists.
        glowCamera.targetTexture = glowRenderTexture; 
        // A near plane just past 1 keeps the glow camera from rendering the quad, which sits at
        // distance 1.
        glowCamera.nearClipPlane = 1.02f;

        // Disabled so that it renders only when OnPreCull calls RenderWithShader.
        glowCamera.enabled = false;

        // static textures
        if (glowRenderTexture == null)
        {
            glowRenderTexture = new RenderTexture(512,512,16);
        }
        if (blurRenderTexture == null)
        {
            blurRenderTexture = new RenderTexture(512,512,0);
        }

        glowCamera.targetTexture = glowRenderTexture;

        // The quad shows the blurred texture, and the blur reads the raw glow texture, so the two
        // form one chain.
        glowMaterial.SetTexture("_MainTex", blurRenderTexture);

        blurMaterial.SetTexture("_SourceTexture",glowRenderTexture);
    }

    void Awake()
    {
        if (SystemInfoHelper.IsLowPerformanceDevice())
        {
            Destroy(this); //scripts are stored on camera
            return;
        }

        if (quadTransform == null)
            CreateQuad();

        CreateGlowCamera();

    }

	void OnPreCull () {

       
        float aspect = (float)Screen.width/Screen.height;
        glowCamera.fieldOfView = cam.fieldOfView;
        glowCamera.aspect = aspect;
        glowCamera.farClipPlane = cam.farClipPlane;
        glowCamera.targetTexture = glowRenderTexture;
        // Each object is drawn with the replacement shader's subshader that matches its RenderType
        // tag.
        glowCamera.RenderWithShader(glowQuadShader, "RenderType");
        
        // set quad right up next to camera;
        float fov = Mathf.Tan(cam.fieldOfView / 2 * Mathf.Deg2Rad);
        float upwards_scale = fov;
        // Example: a 60 degree field of view at 16:9 gives a scale of 1.026 by 0.577, which spans
        // the full view at z 1.
        quadTransform.localScale = new Vector3(fov * aspect, upwards_scale, 0);

        RenderTexture.active = blurRenderTexture;
        // Clears only the colour, to black, before the blur pass writes into the texture.
        GL.Clear(false, true, Color.black);
        Graphics.Blit(glowCamera.targetTexture, blurRenderTexture, blurMaterial);
        RenderTexture.active = null;
	}

    void LateUpdate()
    {
        // Hides the quad whenever this camera is disabled.
        if (glowQuad != null)
            glowQuad.SetActive(cam.enabled);
    }
}
