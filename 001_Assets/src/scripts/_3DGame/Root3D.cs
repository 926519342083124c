/*
 * Central registry for a 3D match. load3D builds the court, ball, profile, a Player3D for each
 * court player of both teams, and drill circles in single training, then calls Chunk3D.go. Objects
 * such as Profile3D register back through the setters and add methods. update drives the ball,
 * players and circles each tick while active, and unload3D drops every reference before calling
 * Chunk3D.go again.
 */
using System;

using UnityEngine;

/**
  * The root of the 3D match. Manages access to most non-player objects such as
  * the court, ball, and profile, as well as players and their Player3D wrappers.
  */
[Serializable]
public class Root3D
{
    //reloading stuff
    private bool m_isReloaded;
    private Match m_match;
    
    //root
    private GameObject     m_root;
    private Camera         m_camera;

    private Profile3D      m_profile;
    private Court3D        m_court;
    private Ball3D         m_ball;
    
    private Player3D[]     m_players;
    private int            m_playerCount;
    
    private Circle3D[]     m_circles;
    private int            m_circleCount;
    
    private bool           m_active;

    public Root3D(Match p_match) {
        // The capacity is fixed at 10 players and 5 circles; any add beyond that throws an
        // IndexOutOfRangeException.
        m_players = new Player3D[10];
        m_circles = new Circle3D[5];
        
        m_match = p_match;
        
        // Objects tagged Root and MainCamera must already exist when the instance is constructed.
        m_root = GameObject.FindGameObjectWithTag("Root");
        m_camera = (GameObject.FindGameObjectWithTag("MainCamera") as GameObject).camera;
    }

    //1.  load
    public virtual void load3D(Team p_team) {

        m_isReloaded = false;    
        m_root.SetActive(true);
        m_active = true;

        new Court3D(this);
        new Ball3D(this, m_match.ball);
        new Profile3D(this, p_team);

        foreach (Player _p in m_match.homeTeam.courtPlayers) {
            new Player3D(this, _p);
        }

        foreach (Player _p in m_match.awayTeam.courtPlayers) {
            new Player3D(this, _p);
        }

        // Drill circles exist only in single training matches.
        if (m_match.isSingleTraining()) {
            DrillCircle[] circles = m_match.drillTracker.circles;
            foreach (DrillCircle dc in circles) {
                new Circle3D(this, dc);
            }
        }
        Chunk3D.go();
    }
    
    //2.  unload
    public virtual void unload3D() {
        m_root.SetActive(false);
        m_active = false;
        
        // Only the used slots are cleared; the arrays are reused on the next load3D.
        for (int i = 0; i < m_playerCount; ++i) {
            m_players[i] = null;
        }
        m_playerCount = 0;

        for (int i = 0; i < m_circleCount; ++i) {
            m_circles[i] = null;
        }
        m_circleCount = 0;
        
        m_court    = null;
        m_ball     = null;
        m_profile  = null;

        //Do delete at very end due to references in Chunk3D to resources
        Chunk3D.go();
    }
    
    public virtual void refreshPlayer3D() {
        for (int i = 0; i < m_playerCount; ++i) {
            (m_players[i] as Player3D).refreshPlayerBody3D();            
        }
    }
        
    /// <summary>
    /// Each tick the ball updates first, then players in the order they were added, then circles,
    /// and nothing updates while the root is inactive.
    /// </summary>
    public virtual void update(float p_alpha) {
        if (m_active) {
            if (m_ball != null) {
                m_ball.update();
            }
            
            for (int i = 0; i < m_playerCount; ++i) {
                (m_players[i] as Player3D).update();
            }

            for (int i = 0; i < m_circleCount; ++i) {
                m_circles[i].update();
            }

        }
    }

    public virtual UnityEngine.Object loadResource(String p_path) {
        return Resources.Load(p_path);
    }
    
    public virtual void unloadResource(UnityEngine.Object p_resource) {
        Resources.UnloadAsset(p_resource);
    }
    
    public virtual GameObject createFromResource(String p_path) {
        return (UnityEngine.Object.Instantiate(loadResource(p_path)) as GameObject);
    }
    
    public virtual void deleteObject(UnityEngine.Object p_object) {
        UnityEngine.Object.DestroyObject(p_object);
    }

    public virtual Camera camera {
        get { return (m_camera); }
    }
    
    public virtual Transform transform {
        get { return (m_root.transform); }
    }
    
    public virtual bool isReloaded {
        get { return (m_isReloaded); }
        set { m_isReloaded = value; }
    }
    
    public virtual Profile3D profile3D {
        get { return (m_profile); }
        set { m_profile = value as Profile3D; }
    }
    
    public virtual Court3D court3D {
        get { return (m_court); }
        set { m_court = value; }
    }
    
    public virtual Ball3D ball3D {
        get { return (m_ball); }
        set { m_ball = value; }
    }

    public virtual void addPlayer3D(Player3D p_player3D) {
        // Appends at the current count and then increments it, with no check against the array
        // length.
        m_players[m_playerCount++] = p_player3D;
    }
    
    public virtual void addCircle3D(Circle3D p_circle3D) {
        m_circles[m_circleCount++] = p_circle3D;
    }
    
    public virtual Player3D[] player3Ds {
        get { return (m_players); }
    }
 
    public virtual int playerCount {
        get { return (m_playerCount); }
    }
    
    public virtual Circle3D[] circle3Ds {
        get { return (m_circles); }
    }
    
    public virtual int circleCount {
        get { return (m_circleCount); }
    }
    
    public virtual void spawnActionFeedback(ActionFeedbackModel p_model) {
        Player _player = p_model.player;
        
        // Feedback goes to the first Player3D whose player is the same object; if none matches, it
        // is dropped.
        for (int i = 0; i < m_playerCount; ++i) {
            Player3D _player3D = m_players[i] as Player3D;
            if (_player3D.getPlayer() == _player) {
            	_player3D.addFeedback(p_model);
                break;
            }
        }
    }

    public virtual bool isLoaded() { 
        // The court reference counts as the loaded flag; unload3D nulls it.
        return (m_court != null);
    }
}
