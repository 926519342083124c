using System;
using Boo.Lang;
using UnityScript.Lang;
using UnityEngine;

/// <summary>
/// UI window. This window holds screens inside.
/// </summary>
[System.Serializable]
public class UIWindow : UIContainer
{
	// Static attributes
	public static float BASE_TWEEN_TIME = 1;

	// Constructor
	public UIWindow() : base(true)
	{
	}

	// Docks the window to the center.
	public virtual void center ()
	{
		this.dock = "C";
	}

	// Swipes and fades the screen into playing
	public virtual void swipeIn( ICallable p_function )
	{
		// Starts opaque at the fixed offset, then tweens over 0.5 s to X = simulatedScreenWidth +
		// width with alpha 0.2.
		this.x = ( UIElement.s_fixedX / UIElement.s_screenXFactor );
		this.y = 0;
		this.alpha = 1;
		this.tweenTo( 0.5f, 0, new Hash[]
			{
				new Hash()
				{
				{ "target", TargetVar.X },
					{ "value", ( UIElement.simulatedScreenWidth + this.width ) }
				},
				new Hash()
				{
					{ "target", TargetVar.alpha },
					{ "value", 0.2f }
				}
			}, p_function, TweenTypes.easeInOut );
	}

	// Swipes and fades the screen out of playing
	public virtual void swipeOut( ICallable p_function )
	{
		this.tweenTo( 0.5f, 0, new Hash[]
			{
				new Hash()
				{
					{ "target", TargetVar.X },
					{ "value", -this.width * UIElement.XFactor }
				},
				new Hash()
				{
					{ "target", TargetVar.alpha },
					{ "value", 0.2f }
				}
			}, p_function );
	}

	// Fade in without press
	public virtual void fadeIn( ICallable p_function )
	{
		// Alpha is reset to 0 so fade-in always starts transparent; fadeOut starts from the
		// current alpha.
		this.alpha = 0;
		this.tweenTo( 0.25f, 0, new Hash[]
			{
				new Hash()
				{
					{ "target", TargetVar.alpha },
					{ "value", 1.0f }
				}
			}, p_function );
	}

	// Fade out without press
	public virtual void fadeOut( ICallable p_function )
	{
		this.tweenTo( 0.25f, 0, new Hash[]
			{
				new Hash()
				{
					{ "target", TargetVar.alpha },
					{ "value", 0.0f }
				}
			}, p_function );
	}

	// Swipes and fades the screen out of playing on the vertical
	public virtual void swipeOutVertical( ICallable p_function )
	{
		// Vertical swipes use the shared BASE_TWEEN_TIME, so changing it affects both; horizontal
		// ones stay at 0.5 s.
		this.tweenTo( BASE_TWEEN_TIME, 0, new Hash[]
			{
				new Hash()
				{
					{ "target", TargetVar.Y },
					{ "value", ( UIElement.simulatedScreenHeight + this.height ) }
				},
				new Hash()
				{
					{ "target", TargetVar.alpha },
					{ "value", 0.2f }
				}
			}, p_function );
	}

	// Swipes and fades the screen into playing on the vertical
	public virtual void swipeInVertical( ICallable p_function )
	{
		this.tweenTo( BASE_TWEEN_TIME, 0, new Hash[]
			{
				new Hash()
				{
					{ "target", TargetVar.Y },
					{ "value", -this.height * UIElement.YFactor }
				},
				new Hash()
				{
					{ "target", TargetVar.alpha },
					{ "value", 0.2f }
				}
			}, p_function, TweenTypes.easeInOut );
	}

	// Swipes and fades the screen out of playing
	public virtual void swipeOut()
	{
		// The overloads without arguments pass null, meaning no completion callback.
		this.swipeOut( null );
	}

	// Swipes and fades the screen into playing
	public virtual void swipeIn()
	{
		this.swipeIn( null );
	}

	// Fade out without press
	public virtual void fadeOut()
	{
		this.fadeOut( null );
	}

	// Fade in without press
	public virtual void fadeIn()
	{
		this.fadeIn( null );
	}

	// Swipes and fades the screen out of playing on the vertical
	public virtual void swipeOutVertical()
	{
		this.swipeOutVertical( null );
	}

	// Swipes and fades the screen into playing on the vertical
	public virtual void swipeInVertical()
	{
		this.swipeInVertical( null );
	}
}
