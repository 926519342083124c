/*
 * Shows floating feedback for one player action: a star particle burst for experience, or a
 * textured word chosen from the action's button. The first update instantiates the effect prefab.
 * Each later update keeps the effect over the player and, while a root object exists, places the
 * root above its parent and applies the model's current phase (in, idle, wait, out) to scale,
 * height and tint alpha. setIndex spreads stacked experience feedbacks to alternating sides. Once
 * the model reports it is finished, destroy releases the created objects and unregisters the view
 * from its Player3D.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class ActionFeedbackView {
	private GameObject      m_parent;
    private GameObject      m_root;
	private ActionFeedbackModel m_model;
	private Player3D m_player3D;
    private MeshRenderer    m_renderer;
    private bool m_destroyed = false;
	private int m_destroyCount = 0;
    private GameObject m_tmpTextParent;
    private GameObject m_tmpCameraParent;
    private RenderTexture m_renderTexture;
	private int m_time;
	private bool m_loaded;
	private Array m_memoryObjects;
	
    /// <summary>
    /// m_yOffset, m_scale and m_alpha persist across phases, so idle and wait reuse the values the
    /// in or out phase last wrote.
    /// </summary>
    private float           m_yOffset;
    private float           m_xOffset;
    /// <summary>
    /// Overwritten from TestValues.s_animHeight at the start of every update.
    /// </summary>
    private float           m_maxYOffset = 35;
    private float           m_alpha      = 1f;
    private float           m_scale      = 1f;
    private float           m_baseScale  = 1f;

    /// <summary>
    /// Random per-view offsets that updatePosition adds to the parent position; they stay zero
    /// unless setIndex randomises them.
    /// </summary>
    private float           m_stackX;
    private float           m_stackY;
    private float           m_stackZ;

    private float 			m_velocity = Random.Range(0.75f, 1.25f);
	private float 			m_width;
	private float 			m_height;
    private float m_forceX;
    private float m_forceY;
    private float m_velX;
    private float m_velY;
    private float m_distX;
    private float m_distY;
    private bool m_switched = false;
	private int m_id;
	private GameObject m_experienceStars;
    private Color m_color;
    //------------
    // CONSTRUCTOR
    //------------
    public ActionFeedbackView( GameObject p_parent, Player3D p_player, ActionFeedbackModel p_model, int p_index) {
    	m_parent		= p_parent;
		m_player3D 		= p_player;
    	m_model 		= p_model;
		m_loaded 		= false;
		m_experienceStars = null;
		m_id = p_index;
        _init();
    }
    /// <summary>
    /// Called synchronously from update; the effect is created only on the first call, because
    /// initParticleSystem and createText skip creation once m_experienceStars is set.
    /// </summary>
    private IEnumerator getFile(){
    	if(m_loaded){
    		return null;
    	}else{
			if(m_model.isExp){
    			initParticleSystem();
    		}else{
				createText( m_model.text );
    		}
			
		    return UnityRuntimeServices.EmptyEnumerator;
    	}
    }
    //-------------------------
    // PRIVATE INITIALIZATION
    //-------------------------
    private void _init() {
		m_memoryObjects = new Array();

		// With s_feedbackSize 1 the feedback spans 27.8 by 25.6; these sizes scale the random
		// offsets in setIndex.
		float feedbackWidth = 27.8f * TestValues.s_feedbackSize;
		float feedbackHeight = 25.6f * TestValues.s_feedbackSize;
		
		m_width = feedbackWidth;
		m_height = feedbackHeight;
		m_color = new Color (0.5f, 0.5f, 0.5f,1);
    }
    private void initParticleSystem(){
    	if(m_experienceStars == null){
			GameObject experienceStar = Resources.Load("Prefabs/ExperienceStars") as GameObject;
			GameObject starEffect = (GameObject)GameObject.Instantiate(experienceStar);
			
			m_experienceStars = starEffect;
			m_experienceStars.transform.localPosition.Set(0,0,0);

			updateParticles();

			ParticleSystem system = m_experienceStars.particleSystem;
			
			system.Clear();
			system.Play();
    	}
		
    }
    private void createText( string p_string ) {
    	if(m_experienceStars == null){
			GameObject experienceStar = Resources.Load("Prefabs/ActionFeedback") as GameObject;
			GameObject starEffect = (GameObject)GameObject.Instantiate(experienceStar);
			
			m_experienceStars = starEffect;
			m_experienceStars.transform.localPosition.Set(0,0,0);

			updateParticles();

			ParticleSystem system = m_experienceStars.particleSystem;
			
			system.Clear();
			system.Play();

			// The word quad is found by name and renamed with the view id, so a later view's Find
			// returns a different object that has not been renamed yet.
			GameObject gobj = GameObject.Find("ActionWords") as GameObject;

			gobj.name = gobj.name + m_id;

			Renderer render = gobj.renderer;

			// An action with no matching branch leaves the key empty, so the texture path is only
			// the folder prefix.
			string text = "";

			if(p_string == Button.DRIBBLE360){
				text = "InGame_HUD_Gesture_Text_360Dribble";
			}else if(p_string == Button.DRIVE){

				if( m_player3D.getPlayer().isAhead ){
					text = "InGame_HUD_Gesture_Text_Three-step_LayUp";
				}else{
					text = "InGame_HUD_Gesture_Text_Drive";
				}
			}else if(p_string == Button.FAST_BREAK){
				text = "InGame_HUD_Gesture_Text_FastBreak";
			}else if(p_string == Button.POST){
				text = "InGame_HUD_Gesture_Text_Post";
			}else if(p_string == Button.DOUBLE_UP){
				text = "InGame_HUD_Gesture_Text_Double";
			}else if(p_string == Button.PICK){
				text = "InGame_HUD_Gesture_Text_Pick";
			}else if(p_string == Button.FAKE_SHOT){
				text = "InGame_HUD_Gesture_Text_Fake";
			}else if(p_string == Button.DUNK360){
				text = "InGame_HUD_Gesture_Text_360Dunk";
			}else if(p_string == Button.GIVE_AND_GO){
				text = "InGame_HUD_Gesture_Text_GiveNGo";
			}else if(p_string == Button.CHEAT){
				text = "InGame_HUD_Gesture_Text_Cheat";
			}else if(p_string == Button.KICKOUT){
				text = "InGame_HUD_Gesture_Text_KickOut";
			}else if(p_string == Button.ALLEYOOP){
				text = "InGame_HUD_Gesture_Text_AlleyOop";
			}else if(p_string == Button.TOMAHAWK){
				text = "InGame_HUD_Gesture_Text_Tomahawk";
			}else if(p_string == Button.BEHIND_THE_BACK){
				text = "InGame_HUD_Gesture_Text_BackPass";
			}

			
			
			// Reading Renderer.material gives this renderer its own material instance, so the new
			// texture does not reach other quads that share the material.
			Material mat = render.material;

			mat.mainTexture = Resources.Load("Textures/ActionFeedbackText/" +text) as Texture2D;
			
			
			render.material = mat;
		}
		
    }
    //------------
    // ANIMATION
    //------------

    public virtual void update() {
		// A finished model returns right after destroy, because destroy clears m_model and m_root.
		getFile();
    	m_maxYOffset = (float)TestValues.s_animHeight;
        if (m_model.finished) {
            destroy();
            return;
        }
		
		updateParticles();
        // Without a root only the particle effect is moved; the phase updates all read m_root and
        // m_renderer.
        if (null == m_root)
            return;

        updatePosition();
		
		if(!m_model.isExp){
	        var animation = m_model.animationName;
	        if (animation == ActionFeedbackModel.IDLE_ANIMATION)           updateIdle();
	        else if (animation == ActionFeedbackModel.WAIT_ANIMATION)      updateWait();
	        else if (animation == ActionFeedbackModel.IN_TRANSITION)       updateIn();
	        else if (animation == ActionFeedbackModel.OUT_TRANSITION)      updateOut();
		}
    }
    private void updateParticles(){
    	if(m_experienceStars){
			Transform playerTransform = m_player3D.getTransform();
	    	// localPosition returns a copy, so each axis is edited on a copy and written back; the
	    	// effect sits 80 above the player, so a player at y 10 puts it at y 90.
	    	var starX = playerTransform.localPosition.x;
			
			var tmpTrans = m_experienceStars.transform.localPosition;
			
			tmpTrans.x = starX;
			
			m_experienceStars.transform.localPosition = tmpTrans;
			
			var starsY = playerTransform.localPosition.y + 80;
			
			tmpTrans = m_experienceStars.transform.localPosition;
			
			tmpTrans.y = starsY;
			
			m_experienceStars.transform.localPosition = tmpTrans;
			
			var starZ = playerTransform.localPosition.z;
			
			tmpTrans = m_experienceStars.transform.localPosition;
			
			tmpTrans.z = starZ;
			
			m_experienceStars.transform.localPosition = tmpTrans;
    	}
    }
    public virtual void setIndex(int p_index){
		m_model.stackIndex = p_index;
		var randomX = 0.0f;
		var randomY = 0.0f;
		var randomZ = 0.0f;

		if(TestValues.s_numFeedbacks > 1 && m_model.isExp){
			// Odd stack indices go to the positive side and even ones to the negative side, so
			// neighbours land on opposite sides.
			var number = (m_model.stackIndex % 2 != 0) ? 1 : -1;
			
			// With m_width 27.8, randomX lies between 0 and 31.97 in the chosen direction, and
			// m_velX = randomX / m_width × 5 stays within ±5.75.
			randomX = Random.value * m_width * 1.15f * number;
			randomY = Random.value * m_height * 0.95f * number;
			randomZ = Random.value * m_width * 1.50f * number;

			m_velX = ((randomX * 1)/(m_width * 1))*5;
			m_velY = ((randomY * 1)/(m_height * 1))*5;

		    m_forceX = Random.value * 1 * number;
		    m_forceY = Random.Range(0.45f, 1) * 1;
		}
		m_stackX = randomX;
		m_stackY = randomY;
		m_stackZ = randomZ;
    }
    private void updateIn() {
        float percentage = (float)m_model.animationPercentage;
		
		Material mat = m_renderer.materials[0];

		
		// Zero progress is raised to 0.001 before scale and height are interpolated.
		if(percentage == 0)percentage = 0.001f;
		
        // Linear from m_baseScale to TestValues.s_feedbackScale: with base 1, target 2 and
        // progress 0.5, the scale is 1.5 and the lift is half of m_maxYOffset.
        m_scale = m_baseScale + percentage * (TestValues.s_feedbackScale - m_baseScale);
        m_yOffset = m_maxYOffset * percentage;

        centerText();
        Vector3 scale = m_root.transform.localScale;
        scale.x = m_scale;
        scale.y = m_scale;
        m_root.transform.localScale = scale;
        // Adding to the current position does not build up across frames, because updatePosition
        // set the absolute base earlier in the same update.
        Vector3 position = m_root.transform.position;
        position.y += m_yOffset;
        m_root.transform.position = position;

		m_color.a = m_alpha;

		mat.SetColor("_TintColor",m_color);
    }
    private void updateIdle() {
		Material mat = m_renderer.materials[0];

        centerText();
        Vector3 scale = m_root.transform.localScale;
        scale.x = m_scale;
        scale.y = m_scale;
        m_root.transform.localScale = scale;
        Vector3 position = m_root.transform.position;
        position.y += m_yOffset;
        m_root.transform.position = position;

		m_color.a = m_alpha;
		
		mat.SetColor("_TintColor",m_color);
    }
    private void updateOut() {
        float percentage = (float)m_model.animationPercentage;
		
		Material mat = m_renderer.materials[0];

		
        // Shrinks back toward m_baseScale while the lift drops to 20% of m_maxYOffset: with a
        // maximum of 35, progress 1 gives 35 − 35 × 0.8 = 7.
        m_scale = TestValues.s_feedbackScale - (TestValues.s_feedbackScale - m_baseScale) * percentage;
        m_yOffset = m_maxYOffset + (0 - m_maxYOffset) * percentage * 0.8f;
        centerText();
        Vector3 scale = m_root.transform.localScale;
        scale.x = m_scale;
        scale.y = m_scale;
        m_root.transform.localScale = scale;
        Vector3 position = m_root.transform.position;
        position.y += m_yOffset;
        m_root.transform.position = position;

		m_color.a = m_alpha;
		
		mat.SetColor("_TintColor",m_color);
    }
    private void updateWait() {
        float percentage = (float)m_model.animationPercentage;
		
		Material mat = m_renderer.materials[0];

        // Alpha falls linearly to 0 over the wait phase and is never reset, so later phases keep
        // it.
        m_alpha = 1f - percentage;
        centerText();
        Vector3 scale = m_root.transform.localScale;
        scale.x = m_scale;
        scale.y = m_scale;
        m_root.transform.localScale = scale;
        Vector3 position = m_root.transform.position;
        position.y += m_yOffset;
        m_root.transform.position = position;

		m_color.a = m_alpha;
		
		mat.SetColor("_TintColor",m_color);
    }
    /// <summary>
    /// Releases m_memoryObjects, unregisters from the owning Player3D and destroys the effect;
    /// afterwards m_model and m_root are null.
    /// </summary>
    public virtual void destroy() {

        for (int i = 0; i < m_memoryObjects.length; i++) {
			Object.Destroy(m_memoryObjects[i] as Object);
        }
		m_memoryObjects.clear();
		m_memoryObjects = null;
        m_player3D.removeFeedback(this);
        m_parent = null;
        m_root = null;
        m_model = null;
		m_player3D = null;
		Object.Destroy(m_experienceStars);
    }
	private void centerText() {
		// Shifts the root by half its rendered bounds: outside training on x (bounds width plus
		// 10) and y, in training on z (bounds depth minus 10) and y; a text 30 wide moves x by
		// −20.
		Vector3 currentSize = m_renderer.bounds.size;
		if (!m_model.match.isTraining()) {
		    var x = m_root.transform.position.x + (currentSize.x + 10) * -0.5f;
		    Vector3 position = m_root.transform.position;
			position.x = x;
			m_root.transform.position = position;
			
		    // Subtracting a negative half height moves the root up by half its height.
		    var y = m_root.transform.position.y - currentSize.y * -0.5f;
		    position = m_root.transform.position;
		    position.y = y;
		    m_root.transform.position = position;
		} else {
			var z = m_root.transform.position.z + (currentSize.z - 10) * -0.5f;
		    Vector3 position = m_root.transform.position;
			position.z = z;
			m_root.transform.position = position;
			
		    var y = m_root.transform.position.y - currentSize.y * -0.5f;
		    position = m_root.transform.position;
		    position.y = y;
		    m_root.transform.position = position;
		}
	}
    //-------------------
    // PRIVATE BEHAVIORS
    //-------------------
    private void updatePosition() {
        var x = m_parent.transform.position.x + m_stackX;
        Vector3 position = m_root.transform.position;
        position.x = x;
        m_root.transform.position = position;

        // With parent y 0, stackOffsetPercentage 0.5 and m_stackY 0, y is 0 + 75 + 5 = 80.
        var y = (m_parent.transform.position.y + 75 + m_model.stackOffsetPercentage * 10) + m_stackY;
        position = m_root.transform.position;
        position.y = (float)y;
        m_root.transform.position = position;
        
        var z = (m_parent.transform.position.z + m_stackZ);
        position = m_root.transform.position;
        position.z = z;
        m_root.transform.position = position;
        
        // Copying the camera object's rotation each frame keeps the quad turned the same way as
        // the view.
        m_root.transform.rotation = (GameObject.Find("CameraView") as GameObject).transform.rotation;
    }
}
