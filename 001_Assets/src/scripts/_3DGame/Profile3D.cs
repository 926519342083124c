/*
 * Builds the court floor material for one team and bakes it into a texture. applyTeamProfile first
 * gives the shared CourtFloor material a loading shader, the base court texture, the team colour
 * and the logo. It then places a court plane and two team-name text meshes far from the scene and
 * renders them once into a 1024x512 RenderTexture with a temporary disabled orthographic camera.
 * After that render the material switches to a normal shader that samples the baked texture, and
 * every temporary object is destroyed. The instance registers itself on root3D.profile3D, and
 * unload releases the render texture.
 */
using System;

using UnityEngine;

[Serializable]
public class Profile3D : Chunk3D
{
    private Team         m_team;
    private RenderTexture m_renderTexture;
    private GameObject   m_teamNameMesh1;
    private GameObject   m_teamNameMesh2;

    public Profile3D(Root3D p_root3D, Team p_team) : base(p_root3D) {
        root3D.profile3D = this;
        m_team = p_team;    
    }
    
    /// <summary>
    /// A 2:1 texture; preRenderCourtTexture stretches the plane by this same ratio so the court is
    /// not distorted.
    /// </summary>
    [NonSerialized] private static int COURT_TEXTURE_WIDTH = 1024;
    [NonSerialized] private static int COURT_TEXTURE_HEIGHT = 512;
    [NonSerialized] private static int TEXT_TEXTURE_WIDTH = 512;
    [NonSerialized] private static int TEXT_TEXTURE_HEIGHT = 64;
    
    override public void load() {
        //Load Textures
        applyTeamProfile();
        
        // Registers again on load, because the constructor's registration may have been replaced
        // or cleared since.
        root3D.profile3D = this;
    }
    
    override public void unload() {
        // Only the baked render texture is released here; the CourtFloor material keeps its
        // settings until the next applyTeamProfile.
        root3D.deleteObject(m_renderTexture);
        m_renderTexture = null;
    }
    
    /// <summary>
    /// Tears down a temporary name mesh, destroying its material explicitly along with its
    /// components and the object.
    /// </summary>
    private void unloadTextMesh(GameObject p_gameObject) {
        MeshRenderer _renderer = null;
        TextMesh _textMesh = null;
        _textMesh = p_gameObject.GetComponent("TextMesh") as TextMesh;
        _renderer = p_gameObject.GetComponent("MeshRenderer") as MeshRenderer;
        UnityEngine.Object.DestroyImmediate(_textMesh);
        UnityEngine.Object.DestroyImmediate(_renderer.material);
        UnityEngine.Object.DestroyImmediate(_renderer);
        UnityEngine.Object.DestroyImmediate(p_gameObject);
    }
    
    public virtual void refreshProfile3D(Team p_team, bool p_force) {
        // Skips the costly re-bake when the team is unchanged, unless p_force asks for it anyway.
        if (m_team == p_team && !p_force) {
            return;
        }

        m_team = p_team;
        applyTeamProfile();
    }
    
    public virtual void applyTeamProfile() {
        Shader _preLoadShader = Shader.Find("Custom/CourtShaderLoad");
        
        Material _courtMaterial = root3D.loadResource("Materials/CourtFloor") as Material;
        Texture2D _courtTexture = Resources.Load("Textures/Stadium/nba_cour") as Texture2D;
        //Court temporarily reference this texture until it's been pre-rendered.
        _courtMaterial.shader = _preLoadShader;
        // The order matters here. Colour and logo must be set on the material before
        // applyTeamName, because the pre-render bakes whatever the loading shader shows into
        // _MainTex.
        _courtMaterial.SetTexture("_MainTex", _courtTexture);
        
        
        applyTeamColor(_courtMaterial);
        applyTeamLogo(_courtMaterial);

        applyTeamName(_courtMaterial);
    }
    
    private void applyTeamColor(Material p_material) {
        Color32 _color = new Color32();
        
        // Colour ids 5 and 17 get a fixed mid grey of 0.6 instead of their entry in the colour
        // table.
        if ((m_team.vo.primaryColorId == 5) || (m_team.vo.primaryColorId == 17)) {
            _color = (Color32)new Color(0.6f,0.6f,0.6f);
        } else {                
            _color = (Color32)ColorUtility.HexToRGB(ColorUtility.USER_TEAM_COLOR_MAIN[m_team.vo.primaryColorId] as string);
        }
        
        p_material.SetColor("_PrimaryColor", _color);
    }
    
    private void applyTeamLogo(Material p_material) {
        Texture2D _logoTexture = root3D.loadResource("Textures/Logo/a" + m_team.vo.logoId) as Texture2D;
        p_material.SetTexture("_Logo", _logoTexture);
    }

    private void applyTeamName(Material p_material) {
        // The camera stays disabled so it draws only when preRenderCourtTexture calls Render. That
        // method later resets its size to 5 and its clip range to 10..200.
        GameObject _teamTextCamera = new GameObject();        
        _teamTextCamera.name = "Text camera";
        Camera _textCamera = _teamTextCamera.AddComponent("Camera") as Camera;      
        _textCamera.clearFlags = CameraClearFlags.SolidColor;
        _textCamera.backgroundColor = Color.clear;
        _textCamera.orthographic  = true;
        _textCamera.orthographicSize = 60;
        _textCamera.farClipPlane  = 100;
        _teamTextCamera.transform.position = new Vector3(_teamTextCamera.transform.position.x,_teamTextCamera.transform.position.y, -1000);    
        _textCamera.enabled = false;
        
        // The steps run in order: build the meshes, recolour any scene objects tagged TeamName,
        // bake, then destroy the meshes and camera so nothing temporary remains.
        createTeamNameMeshes();
        SetTeamNames();
        preRenderCourtTexture(_teamTextCamera, p_material);
   
        unloadTextMesh(m_teamNameMesh1);
        m_teamNameMesh1 = null;
        unloadTextMesh(m_teamNameMesh2);
        m_teamNameMesh2 = null;

        UnityEngine.Object.DestroyImmediate(_textCamera);
        UnityEngine.Object.DestroyImmediate(_teamTextCamera);
    }
    
    private void SetTeamNames() {
        //change text on TextMesh to new name in all GameObjects with tag = TeamName
        GameObject[] teamMeshes = GameObject.FindGameObjectsWithTag("TeamName");
        
        //change text.material color = team secondary color
        Color c1 = ColorUtility.HexToRGB(ColorUtility.USER_TEAM_COLOR_MAIN[m_team.vo.secondaryColorId] as string);
        Color c2 = ColorUtility.HexToRGB(ColorUtility.USER_TEAM_COLOR_MAIN[m_team.vo.primaryColorId] as string);
        
        // When both team colours are equal the text would vanish on the court, so it falls back to
        // white if both are black and to black otherwise.
        if (c2.Equals(c1)) {
        	if (c2.Equals(Color.black)) {
        		c1 = Color.white;
        	} 
        	else {
	        	c1 = Color.black;
        	}
        }
        
        for(int i = 0; i < teamMeshes.Length; ++i) {
            GameObject gameobject = teamMeshes[i] as GameObject;
            TextMesh teammesh = (TextMesh)(gameobject.GetComponent(typeof(TextMesh))) as TextMesh;
            teammesh.text = m_team.vo.teamName.ToUpper();
            teammesh.color = c1;            
        }
    }

    private void createTeamNameMeshes() {
        MeshRenderer _renderer = null;  

        m_teamNameMesh1 = createTeamNameMesh();
        _renderer = m_teamNameMesh1.GetComponent("MeshRenderer") as MeshRenderer;
        m_teamNameMesh1.transform.rotation = Quaternion.Euler(0, 0, 270);
        // The two names face opposite ways, rotated 270 and 90 degrees. They sit 9.84 units either
        // side of x 1000 on the plane's z of 1100, and each is shifted by half its height so it
        // stays centred after the rotation.
        m_teamNameMesh1.transform.position = new Vector3(1009.84f, 1000 + _renderer.bounds.size.y * 0.5f, 1100); 
        
        m_teamNameMesh2 = createTeamNameMesh();
        _renderer = m_teamNameMesh2.GetComponent("MeshRenderer") as MeshRenderer;
        m_teamNameMesh2.transform.rotation = Quaternion.Euler(0, 0, 90);
        m_teamNameMesh2.transform.position = new Vector3(990.16f, 1000 - _renderer.bounds.size.y * 0.5f, 1100);           
    }
    
    private GameObject createTeamNameMesh() {
        Color secondaryColor = new Color();
        Color primaryColor = new Color();

        Font _font = root3D.loadResource("Fonts/USCORERGH17@2x 1") as Font;
        
        secondaryColor = ColorUtility.HexToRGB(ColorUtility.USER_TEAM_COLOR_MAIN[m_team.vo.secondaryColorId] as string);
        primaryColor = ColorUtility.HexToRGB(ColorUtility.USER_TEAM_COLOR_MAIN[m_team.vo.primaryColorId] as string);
        
        // This is the same contrast fallback as in SetTeamNames, applied to the mesh material
        // colour.
        if (secondaryColor.Equals(primaryColor)) {
        	if (secondaryColor.Equals(Color.black)) {
        		secondaryColor = Color.white;
        	} 
        	else {
	        	secondaryColor = Color.black;
        	}
        }
        
        string text = m_team.vo.teamName.ToUpper();
        
        GameObject obj = new GameObject();
        obj.name = "Team Name";
        TextMesh textMesh = obj.AddComponent("TextMesh") as TextMesh;
        textMesh.font = _font;
        MeshRenderer meshRenderer = (MeshRenderer)textMesh.renderer;
        textMesh.text = text;
        textMesh.alignment = TextAlignment.Center;
        textMesh.characterSize = 0.13f;

        // The renderer's default material is kept only so it can be destroyed once the font
        // material replaces it.
        Material mat = meshRenderer.material;
        
        meshRenderer.material = textMesh.font.material;
        meshRenderer.material.shader = Shader.Find("Custom/3D Text Shader");
        meshRenderer.material.color = secondaryColor;
        UnityEngine.Object.DestroyImmediate(mat);

        return obj;
    }
    
    private void preRenderCourtTexture(GameObject p_cameraObject, Material p_material) {
        Camera _camera = p_cameraObject.camera;
        _camera.orthographic  = true;
        // The camera looks from z 1000 toward the plane at z 1100. A distance of 100 lies inside
        // the 10..200 clip range, so only these objects are drawn.
        _camera.orthographicSize = 5;
        _camera.near = 10;
        _camera.far = 200;
        
        GameObject _parent = new GameObject();
        _parent.name = "Text Object";
        
        GameObject _textObject = root3D.createFromResource("Prefabs/BasicPlane");
        _textObject.transform.parent = _parent.transform;
        Material texmaterial = _textObject.renderer.material;
        
        p_material.shader = Shader.Find("Custom/CourtShaderLoad");
        _textObject.renderer.material = p_material;
        
        // 1024 / 512 = 2, so the plane becomes two units wide for each unit of height.
        float _ratio = ((float)COURT_TEXTURE_WIDTH / COURT_TEXTURE_HEIGHT);
        _textObject.transform.localScale = new Vector3(_ratio, 1, 1);
        
        // The target is ARGB32 with a 24-bit depth buffer in sRGB, the same size as the court
        // texture constants.
        m_renderTexture = new RenderTexture(COURT_TEXTURE_WIDTH,COURT_TEXTURE_HEIGHT,24,RenderTextureFormat.ARGB32, RenderTextureReadWrite.sRGB);
        m_renderTexture.Create();
        _camera.transform.position = new Vector3(1000, 1000, 1000);
        _parent.transform.position = new Vector3(1000, 1000, 1100);
        
        _camera.targetTexture = m_renderTexture;
        // The scene is rendered once, and the target is then detached so later renders by this
        // camera no longer write into the baked texture.
        _camera.Render();
        _camera.targetTexture = null;

        // From here on the court samples the baked image, plus a reflection cubemap and a tint.
        p_material.shader = Shader.Find("Custom/CourtShaderNormal");
        p_material.SetTexture("_MainTex", m_renderTexture);
        p_material.SetTexture("_Cube", Resources.Load("Textures/CourtReflection") as Texture);
        
        p_material.SetColor("_ReflectColor", new Color32((byte)227,(byte)89,(byte)4,(byte)27));
        
        // Only the plane, its parent and the plane's own original material are destroyed;
        // p_material lives on with the baked texture.
        UnityEngine.Object.DestroyImmediate(_parent);
        UnityEngine.Object.DestroyImmediate(_textObject);
        UnityEngine.Object.DestroyImmediate(texmaterial);
    }
}
