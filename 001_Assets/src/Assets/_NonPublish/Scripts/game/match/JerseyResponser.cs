/*
 * Recolors a player's jersey mesh and bakes the player's team number into a small render texture.
 * changed compares cached jersey, color and number ids against the player and team value objects.
 * When any of them differ, it caches all four and reports true. equip reads those cached ids,
 * finds the "Generic_cloth" renderer and takes one of two setup paths depending on whether the
 * root has reloaded. Both paths build a fresh number texture, release the previous one through
 * root3D and keep the new one until unload.
 */
using UnityEngine;

[System.Serializable]
public class JerseyResponser : Bodyresponser
{
    /// <summary>
    /// Number texture from the last setup; it is passed to root3D.deleteObject when it is replaced
    /// and on unload.
    /// </summary>
    RenderTexture m_numbersTexture;

    PlayerBody3D m_body3D;

    /// <summary>
    /// All cached ids start at -1 in the constructor, so the first changed call reports true unless
    /// the player's own value is also -1.
    /// </summary>
    int m_jerseyId;
    int m_primaryColorId;
    int m_secondaryColorId;

    /// <summary>
    /// Width and height in pixels of the number render texture.
    /// </summary>
    [System.NonSerialized]
    static int JERSEYNUM_SIZE = 64;
    [System.NonSerialized]
    static int JERSEYNUM_OFFSETX = 165;
    [System.NonSerialized]
    static int JERSEYNUM_OFFSETY = 140;

    int m_teamNumber;

    RenderTexture m_renderTexture;
    GameObject m_cameraObject;

    public JerseyResponser(PlayerBody3D p_body3D) 
    {
        m_jerseyId = -1;
        m_primaryColorId = -1;
        m_secondaryColorId = -1;
        m_teamNumber = -1;

        m_body3D = p_body3D;
    }

    /// <summary>
    /// If any of the four values differs, all four are overwritten together, so the setup methods
    /// always see one consistent snapshot.
    /// </summary>
    protected override bool changed(Bodyitem p_item) 
    {
        var playervo = m_body3D.player.vo;
        var teamvo = m_body3D.player.team.vo;
        var changed = false;

        if (m_jerseyId != teamvo.jerseyId || 
            m_primaryColorId != playervo.primaryColorId ||
            m_secondaryColorId != playervo.secondaryColorId ||
            m_teamNumber != playervo.teamNumber)
        {
            m_jerseyId = teamvo.jerseyId;
            m_primaryColorId = playervo.primaryColorId;
            m_secondaryColorId = playervo.secondaryColorId;
            m_teamNumber = playervo.teamNumber;
            changed = true;
        }
        return changed;
    }

    protected override void equip()
    {
        // Only the first SkinnedMeshRenderer named "Generic_cloth" is touched; if none exists,
        // equip changes nothing.
        var children = m_body3D.gameObject.GetComponentsInChildren(typeof(SkinnedMeshRenderer));
        foreach (Component child in children)
        {
            if (child.gameObject.name == "Generic_cloth")
            {
                var meshRenderer = child as SkinnedMeshRenderer;
                // The reload path sets a shader without the number and never binds _Logo, but it
                // still renders and stores a number texture.
                if (m_body3D.root3D.isReloaded)
                {
                    setupJerseyTextureWithoutNum(meshRenderer.material);
                }
                else
                {
                    setupJerseyTexture(meshRenderer.material);
                }
                break;
            }
        }
    }

    protected override void unload()
    {
        if(m_numbersTexture)m_body3D.root3D.deleteObject(m_numbersTexture);
        if(m_renderTexture)
        {
            Object.DestroyImmediate(m_renderTexture);
            m_renderTexture = null;
        }
    }

    void setupJerseyTextureWithoutNum(Material p_material)
    {
        Debug.Log("setupJerseyTextureWithoutNum");

        // Each color id indexes the USER_TEAM_COLOR_MAIN hex table, and the hex string is
        // converted to a Color.
        var primaryColor = ColorUtility.HexToRGB(ColorUtility.USER_TEAM_COLOR_MAIN[m_primaryColorId] as string);
        var secondaryColor = ColorUtility.HexToRGB(ColorUtility.USER_TEAM_COLOR_MAIN[m_secondaryColorId] as string);
        // The jersey id is appended to the resource path, e.g. id 3 loads
        // "Textures/Player/CustomPlayer_Jersey3".
        var jerseyTexture = m_body3D.root3D.loadResource("Textures/Player/CustomPlayer_Jersey"+m_jerseyId) as Texture2D;

        var shader = Shader.Find("Custom/JerseyShaderLoadWithoutNum");
        var teamNumbers = drawJerseyNumber();

        p_material.shader = shader;
        p_material.SetColor ("_PrimaryColor", primaryColor);
        p_material.SetColor ("_SecondaryColor", secondaryColor);

        p_material.SetTexture("_MainTex", jerseyTexture);

        // The old number texture is released before the reference is overwritten; otherwise it
        // could no longer be freed.
        if (m_numbersTexture) m_body3D.root3D.deleteObject(m_numbersTexture);

        m_numbersTexture = teamNumbers;
    }

    void setupJerseyTexture(Material p_material)
    {
        var primaryColor = ColorUtility.HexToRGB(ColorUtility.USER_TEAM_COLOR_MAIN[m_primaryColorId] as string);
        var secondaryColor = ColorUtility.HexToRGB(ColorUtility.USER_TEAM_COLOR_MAIN[m_secondaryColorId] as string);
        var jerseyTexture = m_body3D.root3D.loadResource("Textures/Player/CustomPlayer_Jersey"+m_jerseyId) as Texture2D;

        var shader = Shader.Find("Custom/JerseyShaderLoad");
        var teamNumbers = drawJerseyNumber();

        p_material.shader = shader;
        p_material.SetColor ("_PrimaryColor", primaryColor);
        p_material.SetColor ("_SecondaryColor", secondaryColor);

        p_material.SetTexture("_MainTex", jerseyTexture);
        // The baked number is exposed to the shader through _Logo.
        p_material.SetTexture("_Logo", teamNumbers);

        if (m_numbersTexture) m_body3D.root3D.deleteObject(m_numbersTexture);

        m_numbersTexture = teamNumbers;
    }

    RenderTexture drawJerseyNumber()
    {
        // Primary and secondary are swapped here, so the number is drawn in the player's secondary
        // color.
        var primaryColor = ColorUtility.HexToRGB(ColorUtility.USER_TEAM_COLOR_MAIN[m_secondaryColorId] as string);
        var secondaryColor = ColorUtility.HexToRGB(ColorUtility.USER_TEAM_COLOR_MAIN[m_primaryColorId] as string);
        // The team number becomes the text, e.g. 7 gives "7".
        var text = string.Empty+m_body3D.player.vo.teamNumber;
        var font = m_body3D.root3D.loadResource("Fonts/USCORERGH17@2x 1") as Font;

        var fontStyle = new GUIStyle();
        fontStyle.font = font;

        var minSize = fontStyle.CalcSize (new GUIContent (text));

        var textObject = new GameObject ();
        textObject.name = "Text Object";
        var textMesh = textObject.AddComponent ("TextMesh") as TextMesh;
        var renderer2d = textMesh.renderer as MeshRenderer;

        textMesh.font = font;

        if (textMesh) {
            textMesh.text = text;
            textMesh.alignment = TextAlignment.Center;
            textMesh.characterSize = 15;
        }

        var defaultMat = renderer2d.material;
        // The text renders with the font's own material, tinted with the number color.
        renderer2d.material = textMesh.font.material;
        renderer2d.material.color = primaryColor;

        var cameraTarget = new RenderTexture(JERSEYNUM_SIZE, JERSEYNUM_SIZE, 1, RenderTextureFormat.ARGB32);
        cameraTarget.Create();

        var textCameraObject = new GameObject ();
        textCameraObject.name = "Text camera";

        var textCamera = textCameraObject.AddComponent ("Camera") as Camera;
        // The camera clears to transparent, so only the glyphs remain visible when the texture is
        // laid over the jersey.
        textCamera.clearFlags = CameraClearFlags.SolidColor;
        textCamera.backgroundColor = Color.clear;
        textCamera.orthographic = true;
        textCamera.targetTexture = cameraTarget;
        textCamera.orthographicSize = 60;
        textCamera.farClipPlane = 100;

        // The camera sits at z -1000 and the text at -950, which is 50 units ahead and inside the
        // far plane of 100. The text's x offset is -0.74 of the measured width, e.g. a width of 40
        // gives x = -29.6.
        textCameraObject.transform.position = new Vector3(0, 0, -1000);
        textObject.transform.position = new Vector3(-minSize.x*.74f, 50, -950);



        // The camera is disabled so it draws only through this explicit Render call; detaching the
        // target afterwards leaves the image in cameraTarget.
        textCamera.enabled = false;
        textCamera.Render ();
        textCamera.targetTexture = null;

        m_cameraObject = textCameraObject;

        // The temporary text objects are destroyed straight away, while the camera object stays
        // referenced in m_cameraObject.
        Object.DestroyImmediate (defaultMat);
        Object.DestroyImmediate (renderer2d.material);
        Object.DestroyImmediate (textMesh);
        Object.DestroyImmediate (renderer2d);
        Object.DestroyImmediate (textObject);

        return cameraTarget;
    }

    /// <summary>
    /// Renders a plane carrying p_material into a new m_renderTexture sized to p_texture, then
    /// switches the material to JerseyShaderNormal sampling that result. It destroys
    /// p_cameraObject, so the caller must not reuse it.
    /// </summary>
    void preRenderJersey(GameObject p_cameraObject, Material p_material, Texture2D p_texture)
    {
        GameObject plane = null;
        Material tempMat = null;

        var camera = p_cameraObject.camera;

        camera.orthographic = true;
        camera.orthographicSize = 5;
        camera.near = 10;
        camera.far = 200;

        var textObject = new GameObject ();
        textObject.name = "Text Object";

        plane = m_body3D.root3D.createFromResource("Prefabs/BasicPlane");
        plane.transform.parent = textObject.transform;

        tempMat = plane.renderer.material;
        plane.renderer.material = p_material;

        double height = p_texture.height;
        double width = p_texture.width;

        // The plane's x scale is the texture's aspect ratio, e.g. 512x256 gives 2.
        plane.transform.localScale = new Vector3 ((float)(width / height), 1, 1);

        m_renderTexture = new RenderTexture(p_texture.width, p_texture.height, 24, RenderTextureFormat.ARGB32, RenderTextureReadWrite.sRGB);

        // The plane sits 100 units in front of the camera, between the near plane at 10 and the
        // far plane at 200.
        p_cameraObject.transform.position = new Vector3 (1000, 1000, 1000);
        textObject.transform.position = new Vector3 (1000, 1000, 1100);

        camera.targetTexture = m_renderTexture;
        camera.Render ();
        camera.targetTexture = null;

        p_material.shader = Shader.Find("Custom/JerseyShaderNormal");
        p_material.SetTexture("_MainTex", m_renderTexture);


        Object.DestroyImmediate(textObject);
        Object.DestroyImmediate(plane);
        Object.DestroyImmediate(tempMat);
        Object.DestroyImmediate(camera);
        Object.DestroyImmediate(p_cameraObject);
    }
}
