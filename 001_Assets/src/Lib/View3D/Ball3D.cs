/*
 * Draws the ball as a Chunk3D: load instantiates the ball prefab under the root and registers this
 * object as root3D.ball3D, and unload reverses that. Each update maps the 2D court location to 3D
 * through Court3D, or keeps the ball at a holder's origin while setTransform has attached it. It
 * then sets a spin from the ball's state, plays a bounce sound and mirrors visibility.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Ball3D : Chunk3D {
    public UnityEngine.GameObject   m_ballView;
    public Vector2D                 m_cache;
    public Ball                     m_ball;
    public Court3D                  m_court;
    private Transform               m_parentTransform;
    private bool                    m_attached;
    private double                  m_rotationX;
    private double                  m_rotationY;
    private double                  m_rotationZ;
    private bool					m_soundPlayed;

    public Ball3D( Root3D p_root3D, Ball p_ball ) : base(p_root3D) {
        m_cache    = new Vector2D();

        m_ball  = p_ball;
        m_rotationX = m_rotationY = m_rotationZ = 0;
        m_attached  = false;
    }
    public virtual bool attached {
        get {
            return m_attached;
        }
    }
    //-------------------------
    // EXTERNAL - CHUNK
    //-------------------------
    public override void load() {
		m_ballView = root3D.createFromResource("Prefabs/Ball");
		
        m_ballView.transform.parent     = root3D.transform;
        m_parentTransform    = root3D.transform;
        m_court              = root3D.court3D;

        root3D.ball3D       = this;
    }
    //***
    public override void unload() {
        // The view is detached before deletion; base.unload runs last because deleteObject still
        // needs root3D.
        m_ballView.transform.parent = null;
        root3D.deleteObject(m_ballView);
        m_ballView = null;
        m_cache = null;
        m_court = null;

        base.unload();
    }
    //-------------------------
    // EXTERNAL
    //-------------------------
    public virtual Ball ball {
        get {
            return m_ball;
        }
    }
    //***
    public virtual void update() {
        m_court.convertTo3DPosition( m_ball.location, m_cache );
	
		// Checks the position from the previous update, since the new position is written below.
		playBounceSound(m_ballView.transform.position);
		
		if(!m_attached){
	        // Court x and y become world x and z; height is scaled by 10 on the vertical axis.
	        m_ballView.transform.localPosition = new Vector3(m_cache.x, (float)(m_ball.height * 10), m_cache.y);
		}else{
	        m_ballView.transform.localPosition = Vector3.zero;
		}
		
        if (m_ball.isOwned()) {
            m_rotationX += UnityEngine.Random.value * m_ball.lastAlpha * 10;
            m_rotationY += UnityEngine.Random.value * m_ball.lastAlpha * 10;
            m_rotationZ += UnityEngine.Random.value * m_ball.lastAlpha * 10;
        } else if (m_ball.isFieldGoalAttemptActive()) {
            // The ball's own m_vector is overwritten as scratch space, pointing from the target
            // back to the ball.
            Vector2D vector = m_ball.m_vector;

            vector.copy(m_ball.location);
            vector.decrementBy(m_ball.target);

            m_rotationZ = 0;
            // Yaw is 180 plus the atan2 angle, converted from radians to degrees; a vector (0, 1)
            // gives 180.
            m_rotationY = 180 + Mathf.Atan2(vector.x, vector.y) * 57.29577951308232f;
            m_rotationX -= 20 * m_ball.lastAlpha;
        } else if (m_ball.isLoose()) {
            Vector2D vector = m_ball.m_vector;

            vector.copy(m_ball.velocity);

            m_rotationZ = 0;
            m_rotationY = 180 + Mathf.Atan2(vector.x, vector.y) * 57.29577951308232f;
            m_rotationX -= 20 * m_ball.lastAlpha;
        }

        // C# % keeps the sign, so negative angles stay within (−360, 0]: −370 becomes −10.
        m_rotationX %= 360;
        m_rotationY %= 360;
        m_rotationZ %= 360;

        m_ballView.transform.eulerAngles = new Vector3((float)m_rotationX, (float)m_rotationY, (float)m_rotationZ);

        setVisibility();
    }
    //***
    private void setVisibility() {
        // SetActive is called only when the view's state differs from the ball's.
        if (m_ballView.active != m_ball.visible)
            m_ballView.SetActive(m_ball.visible);
    }
    //***
    public virtual void setTransform( Transform p_transform ) {
		// Null detaches only a ball that is attached; a non-null transform always reparents the
		// ball and zeroes its local position.
		if(p_transform == null){
			if(m_attached){
				m_ballView.transform.parent = root3D.transform;
	        	m_parentTransform = root3D.transform;
				
	   			m_attached = false;
			
		        m_ballView.transform.localPosition = new Vector3(m_cache.x, (float)(m_ball.height * 10), m_cache.y);
			}
		}else{
			m_ballView.transform.parent = p_transform;
        	m_parentTransform = p_transform;
			
			m_attached = true;
			
	        m_ballView.transform.localPosition = Vector3.zero;
		}
    }
    //***
    public virtual Transform getTransform() {
        return m_parentTransform;
    }
    //***
	private void playBounceSound(Vector3 p_pos)
	{
		double floor = 7f;
		double ceiling = 10f;
		
		// Plays once when the ball drops below 7, then re-arms only after it rises above 10;
		// between those heights nothing changes, so small movement near the floor does not
		// retrigger it.
		if(m_soundPlayed == false)
		{
			if(p_pos.y < floor)
			{
				SoundManager.getInstance().play("sound_bounce");
				m_soundPlayed = true;
			}
		}
		else
		{
			if(p_pos.y > ceiling)m_soundPlayed = false;
		}
	}
}
