/*
 * Builds and drives an on-court 3D arrow made of a row of flat segments. The arrow points from the
 * gesture model's source position along the model's angle and fills up as the model's percent
 * grows. The constructor creates a hidden holder with one outline segment and one overlaid fill
 * segment per slot, all sharing a static quad mesh and static tinted materials. updatePosition
 * places and rotates the holder and scales the fill segments each call. updateVisibility applies
 * the requested visibility and, through refreshTexture, picks green, yellow or red textures from
 * the button's success rate and a line or arrow head from the button's text. unload destroys what
 * was created.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class GestureArrow3D : Chunk3D
{

	// custom anchor, note: y = offset 
	static int MESH_HEIGHT		= (45); // 45
	static int MESH_WIDTH		= (46); // 46	

	// static constants

	static double OFFSET_FROM_PLAYER 	= 6;
	
	// adjust the width/gap spacing between segments
	static double OFFSET_FOR_SEGMENTS = 6;
	static double OFFSET_FOR_HEAD = 7;

	// bias to keep the fill right above the background
	[System.NonSerialized]
	private static double FILL_HEIGHT_BIAS;

	///////////////////////////////////////////////
	// CACHE
	private Vector2D m_cache = new Vector2D();

	// CACHED POSITION
	private Vector3 m_position = new Vector3();


	///////////////////////////////////////////////
	// Reference
	
	private Court3D		  m_court;

	private Texture2D	  m_green;
	private Texture2D	  m_yellow;
	private Texture2D	  m_red;

	private Texture2D	  m_greenDown;
	private Texture2D	  m_yellowDown;
	private Texture2D	  m_redDown;

	private Texture2D 	  m_greenArrow;
	private Texture2D 	  m_yellowArrow;
	private Texture2D     m_redArrow;

	private Texture2D 	  m_greenArrowLit;
	private Texture2D 	  m_yellowArrowLit;
	private Texture2D     m_redArrowLit;

	private Texture2D 	  m_greenLine;
	private Texture2D 	  m_yellowLine;
	private Texture2D     m_redLine;

	private Texture2D 	  m_greenLineLit;
	private Texture2D 	  m_yellowLineLit;
	private Texture2D     m_redLineLit;

	private GameObject    m_arrow;
	/// <summary>
	/// m_segments and m_fillSegments are parallel: index i in each is the same slot, and loops
	/// index both with one counter, so they must keep equal lengths.
	/// </summary>
	private UnityScript.Lang.Array m_segments = new UnityScript.Lang.Array(); 	  // full lit
	private Transform     m_transform;		      // cache
	private UnityScript.Lang.Array m_fillSegments = new UnityScript.Lang.Array(); // fill

	private GestureArrow  m_model;
	/// <summary>
	/// Number of outline/fill pairs; the last index is treated as the head.
	/// </summary>
	private int 		  m_numSegments = (4);

	// non-creation
	[System.NonSerialized]
	private static Mesh 	 s_mesh;
	
	[System.NonSerialized]
	private static Material s_green;

	[System.NonSerialized]
	private static Material s_yellow;
	
	[System.NonSerialized]
	private static Material s_red;
	
	[System.NonSerialized]
	private static Material s_greenArrow;

	[System.NonSerialized]
	private static Material s_yellowArrow;
	
	[System.NonSerialized]
	private static Material s_redArrow;
	
	[System.NonSerialized]
	private static Material s_greenLine;

	[System.NonSerialized]
	private static Material s_yellowLine;
	
	[System.NonSerialized]
	private static Material s_redLine;
	
	[System.NonSerialized]
	private static Vector3 s_vector;

	[System.NonSerialized]
	private static bool s_init;

		// percent /////
	private double		  m_percent = 0;
	private bool 		  m_visible = false;

	/// <summary>
	/// 1 green, 2 yellow, 3 red; the initial 0 matches no band, so the first refreshTexture always
	/// applies textures.
	/// </summary>
	private int			  m_textureFillType 	   = 0;	// cache for optimization
	/// <summary>
	/// 1 means a line head (button text POST or PICK), 2 means an arrow head.
	/// </summary>
	private int			  m_textureEndType 		   = 0;	// hard line or arrow

	// Don't forget to destory objects

	private UnityScript.Lang.Array m_memoryObjects = new UnityScript.Lang.Array();

	/// <summary>
	/// White tint with alpha 181 of 255, about 71% opacity, used for shared materials and fill
	/// materials.
	/// </summary>
	private Color32		  m_color 		= new Color32(255,255,255,181);

	/// <summary>
	/// Requested state from setVisible; m_previousSetVisible is the state last applied, so
	/// updateVisibility touches the holder only when the two differ.
	/// </summary>
	private bool          m_setVisible 			 = false;
	private bool		  m_previousSetVisible	 = false;
	/*constructor*/	public GestureArrow3D(Root3D p_root, GestureArrow p_gestureArrow) : base(p_root)
	{
		if(s_init == false)
			init ();

		m_model 		= p_gestureArrow;
		m_court			= p_root.court3D;

		// resources

		m_green			= Resources.Load("Textures/Player/InGame_HUD_Gesture_Segment_Green") as Texture2D;
		m_yellow		= Resources.Load("Textures/Player/InGame_HUD_Gesture_Segment_Yellow") as Texture2D;
		m_red			= Resources.Load("Textures/Player/InGame_HUD_Gesture_Segment_Red") as Texture2D;

		m_greenDown		= Resources.Load("Textures/Player/InGame_HUD_Gesture_Segment_GreenLit") as Texture2D;
		m_yellowDown	= Resources.Load("Textures/Player/InGame_HUD_Gesture_Segment_YellowLit") as Texture2D;
		m_redDown		= Resources.Load("Textures/Player/InGame_HUD_Gesture_Segment_RedLit") as Texture2D;

		m_greenArrow	= Resources.Load("Textures/Player/InGame_HUD_Gesture_SegmentArrow_Green") as Texture2D;
		m_yellowArrow	= Resources.Load("Textures/Player/InGame_HUD_Gesture_SegmentArrow_Yellow") as Texture2D;
		m_redArrow		= Resources.Load("Textures/Player/InGame_HUD_Gesture_SegmentArrow_Red") as Texture2D;

		m_greenArrowLit	= Resources.Load("Textures/Player/InGame_HUD_Gesture_SegmentArrow_GreenLit") as Texture2D;
		m_yellowArrowLit= Resources.Load("Textures/Player/InGame_HUD_Gesture_SegmentArrow_YellowLit") as Texture2D;
		m_redArrowLit	= Resources.Load("Textures/Player/InGame_HUD_Gesture_SegmentArrow_RedLit") as Texture2D;
	  
		m_greenLine		= Resources.Load("Textures/Player/InGame_HUD_Gesture_SegmentLine_Green") as Texture2D;
		m_yellowLine	= Resources.Load("Textures/Player/InGame_HUD_Gesture_SegmentLine_Yellow") as Texture2D;
		m_redLine		= Resources.Load("Textures/Player/InGame_HUD_Gesture_SegmentLine_Red") as Texture2D;

		m_greenLineLit	= Resources.Load("Textures/Player/InGame_HUD_Gesture_SegmentLine_GreenLit") as Texture2D;
		m_yellowLineLit	= Resources.Load("Textures/Player/InGame_HUD_Gesture_SegmentLine_YellowLit") as Texture2D;
		m_redLineLit	= Resources.Load("Textures/Player/InGame_HUD_Gesture_SegmentLine_RedLit") as Texture2D;

		if(s_green == null)
			setupMaterials();

		// The holder is the parent of every segment and is moved and rotated as one; it starts
		// inactive until updateVisibility enables it.
		m_arrow = new GameObject();
		m_arrow.name = "ArrowHolder";
		m_arrow.transform.parent = root3D.transform;

		float arrowOffset = 2.5f;
		m_arrow.transform.localScale = new Vector3(arrowOffset, arrowOffset, arrowOffset);
		// This second assignment replaces the first, leaving the z scale at 2.
		m_arrow.transform.localScale = new Vector3(arrowOffset, arrowOffset, 2);

		m_arrow.SetActive(false); // disable

		GameObject arrow = null;
		GameObject fillArrow = null;
		MeshFilter filter = null;

		Vector3 scale = new Vector3(0.25f, 0.25f, 0.25f);

		for( int i=0; i<m_numSegments; i++)
		{
			int offset = (i != (m_numSegments - 1)) ? (int)OFFSET_FOR_SEGMENTS : (int)OFFSET_FOR_HEAD;

			Material material = null;

			arrow = root3D.createFromResource("Prefabs/GestureArrow");
			arrow.transform.parent = m_arrow.transform;
			arrow.transform.localPosition = new Vector3((float)(OFFSET_FROM_PLAYER + i*offset),
			                                            arrow.transform.localPosition.y,
			                                            arrow.transform.localPosition.z);
			arrow.renderer.enabled = true;
			
			filter = (MeshFilter)arrow.GetComponent(typeof(MeshFilter));
			// Reading MeshFilter.mesh hands back a per-object copy; it is destroyed before the
			// shared s_mesh is assigned.
			UnityEngine.Object.Destroy(filter.mesh);

			filter.mesh = s_mesh; // overide
			
			m_segments.push(arrow);

			// renderer.material likewise returns a per-object copy; it is swapped for the shared
			// s_green and then destroyed.
			material = arrow.renderer.material;
			arrow.renderer.material = s_green;
			arrow.transform.localScale = scale;
			UnityEngine.Object.DestroyImmediate( material );

			fillArrow = root3D.createFromResource("Prefabs/GestureFillArrow");
			fillArrow.transform.parent = m_arrow.transform;
			fillArrow.transform.localPosition = new Vector3((float)(OFFSET_FROM_PLAYER + i*offset),
			                                             fillArrow.transform.localPosition.y,
			                                             fillArrow.transform.localPosition.z);
			// The fill shares its outline's x and is shifted in y by the bias; it stays hidden
			// until the percent reaches its slice.
			fillArrow.transform.localPosition = new Vector3(fillArrow.transform.localPosition.x,
			                                             fillArrow.transform.localPosition.y + (float)FILL_HEIGHT_BIAS,
			                                             fillArrow.transform.localPosition.z);

			fillArrow.renderer.enabled = false;
			// The fill keeps its own material copy, so texture scale and texture changes later
			// affect only that segment.
			fillArrow.renderer.material.color = m_color;
			fillArrow.transform.localScale = scale;
			
			filter = (MeshFilter)fillArrow.GetComponent(typeof(MeshFilter));
			UnityEngine.Object.Destroy(filter.mesh);
			
			filter.mesh = s_mesh; // overide
			
			m_fillSegments.push(fillArrow);
		}

		m_transform = m_arrow.transform;
		m_visible = false;
	}

	/// <summary>
	/// Builds the nine shared outline materials; the Lit and Down textures are not used here but go
	/// onto each fill's own material in refreshTexture.
	/// </summary>
	public virtual void setupMaterials()
	{
		s_green			= setupMaterial( m_green      );
		s_yellow		= setupMaterial( m_yellow     );
		s_red			= setupMaterial( m_red  	  );

		s_greenArrow	= setupMaterial( m_greenArrow );
		s_yellowArrow	= setupMaterial( m_yellowArrow);
		s_redArrow		= setupMaterial( m_redArrow   );

		s_greenLine		= setupMaterial( m_greenLine  );
		s_yellowLine	= setupMaterial( m_yellowLine );
		s_redLine		= setupMaterial( m_redLine    );
	}

	/// <summary>
	/// Creates a new material on the "Transparent/Diffuse" shader with the given texture and the
	/// m_color tint.
	/// </summary>
	public virtual Material setupMaterial(Texture p_texture)
	{
		Material	material 		= null;
		Shader		shaderCustom 	= null;

		shaderCustom = Shader.Find("Transparent/Diffuse");

		material 			 = new Material( shaderCustom );
		material.mainTexture = p_texture;

		material.color = m_color;

		return material;
	}

	/// <summary>
	/// Builds one upward-facing quad in the XZ plane with UVs covering the texture once, so a
	/// texture x scale below 1 crops the image instead of repeating it.
	/// </summary>
	public static void init()
	{
		int width   = MESH_WIDTH;
		int height  = MESH_HEIGHT;

		Vector3[] vertices = new Vector3[]
		{
			new Vector3(0, 0, -height*0.5f),
			new Vector3(width, 0, -height*0.5f),
			new Vector3(width, 0, height*0.5f),
			new Vector3(0, 0, height*0.5f)
		};
		
		int[] triangles = new int[] 
		{
			0, 2, 1, //face front
			0, 3, 2,
		};
		
		Vector2[] uv = new Vector2[] 
		{
			new Vector2(0, 0),
			new Vector2(1, 0),
			new Vector2(1, 1),
			new Vector2(0, 1)
		};

		Mesh mesh 	 = new Mesh();
		
		mesh.vertices  = vertices;
		mesh.uv 	   = uv;
		mesh.triangles = triangles;

		s_vector = Vector3.up;

		s_mesh = mesh;

		s_mesh.RecalculateNormals();
	}
	
	/// <summary>
	/// The holder is detached and destroyed, and each segment is also passed to
	/// root3D.deleteObject; the loop uses m_segments.length to index both parallel arrays.
	/// </summary>
	public override void unload()
	{
		m_transform.parent = null;
		m_transform = null;
		
		UnityEngine.Object.Destroy (m_arrow);
		m_arrow = null;
		
		m_model = null;

		for( int i=0; i<m_segments.length; i++)
		{
			root3D.deleteObject( m_segments[i] as GameObject );
			root3D.deleteObject( m_fillSegments[i] as GameObject );
		}

		for( int i=0; i<m_memoryObjects.length; i++)
		{
			UnityEngine.Object.Destroy( m_memoryObjects[i] as GameObject );
		}
		
		m_segments.Clear();
		m_fillSegments.Clear();
		m_memoryObjects.Clear();

		m_segments = null;
		m_fillSegments = null;
		m_memoryObjects = null;

		m_green			= null;
		m_yellow		= null;
		m_red			= null;

		m_greenDown		= null;
		m_yellowDown	= null;
		m_redDown		= null;

		m_greenArrow	= null;
		m_yellowArrow	= null;
		m_redArrow		= null;
		
		m_greenArrowLit	= null;
		m_yellowArrowLit= null;
		m_redArrowLit	= null;
	}

	/// <summary>
	/// The court's 2D x,y become world x,z, and the model's offsetIndex is used as the height.
	/// </summary>
	private void getSourcePosition()
	{
		// convert to 3D
		m_court.convertTo3DPosition(m_model.getSourcePosition(), m_cache);

		m_position.x = (m_cache.x);
		m_position.y = (m_model.offsetIndex);
		m_position.z = (m_cache.y);
	}

	/// <summary>
	/// Position and heading are applied on every call; the fill is rebuilt only when the percent is
	/// positive, the model is visible and the percent changed, and it is hidden once when the
	/// percent drops to zero or below.
	/// </summary>
	public virtual void updatePosition()
	{
		int			textureUseCount   = 0;

		Court3D		court 		= root3D.court3D;

		float 		deltaAngle = m_model.getAngleToTarget();

		getSourcePosition(); // Calculates the cached position

		m_transform.localPosition = m_position;
		
		// angle
		s_vector.y = deltaAngle;
		// With x and z at 0, this sets the world heading to deltaAngle degrees around the up axis.
		m_transform.eulerAngles = s_vector;

		if( (m_model.percent > 0) && (m_model.visible == true) && m_model.percent != m_percent )
		{
			textureUseCount = (int)m_fillSegments.length;

			for( int j=0; j<textureUseCount; j++)
			{
				double percent  = m_model.percent;
				// With 4 fills the slices are [0,0.25], (0.25,0.5], (0.5,0.75] and (0.75,1]; at
				// percent 0.55 slots 0 and 1 show full, slot 2 is partial and slot 3 is hidden.
				double startPercent = j * 1.0f / (m_fillSegments.length * 1.0f);
				double endPercent 	= (j + 1) * 1.0f / (m_fillSegments.length * 1.0f);

				GameObject obj   = m_fillSegments[j] as GameObject;
				GameObject solid = m_segments[j] as GameObject;

				Renderer render = obj.renderer;
				Material material 	= render.material;
				Mesh mesh 			= ((MeshFilter)obj.GetComponent(typeof(MeshFilter))).mesh;

				bool display = false;

				Vector3 scale = new Vector3();
				float offset  = 0;
				
				Vector2[] uv = mesh.uv;

				// A fill is drawn only where its outline segment is rendered.
				if(percent > startPercent && percent <= endPercent && solid.renderer.enabled)
				{
					// The 0.1 lift shows a tenth of a slot as soon as it starts; at 0.55 in slot 2
					// this gives 0.1 + 0.05/0.25 = 0.3, and Min caps the value at 1 near the
					// slot's end.
					offset = 0.1f + (float)(percent - startPercent) * 1.0f / (float)((endPercent - startPercent) * 1.0f);
					offset = Mathf.Min(offset, 1f);

					// force solid
					if(j != (textureUseCount - 1))
						offset = (float)mapUsedPercentToTextureToSolidTexture( (double)offset);

					display = true;

					// The mesh grows from its origin along +x, so shrinking the x scale shortens
					// the segment from its far end.
					scale = new Vector3(offset * 0.25f, 1, 0.25f);
				}
				else if(m_model.percent > startPercent && solid.renderer.enabled)
				{
					display = true;

					scale = Vector3.one * 0.25f; // full size

					offset = 1f;
				}
				else
				{
					display = false;
				}

				// state change?
				if(render.enabled != display)
					render.enabled = display;

				if(display && solid.renderer.enabled == true)
				{
					obj.transform.localScale = scale;

					// The actual texture reduction
					if(material.GetTextureScale("_MainTex") != new Vector2(offset, 1))
						material.SetTextureScale("_MainTex", new Vector2(offset, 1));
				}
			}

			m_percent = m_model.percent;
			m_visible = true;
		}
		else if(m_model.percent <= 0 && m_model != null)
		{
			// The fill renderers are turned off only once, on the first call after the fill was
			// shown.
			if(m_visible == true)
			{
				// only turn off relevant ones
				for( int i=0; i<m_fillSegments.length; i++)
				{
					Renderer render = (m_fillSegments[i] as GameObject).renderer;

					if(render.enabled == true) // only change to false
						render.enabled 				 = false;
				}
			}
			
			m_visible = false;
		}
	}

	// map [0,1] used part to [0.25,0.75]
	private double mapUsedPercentToTextureToSolidTexture(double p_usePercent)
	{
		double shortestLegnthRatio = 0.25f; // miniumum starting for percent 
		double longstLegnthRatio = 0.75f; // maximum for percent 
		double deltaRatio;
		double lengthToPercent;

		deltaRatio = longstLegnthRatio - shortestLegnthRatio;
		lengthToPercent = p_usePercent * deltaRatio + shortestLegnthRatio;

		return lengthToPercent;
	}

	/// <summary>
	/// A missing model or button forces the hidden state. A band change refreshes textures, and a
	/// visibility transition toggles the holder. Hiding also turns off the fill renderers, and
	/// showing refreshes textures again.
	/// </summary>
	public virtual void updateVisibility()
	{
		if(RuntimeServices.EqualityOperator(null, m_model) || RuntimeServices.EqualityOperator(null, m_model.getButton()))
		{
			m_setVisible = false;
		}
		
		if(needsRefreshForFill())
			refreshTexture();
	
		// now this should be lighter
		if(m_previousSetVisible != m_setVisible)
		{
			m_arrow.SetActive( m_setVisible );
			
			for( int i=0; i<m_segments.length; i++)
			{
				GameObject	obj 	= null;
				
				if(m_setVisible == false)
				{
					obj = m_fillSegments[i] as GameObject;
					
					// only disable as needed
					if(obj.renderer.enabled == true)
						obj.renderer.enabled = m_setVisible;
				}
			}

			if(m_setVisible == true)
				refreshTexture();

			m_previousSetVisible = m_setVisible;
		}
	}
	
	/// <summary>
	/// Compares only the colour band, not the head type, against the cached m_textureFillType.
	/// Rounding decides the band: a success rate of 0.705 rounds to 71 (green), 0.70 to 70 (yellow)
	/// and 0.30 to 30 (red).
	/// </summary>
	public virtual bool needsRefreshForFill()
	{
		if(m_setVisible && !RuntimeServices.EqualityOperator(m_model, null) && !RuntimeServices.EqualityOperator(m_model.getButton(), null))
		{
			int		   percent 			   = Mathf.RoundToInt( (float)(m_model.getButton().successRate * 100) );
			
			if(percent > 70)
				return(!(m_textureFillType == 1));
			else if(percent > 30)
				return(!(m_textureFillType == 2));
			else
				return(!(m_textureFillType == 3));
		}

		return false;
	}

	/// <summary>
	/// Only records the request, which updateVisibility applies. In the FirstMatch tutorial with
	/// drawLine on, an ArrowAnimation is added to the holder when shown, and the GetComponent check
	/// keeps it from being added twice.
	/// </summary>
	public virtual void setVisible(bool p_visible)
	{
		// tutorial case
		if(TutorialController.isStatus( Tutorial.FirstMatch ) && TutorialController.drawLine)
		{
			if(p_visible && m_arrow.GetComponent(typeof(ArrowAnimation)) == null)
				TutorialController.addArrowAnimation(m_arrow);
		}

		m_setVisible = p_visible;
	}

	public virtual GestureArrow model
	{
		get
		{
			return m_model;
		}
	
	}

	/// <summary>
	/// Textures are rebuilt only when the band or head type differs from the cached pair. Each
	/// outline gets a shared material, and each fill's own material copy gets the matching texture,
	/// the tint and the "Custom/ArrowShader" shader.
	/// </summary>
	private void refreshTexture()
	{
		Button  button  = m_model.getButton();
		int 	percent = Mathf.RoundToInt( (float)(button.successRate * 100) );

		int     textureFillType = 0;
		int		textureEndType  = 0;
		// determine green/yellow/red
		// access to successRate
		if( percent > 70 )
			textureFillType = 1;
		else if( percent > 30 )
			textureFillType = 2;
		else
			textureFillType = 3;

		// end is person or not
		if( button.text == Button.POST || button.text == Button.PICK )
			textureEndType = 1;
		else
			textureEndType = 2;

		if(m_textureFillType != textureFillType || m_textureEndType != textureEndType )
		{
			// cache both to know when to refresh
			m_textureFillType = textureFillType;
			m_textureEndType  = textureEndType;

			Shader shader 	   = Shader.Find( "Custom/ArrowShader" );

			Material materialFill    = null;
			Texture2D textureFill    = null;

			Material materialLine    = null;
			Texture2D textureLine    = null;

			if( percent > 70 )
			{
				materialFill = s_green;
				textureFill	 = m_greenDown;

				if(m_textureEndType == 1)
				{
					materialLine 	= s_greenLine;
					textureLine 	= m_greenLineLit;
				}
				else
				{
					materialLine 	= s_greenArrow;
					textureLine 	= m_greenArrowLit;
				}
				
			} 
			else if( percent > 30 )
			{
				materialFill = s_yellow;
				textureFill	 = m_yellowDown;

				if(m_textureEndType == 1)
				{
					materialLine 	= s_yellowLine;
					textureLine 	= m_yellowLineLit;
				}
				else
				{
					materialLine 	= s_yellowArrow;
					textureLine 	= m_yellowArrowLit;
				}
			}
			else
			{
				materialFill = s_red;
				textureFill	 = m_redDown;

				if(m_textureEndType == 1)
				{
					materialLine 	= s_redLine;
					textureLine 	= m_redLineLit;
				}
				else
				{
					materialLine 	= s_redArrow;
					textureLine 	= m_redArrowLit;
				}
			}

			GameObject 		   arrow 				 = null;
			GameObject 		   fill 				 = null;

			Material 		   material 			 = null;
			
			for( int i=0; i<m_segments.length; i++)
			{
				arrow = m_segments[i] as GameObject;
				fill	 = m_fillSegments[i] as GameObject;

				// The last slot is the head and takes the line or arrow materials; all other slots
				// take the band's body materials.
				if(i == m_segments.length - 1)
				{
					// head (tip)
					(arrow.GetComponent(typeof(MeshRenderer)) as MeshRenderer).material = materialLine;

					// we just want texture change
					material = (fill.GetComponent(typeof(MeshRenderer)) as MeshRenderer).material;
					material.mainTexture = textureLine;
					material.color = m_color;

					// could be more performant to group using shaders (per color)
					material.shader = shader;
				}
				else
				{
					(arrow.GetComponent(typeof(MeshRenderer)) as MeshRenderer).material	= materialFill;

					// we just want texture change
					material = (fill.GetComponent(typeof(MeshRenderer)) as MeshRenderer).material;
					// Only the texture, tint and shader are replaced, so the texture scale set by
					// updatePosition carries over.
					material.mainTexture = textureFill;
					material.color = m_color;

					// could be more performant to group using shaders (per color)
					material.shader = shader;
				}
			}
		}
	}
}
