/*
 * Blends animation clips so that the clip named by the player model's current animation fades in
 * while the clip started before it fades out, over FADE_TIME units of the match clock. Each update
 * reads the clock and starts a transition only when the requested clip is not already playing.
 * updateWeights then recomputes each tracked clip's weight through getWeight and drops entries
 * whose fade has ended. Three parallel lists (names, start times, directions) share one index per
 * tracked clip, so they must be added to and removed from together.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AnimationController {
    //***
    // STATIC 
    //***
    [System.NonSerialized]
    public static double    FADE_TIME = 5;
    [System.NonSerialized]
    public static int       FADE_IN = 1;
    [System.NonSerialized]
    public static int       FADE_OUT = 2;
    
    // LISTS
    private List<string> m_activeAnimations;
    private List<string> m_dontFadeList;
    /// <summary>
    /// Entry i of these two lists belongs to the clip at index i of m_activeAnimations.
    /// </summary>
    private List<double> m_animationStartTime;
    private List<int>    m_animationDirection;
    /// <summary>
    /// Last clip started by update; it becomes the fade-out target when a different clip is
    /// requested.
    /// </summary>
    private string       m_playingAnimation;
    
    private double       m_time;
    
    private Player       m_player;
    private Animation    m_animation;
    
    //------------
    // CONSTRUCTOR
    //------------
    public AnimationController( Player p_player, Animation p_animation ) {
        this.m_player               = p_player;
        this.m_animation            = p_animation;
        
        m_activeAnimations = new List<string>();
        m_animationStartTime = new List<double>();
        m_animationDirection = new List<int>();
        m_dontFadeList		 = new List<string>();

        this.initializeDontFadeList();
    }
	private void initializeDontFadeList(){
		m_dontFadeList.Add(AnimationNames.TOMAHAWK_POST_HANG);
		m_dontFadeList.Add(AnimationNames.TOMAHAWK_ONE_HAND_FALL);
	}
    /// <summary>
    /// Does nothing until both a player and an Animation are set; the setters below store null for
    /// a value of the wrong type.
    /// </summary>
    public virtual void update() {
        if (m_player == null || m_animation == null)
            return;

        string animation;
        AnimationState state;

        updateTime();

        animation = m_player.animation.name;
		state     = m_animation[animation];

		if(state != null){
			// Only a change of requested clip starts a transition; while the clip keeps playing,
			// only weights and the fixed-time scrub are refreshed.
			if( !m_animation.IsPlaying(animation) ) {
				
				if( !m_dontFadeList.Contains(animation) ){
					// The old clip fades out only if it exists on the component and differs from
					// the new one, so a clip is never faded against itself.
					if( m_playingAnimation != null && m_animation[m_playingAnimation] != null && m_playingAnimation != animation)
				        fadeOut( m_playingAnimation );
					fadeIn( animation );
				}else{
					m_animation.Play( animation );
				}
				
			    	m_playingAnimation = animation;
			}
		}else{
			Debug.Log("Missing animation:" + animation);
			m_animation.Stop();
		}
		// For fixed animations the clip time follows the model's progress: 0.4 complete on a 2 s
		// clip sets the time to 0.8 s.
		if(state != null && m_player.animation.@fixed ){
			m_animation[animation].time = (float)(m_player.animation.percentageComplete * state.length);
		}
        // Runs even when the clip is missing, so transitions already under way still finish.
        updateWeights();
    }
    //***
    private void updateTime() {
        m_time	= m_player.match.alphaInMatch;
    }
    //***
    private void fadeIn( string p_animationName ) {
        int     index;

        // For a clip that is already tracked, only the direction flips; the start time stays, and
        // getWeight applies the fade-in curve to the same elapsed time.
        index = m_activeAnimations.IndexOf( p_animationName );
       
        if (index == -1) {
            m_activeAnimations.Add( p_animationName );
            m_animationStartTime.Add( m_time );
            m_animationDirection.Add( FADE_IN );
            
            AnimationState state  = m_animation[p_animationName];
			
            state.enabled = true;
            // Speed 0 keeps the state from advancing by itself; with @fixed set, update writes its
            // time directly.
            state.speed   = 0;
            state.weight  = 1f;
        } else {
            m_animationDirection[index] = FADE_IN;
        }
    }
    //***
    private void fadeOut( string p_animationName ) {
        int     index;
        double  startTime;
        double  timePassed;
        double  adjustedStartTime;

        index = m_activeAnimations.IndexOf( p_animationName );
       
        if (index == -1) {
            m_activeAnimations.Add( p_animationName );
            m_animationStartTime.Add( m_time );
            m_animationDirection.Add( FADE_OUT );
        } else {
            startTime           = m_animationStartTime[index];
            timePassed          = m_time - startTime;
            // Rewinds the start so the fade-out begins as if FADE_TIME minus the fade-in time had
            // passed: with FADE_TIME 5 and 2 units faded in, the start becomes now − 3 and the
            // first weight is (1 − 3/5)² = 0.16.
            adjustedStartTime   = m_time - (FADE_TIME - timePassed);

            m_animationStartTime[index] = adjustedStartTime;
            m_animationDirection[index] = FADE_OUT;
        }
    }
    //***
    public virtual void updateWeights() {
        int     index;
        string  animation;
        double  weight;
        AnimationState state;

        // After a removal, index-- keeps the loop on the slot the next entry has shifted into.
        for (index = 0; index < m_activeAnimations.Count; index++) {
            animation   = m_activeAnimations[index];
            weight      = getWeight(index);
        
            state = m_animation[animation];
            state.weight = (float)weight;

            if (finishedFading(index, weight)) {
                removeAnimationTransition(index);
                index--;
            }
        }
    }
    //***
    public virtual double getWeight(int p_index) {
        double	startTime;
        double  passedTime;
        double  percent;
        int     direction;

        startTime   = m_animationStartTime[p_index];
        passedTime  = m_time - startTime;
        // With FADE_TIME 5 and 2.5 elapsed: percent 0.5, inverted to 0.5, squared to 0.25;
        // fade-out returns 0.25 and fade-in 0.75.
        percent     = passedTime / FADE_TIME;
        direction   = m_animationDirection[p_index];
        
        // Clamping makes the weight exactly 0 or 1 once FADE_TIME has passed, which
        // finishedFading's exact comparisons rely on.
        percent     = Mathf.Max(0, (float)percent);
        percent     = Mathf.Min(1, (float)percent);
        percent     = 1f - percent;
        percent     *= percent;

        if (direction == FADE_IN)
            percent = 1f - percent;

        return percent;
    }
    //***
    public virtual bool finishedFading(int p_index, double p_weight) {
        int direction;

        direction = m_animationDirection[p_index];
        if ((direction == FADE_IN && p_weight == 1f) || (direction == FADE_OUT && p_weight == 0))
            return true;
        else
            return false;
    }
    //***
    public virtual void removeAnimationTransition(int p_index) {
        // Only a finished fade-out disables its state; a finished fade-in stays enabled at weight
        // 1 and is simply untracked.
        if (FADE_OUT == m_animationDirection[p_index]) {
            m_animation[m_activeAnimations[p_index]].enabled   = false;
            m_animation[m_activeAnimations[p_index]].weight    = 0;
        }

        m_activeAnimations.RemoveAt(p_index);
        m_animationStartTime.RemoveAt(p_index);
        m_animationDirection.RemoveAt(p_index);
    }
	public virtual object animation{
		set{
			m_animation = (value as Animation);
		}
	}
	public virtual object player{
		set{
			m_player = (value as Player);
		}
	}

}
