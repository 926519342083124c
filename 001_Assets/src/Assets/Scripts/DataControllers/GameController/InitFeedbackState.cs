/*
 * Pre-renders every feedback caption in a positive and a negative colour to PNG files, skipping
 * images that already exist, then moves to GAME_LOADED. For each key, update handles the positive
 * variant and then the negative one. A missing image is built by initText as outlined text meshes
 * filmed by an orthographic camera into a render texture, and captured a few updates later by
 * createTextBitmap, which crops, saves and destroys everything. m_waitFrames sequences these
 * steps, m_currColor picks the variant and m_currentMemoryObjects collects what must be destroyed;
 * loading climbs from 60 to 100 as keys finish.
 */
using System;
using System.IO;
using UnityScript.Lang;
using Boo.Lang;
using UnityEngine;

[System.Serializable]
public class InitFeedbackState : GameState
{	
	public InitFeedbackState()
	{
		// Starting at 2 makes the first update check for an existing file straight away.
		m_waitFrames = 2;
		
		POSITIVE_COLOR = new Color(10.0f / 255.0f, 200.0f / 255.0f, 78.0f / 255.0f, 1);
		NEGATIVE_COLOR = new Color(211.0f / 255.0f, 25.0f / 255.0f, 83.0f / 255.0f, 1);
	}

	/// <summary>
	/// Meshes and materials made for the current caption; createTextBitmap destroys them and
	/// empties the list.
	/// </summary>
	private UnityScript.Lang.Array m_currentMemoryObjects;
	
	/// <summary>
	/// Step counter: at 2 a variant is checked or set up, at 5 it is captured and reset to 0, so a
	/// rendered variant takes five updates and a skipped one a single update.
	/// </summary>
	private int m_waitFrames;
	private int m_textIndex;
	
	private RenderTexture m_renderTexture;
	private Vector2 m_size;
	
	private GUIStyle m_style;
	
	private GameObject m_textObj;
	private GameObject m_camObj;

	/// <summary>
	/// Also marks the phase: positive is handled first, and switching back to positive advances
	/// m_textIndex.
	/// </summary>
	private Color m_currColor;
	private Color POSITIVE_COLOR;
	private Color NEGATIVE_COLOR;
	
	/// <summary>
	/// Files found in enter; PNGs written later are not added to this list.
	/// </summary>
	private UnityScript.Lang.Array m_fileInfo;

	/// <summary>
	/// Side length of both the square render texture and the texture it is read into.
	/// </summary>
	private int TEXTURE_SIZE = 512;
	
	/// <summary>
	/// Localisation keys; the key itself, not its translation, names each output file.
	/// </summary>
	private UnityScript.Lang.Array m_strings = (UnityScript.Lang.Array)new string[] {
									 Localization.TXT_FEEDBACK_FASTBREAK1,
									 Localization.TXT_FEEDBACK_FASTBREAK2,
									 Localization.TXT_FEEDBACK_DEFENSE,
									 Localization.TXT_FEEDBACK_STEAL,
									 Localization.TXT_FEEDBACK_TURNOVER,
									 Localization.TXT_FEEDBACK_REBOUND,
									 Localization.TXT_FEEDBACK_BLOCKED1,
									 Localization.TXT_FEEDBACK_BLOCKED2,
									 Localization.TXT_FEEDBACK_BLOCKED3,
									 Localization.TXT_FEEDBACK_BLOCKED4,
									 Localization.TXT_FEEDBACK_CLEARBALL,
									 Localization.TXT_FEEDBACK_CLEARINGBALL,
									 Localization.TXT_FEEDBACK_DUNK1,
									 Localization.TXT_FEEDBACK_DUNK2,
									 Localization.TXT_FEEDBACK_TWOPOINT,
									 Localization.TXT_FEEDBACK_THREEPOINT1,
									 Localization.TXT_FEEDBACK_THREEPOINT2,
									 Localization.TXT_FEEDBACK_SWISH1,
									 Localization.TXT_FEEDBACK_SWISH2,
									 Localization.TXT_FEEDBACK_MISS1,
									 Localization.TXT_FEEDBACK_MISS2,
									 Localization.TXT_FEEDBACK_SELECTLOCATION,
									 Localization.TXT_FEEDBACK_TRYAGAIN};

	public override void enter(GameController controller)
	{
		base.enter(controller);
		
		m_style = new GUIStyle();
		m_style.font = (Font)Resources.Load("Fonts/USCORERGH17@2x 1");
		
		m_currColor = POSITIVE_COLOR;
		
		// The listed directory and the output directory in createTextBitmap both come from
		// strPath.
		string strPath = "";
		DirectoryInfo dir = new DirectoryInfo(strPath);
		
		m_fileInfo = (UnityScript.Lang.Array)dir.GetFiles();
		m_currentMemoryObjects = new UnityScript.Lang.Array();
	}
	
	public override void update(GameController controller, int time)
	{
		base.update(controller, time);
		
		// Taken before either branch flips the colour, so it describes the variant handled in this
		// update.
		bool pos = m_currColor.Equals(POSITIVE_COLOR);
		
		if(m_waitFrames == 2)
		{
			string prefix;
			if(pos)
			{
				prefix = "pos";
			}
			else
			{
				prefix = "neg";
			}
			
			// A key named X in the negative phase looks for "Xneg.png".
			string checkFile = m_strings[m_textIndex] + prefix + ".png";
			bool found = false;
			
			foreach(FileInfo currFile in m_fileInfo)
			{
				if(currFile.Name.Equals(checkFile))
				{
					found = true;
					break;
				}
			}
			
			if(!found)
			{
				initText((string)m_strings[m_textIndex], m_currColor);
			}
			else
			{
				// Already rendered: this decrement cancels the increment below, so the counter
				// stays at 2 and the next variant is checked on the next update.
				m_waitFrames--;
				if(pos)
				{
					m_currColor = NEGATIVE_COLOR;
				}
				else
				{
					m_textIndex++;
					m_currColor = POSITIVE_COLOR;
				}
			}
		}
		else if(m_waitFrames > 4)
		{
			m_waitFrames = 0;
			createTextBitmap((string)m_strings[m_textIndex]);
			if(pos)
			{
				m_currColor = NEGATIVE_COLOR;
			}
			else
			{
				m_textIndex++;
				m_currColor = POSITIVE_COLOR;
			}
		}
		
		m_waitFrames++;
		
		// Each finished key adds 40 / 23, about 1.74, so with all 23 keys done loading reaches
		// 100.
		controller.game.loading = 60 + (40.0f / m_strings.length) * m_textIndex;
		
		// The state changes in the same update that m_textIndex moves past the last key, so no
		// later update indexes beyond the array.
		if(m_textIndex == m_strings.length)
			controller.changeState(GAME_LOADED);
	}
	
	public override void exit(GameController controller)
	{
		base.exit(controller);
		
		m_strings = null;
		m_style = null;
		
		m_fileInfo = null;
		m_camObj = null;
		m_textObj = null;
		m_renderTexture = null;
	}
	
	/// <summary>
	/// Builds the caption from a wide black outline, a narrower white outline and the coloured
	/// fill; their z offsets of 0, -5 and -10 put the fill nearest the camera at z -2000.
	/// </summary>
	private void initText(string p_string, Color p_color)
	{
		string text = Localization.getString(p_string);
		
		m_size = m_style.CalcSize(new GUIContent(text));
		Vector2 meshSize = m_size;
		
		m_textObj = new GameObject();
		m_textObj.name = "Text parent";

		GameObject mesh1 = drawMeshOutline(text, 10, 0, Color.black);
		mesh1.transform.parent = m_textObj.transform;

		GameObject mesh2 = drawMeshOutline(text, 3, -5, Color.white);
		mesh2.transform.parent = m_textObj.transform;
		
		GameObject mesh3 = drawMesh(text, -10, p_color);
		mesh3.transform.parent = m_textObj.transform;
		
		// Kept in m_renderTexture for createTextBitmap, which reads and destroys it.
		RenderTexture rt = new RenderTexture(TEXTURE_SIZE, TEXTURE_SIZE, 1);
		rt.Create();
		
		m_camObj = new GameObject();
		m_camObj.name = "Text camera";
		Camera cam = (Camera)m_camObj.AddComponent("Camera");
		
		cam.clearFlags = CameraClearFlags.SolidColor;
		cam.backgroundColor = Color.clear;
		cam.orthographic = true;
		cam.targetTexture = rt;
		// An orthographic size is half the view height, here derived from the text width.
		cam.orthographicSize = meshSize.x*0.7f;
		
		Vector3 camPosition = m_camObj.transform.position;
		camPosition.z = -2000;
		m_camObj.transform.position = camPosition;

		Vector3 textPosition = m_textObj.transform.position;
		textPosition.x = -meshSize.x * 0.75f;
		textPosition.y = meshSize.y * 0.5f;
		
		textPosition.z = -1200;
		m_textObj.transform.position = textPosition;
		
		m_renderTexture = rt;
		// Recorded so createTextBitmap destroys the layer parents along with their materials.
		m_currentMemoryObjects.push(mesh3);
		m_currentMemoryObjects.push(mesh1);
		m_currentMemoryObjects.push(mesh2);
	}
	
	/// <summary>
	/// Reads the render texture back, crops a band around the text and saves it. Example: text
	/// measuring 200 by 50 gives ratio 4, height ceil(512 / 4) = 128, heightOffset ceil(256 - 128 *
	/// 0.75 * 1.15) = 146 and slicedHeight 166, so rows 146 to 311 are kept across the full width.
	/// </summary>
	private void createTextBitmap(string p_string)
	{
		string text = Localization.getString(p_string);
		
		m_size = m_style.CalcSize(new GUIContent(text.ToUpper()));
		
		Vector2 meshSize = m_size;
		
		float ratio = meshSize.x / meshSize.y;
		
		Texture2D tex = new Texture2D(TEXTURE_SIZE, TEXTURE_SIZE);
		// ReadPixels copies from the active render texture, so it is set here and reset to null at
		// the end.
		RenderTexture.active = m_renderTexture;
		tex.ReadPixels(new Rect(0, 0, TEXTURE_SIZE, TEXTURE_SIZE), 0, 0);
		tex.Apply();
		
		int height = (int)Mathf.Ceil(tex.height/ratio);
		int heightOffset = (int)Mathf.Ceil((tex.height * 0.5f - height*0.75f*1.15f));
		int slicedHeight = (int)(height * 1.3f);

		Texture2D tex2 = new Texture2D(tex.width, slicedHeight);
		tex2.SetPixels(tex.GetPixels(0, heightOffset, tex.width, slicedHeight));
		tex2.Apply();
		
		byte[] pngData = tex2.EncodeToPNG();
		
		// Update flips the colour only after this call, so the suffix matches the variant just
		// rendered.
		bool pos = m_currColor.Equals(POSITIVE_COLOR);
		string posString; 
		if(pos)
		{
			posString = "pos";
		}
		else
		{
			posString = "neg";
		}
		
		string strPath = "";
		
		try {
			string path = strPath + "/" + p_string + posString + ".png";
			File.WriteAllBytes(path, pngData);
			Debug.Log("Saving: " + path);
		} catch (System.IO.DirectoryNotFoundException) {
			Builtins.print("Failed to find actionfeedback/CURR_LANG directory. Creating new language directory.");
			System.IO.Directory.CreateDirectory(strPath);
			File.WriteAllBytes(strPath + "/" + p_string + posString + ".png", pngData);
			Builtins.print("Saving: " + strPath + "/" + p_string + posString + ".png");
		}
		
		// The scene objects, both textures, the render texture and every recorded mesh and
		// material are destroyed, so the next caption starts from an empty list.
		UnityEngine.Object.Destroy(m_textObj);
		UnityEngine.Object.Destroy(m_camObj);
		UnityEngine.Object.Destroy(tex);
		UnityEngine.Object.Destroy(tex2);
		UnityEngine.Object.Destroy(m_renderTexture);
		for(int i = 0; i < m_currentMemoryObjects.length; i++)
		{
			UnityEngine.Object.Destroy((UnityEngine.Object)m_currentMemoryObjects[i]);
		}
		
		m_currentMemoryObjects.clear();
		
		RenderTexture.active = null;
	}
	
	/// <summary>
	/// Builds nine copies of the text in a 3 by 3 grid offset by p_stroke on x and y; with stroke
	/// 10 the offsets are -10, 0 and 10, forming an outline around the centre copy.
	/// </summary>
	private GameObject drawMeshOutline(string p_text, int p_stroke, int p_layer, Color p_color)
	{
		GameObject parentObject = new GameObject();
		parentObject.name = "PARENT OBJECT";
		string fontPath = "Fonts/USCORERGH17@2x 1";

		for(int x = -1; x <= 1; x++)
		{
			for(int y = -1; y <= 1; y++)
			{
		        GameObject emptyGameObject = new GameObject();
		        TextMesh tm = (TextMesh)emptyGameObject.AddComponent("TextMesh");
		        tm.font = (Font)Resources.Load(fontPath);
		        MeshRenderer renderer = (MeshRenderer)emptyGameObject.AddComponent("MeshRenderer");
		        
				if(tm) {
					tm.text = p_text;
					tm.alignment = TextAlignment.Center;
					tm.characterSize = 15;
				}
				Material[] mats = renderer.materials;
				// The renderer's material is recorded before and after the font material is
				// assigned, so createTextBitmap destroys both.
				m_currentMemoryObjects.push(renderer.material);
				mats[0] = tm.font.material;
				renderer.materials = mats;
				Material mat = renderer.material;
				mat.color = p_color;
				m_currentMemoryObjects.push(renderer.material);
				
				emptyGameObject.transform.parent = parentObject.transform;
				
				// Offsets are applied while the new parent sits at the origin, so they act as
				// local offsets once initText moves the text parent.
				Vector3 position = emptyGameObject.transform.position;
				position.x = position.x + x * p_stroke;
				emptyGameObject.transform.position = position;
				position = emptyGameObject.transform.position;
				position.y = position.y + y * p_stroke;
				emptyGameObject.transform.position = position;
		        position = emptyGameObject.transform.position;
		        position.z = position.z + p_layer;
		        emptyGameObject.transform.position = position;
		        
		    }
	    }
	    return parentObject;
	}

	/// <summary>
	/// Single copy of the text used for the fill; p_color arrives as object and is cast to Color.
	/// </summary>
	private GameObject drawMesh(string p_text, int p_layer, object p_color)
	{
		GameObject parentObject = new GameObject();
		parentObject.name = "PARENT OBJECT";
		string fontPath = "Fonts/USCORERGH17@2x 1";

        GameObject emptyGameObject = new GameObject();
        TextMesh tm = (TextMesh)emptyGameObject.AddComponent("TextMesh");
        tm.font = (Font)Resources.Load(fontPath);
        MeshRenderer renderer = (MeshRenderer)emptyGameObject.AddComponent("MeshRenderer");
        
		if(tm) {
			tm.text = p_text;
			tm.alignment = TextAlignment.Center;
			tm.characterSize = 15;
		}
		Material[] mats = renderer.materials;
		m_currentMemoryObjects.push(mats[0]);
		mats[0] = tm.font.material;
		renderer.materials = mats;
		Material mat = renderer.material;
		mat.color = (Color)p_color;
		m_currentMemoryObjects.push(renderer.material);
		
		emptyGameObject.transform.parent = parentObject.transform;
		
        Vector3 position = emptyGameObject.transform.position;
        position.z = position.z + p_layer;
        emptyGameObject.transform.position = position;
	    return parentObject;
    }
}
