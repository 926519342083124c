/*
 * Keeps one tutorial controller that decides which first-time tutorial may start, builds the scene
 * object for it and forwards run and analytics calls to that scene. init creates the instance once
 * and loads the user's stored progress. runFTE then admits a tutorial only when none is active and
 * its integer value is at least that progress, and reports it to the service. finishFTE ends the
 * active tutorial and moves the local threshold past it. jumpFTE records a skip and then disables
 * all later starting and saving.
 */
using System.Collections;
using UnityEngine;
using System;
  
[Serializable]
public class TutorialController
{
    /// <summary>
    /// Static switches shared across the game; none of them is read or written inside this class.
    /// </summary>
    [NonSerialized] static public bool 		showPass		=false;
	[NonSerialized] static public bool 		pass			=false;
    [NonSerialized] static public bool 		showShoot		=false;
    [NonSerialized] static public bool 		shoot			=false;
    [NonSerialized] static public bool 		showSteal		=false;
    [NonSerialized] static public bool 		steal			=false;
	[NonSerialized] static public bool 		showDrawLine    =false;
    [NonSerialized] static public bool 		drawLine        =false;
	[NonSerialized] static public bool 		rewardDone=false;
	[NonSerialized] static public bool 		autoFlipCard=false;
    [NonSerialized] static public bool 		boostEnable=false;
    [NonSerialized] static public bool 		showSkip=false;
    [NonSerialized] static public int 		skipFlag		=0;
	/// <summary>
	/// The single controller, null until init; most static entry points do nothing while it is
	/// null.
	/// </summary>
	[NonSerialized] static private TutorialController	instance	=null;
    private GameMain m_game = null;
    /// <summary>
    /// Cleared by jumpFTE; once false, _run refuses every tutorial and both save paths return
    /// without contacting the service.
    /// </summary>
    private bool m_enable = true;
    /// <summary>
    /// Tutorial currently in progress, or None when idle; _run starts a new one only while this is
    /// None.
    /// </summary>
    private Tutorial m_status = Tutorial.None;
    /// <summary>
    /// Lowest tutorial value that may still start, kept as an int; -1 means nothing may start. For
    /// example, a value of 4 refuses a tutorial whose value is 3 and admits 4 or higher.
    /// </summary>
    private int m_savedStatus = 0;
	private BaseTutorialScene	m_scene	=null;
    
    private GameObject arrow = null;
    
	public TutorialController(){}
	
	/// <summary>
	/// Only the first call has an effect; later calls keep the original game reference and the
	/// progress loaded then.
	/// </summary>
	static public void init(GameMain p_game)
    {
		if(instance==null)
        {
			instance		= new TutorialController();
			instance.m_game	= p_game;
			instance._load();
		}
	}
	
	static public bool runFTE(Tutorial state)
    {
		// Returns false when init has not run yet.
		return instance!=null&&instance._run(state);
	}
	
	static public void run()
    {
		if(instance!=null&&instance.m_scene!=null) {
            instance.m_scene.run();
        }
	}
	
	static public void finishFTE()
    {
		if(instance!=null)
        {
            // Moves the threshold one past the tutorial just ended, so _run cannot restart it in
            // this session; this must read m_status before it is reset to None.
            instance.m_savedStatus  =   System.Convert.ToInt32(instance.m_status)+1;
			instance.m_status		= Tutorial.None;
			if(instance.m_scene!=null) instance.m_scene	= null;
		}
	}
    
    static public void jumpFTE()
    {
        if(instance!=null) 
        {
            // Jumped is saved before disabling, because _save returns early once m_enable is
            // false.
            instance._save(Tutorial.Jumped);
            instance.m_enable = false;
        }
    }
    
    static public bool isStatus(Tutorial p_status)
    {
        // Without an instance only Finish is reported as current, so an uninitialized controller
        // reads as finished.
        return instance==null?(p_status==Tutorial.Finish?true:false):instance.m_status==p_status;
    }
    
    static public BaseTutorialScene getScene()
    {
        return instance!=null?instance.m_scene:null;
    }
    
    static public void saveFTEProgress(Tutorial p_status)
    {
        if(instance!=null) instance._save(p_status);
    }
    
    static public void updateFTEProgressToNext()
    {
        if (instance != null) instance._updateToNext();
    }
    
    static public void sendAE(string p_step)
    {
        if(instance!=null&&instance.m_scene!=null) instance.m_scene.sendAE(p_step);
    }
    
    static public void addArrowAnimation(GameObject p_arrow)
    {
        // The arrow is taken and animated only when the ball has an owner on a human team;
        // otherwise any previous arrow is still removed and p_arrow is ignored.
        bool t_skip = true;
        if (instance.arrow != null) destoryArrowAnimation();
        
        if (instance.m_game.getMatch().ball.owner != null && instance.m_game.getMatch().ball.owner.team.isHuman == t_skip)
        {
            instance.arrow = p_arrow;
            instance.arrow.AddComponent(typeof(ArrowAnimation));
        }
    }
    
    static public void destoryArrowAnimation()
    {
        // The arrow reference is cleared only when an ArrowAnimation component was found and
        // destroyed.
        if (instance.arrow != null)
        {
            ArrowAnimation script = (ArrowAnimation)instance.arrow.GetComponent(typeof(ArrowAnimation));
            if(script != null)
            {
                UnityEngine.Object.DestroyImmediate(script);
                script = null;
                instance.arrow = null;
            }
        }
    }
	
    private void _load() {
        // Stored progress equal to Finish becomes -1, which blocks every _run; any other value
        // becomes the start threshold.
        m_savedStatus	    =	m_game.user.fteProgress!=System.Convert.ToInt32(Tutorial.Finish) ? m_game.user.fteProgress  :   -1;
    }
	
	private void _save() {
        this._save(m_status);
	}
    
    private void _save(Tutorial p_status) {
        if(!m_enable) return;

        Hashtable t_table = new Hashtable();
        t_table["userId"]       = m_game.user.userId;
        t_table["progress"]     = System.Convert.ToInt32(p_status);
        // No callback is passed, so the service's result is not checked here.
        ServiceLayer.getService().fteUpdate(t_table, null);
    }
    
    private void _updateToNext() {
        if(!m_enable) return;
        
        Hashtable t_table = new Hashtable();
        t_table["userId"]       = m_game.user.userId;
        // Sends the step after the active one without changing m_status or m_savedStatus locally.
        t_table["progress"]     = System.Convert.ToInt32(m_status) + 1;
        ServiceLayer.getService().fteUpdate(t_table, null);
    }
	
	private bool _run(Tutorial p_status) {
        if(!m_enable)                               return  false;
        // Only one tutorial may be active at a time.
        if(m_status!=Tutorial.None)                 return  false;
        if(m_savedStatus==-1 || System.Convert.ToInt32(p_status)<m_savedStatus)            return  false;
        
        // m_status is set before the scene is built, so isStatus already reports this tutorial
        // inside the scene constructor.
        m_status	    =	p_status;
        switch(m_status)
        {
            case Tutorial.CreateTeam:
                m_scene         =   new CreateTeamTutorialScene(m_game);
                break;
            case Tutorial.Scout:
                m_scene         =   new ScoutTutorialScene(m_game);
                break;
            case Tutorial.ViewLineup:
                m_scene         =   new ViewLineupTutorialScene(m_game);
                break;
            case Tutorial.FirstMatch:
                m_scene         =   new FirstMatchTutorialScene(m_game);
                break;
            case Tutorial.TrainPlayer:
                m_scene         =   new TrainPlayerTutorialScene(m_game);
                break;
            case Tutorial.SecondMatch:
                m_scene         =   new SecondMatchTutorialScene(m_game);
                break;
            case Tutorial.EvolvePlayer:
                m_scene         =   new EvolvePlayerTutorialScene(m_game);
                break;
            case Tutorial.EquipPlayer:
                m_scene         =   new EquipPlayerTutorialScene(m_game);
                break;
            case Tutorial.EnterPvpGroup:
                m_scene         =   new EnterPvpGroupTutorialScene(m_game);
                break;
            case Tutorial.BuyCards:
                m_scene         =   new ShoppingTutorialScene(m_game);
                break;
            case Tutorial.BuyBoosts:
                m_scene         =   new BuyBoostsTutorialScene(m_game);
                break;
            case Tutorial.GiftPack:
                m_scene         =   new GiftPackTutorialScene(m_game);
                break;
            case Tutorial.Finish:
                m_scene         =    new FinishTutorialScene(m_game);
                break;
            // Other values, such as None or Jumped, leave m_scene as it was but still mark the
            // tutorial active and save it.
            default:
                break;
        }
        
        this._save();
        
        // Returns true whenever the three gates pass, whether or not a scene was created.
        return true;
    }
}
