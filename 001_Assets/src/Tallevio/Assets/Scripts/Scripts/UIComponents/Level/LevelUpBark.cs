/*
 * Shows a floating level-up label that rises and grows, then drops and fades out. On disposal it
 * calls an optional callback with itself.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class LevelUpBark : UIRotateContainer
{
	private ICallable m_callback;

	private UILabel m_label;

	public virtual object text
	{
		set
		{
			m_label.text = (string)((value is string) ? value : RuntimeServices.Coerce(value, typeof(string)));
		}
	}

	public virtual object value
	{
		set
		{
			// Prefixes a plus sign, so a value of 5 shows "+5".
			m_label.text = RuntimeServices.op_Addition("+", value);
		}
	}

	public virtual object callback
	{
		set
		{
			m_callback = (ICallable)((value is ICallable) ? value : RuntimeServices.Coerce(value, typeof(ICallable)));
		}
	}

	public virtual UILabel label => m_label;

	public LevelUpBark()
	{
		parseFile("UIData/LevelUpBark");
		_setup();
	}

	private void _setup()
	{
		m_label = getView("label") as UILabel;
		visible = false;
	}

	/// <summary>
	/// The first tween lifts the label 35 units and scales it to 1.5 over 0.35 s. y and scale are
	/// then set to those end values so the second tween's target is computed from them, and
	/// afterwards restored. From y 100: first to 65, then to 117.5 while fading out over 0.4375 s
	/// after a 0.35 s delay, then dispose.
	/// </summary>
	public virtual void startAnimation()
	{
		int offset = 35;
		float duration = 0.35f;
		float startScale = base.scale;
		float peakScale = 1.5f;
		float p_tweenTime = duration;
		float delay = 0f;
		Hash[] p_from = new Hash[2]
		{
			new Hash
			{
				{
					"target",
					TargetVar.Y
				},
				{
					"value",
					base.y - (float)offset
				}
			},
			new Hash
			{
				{
					"target",
					TargetVar.scale
				},
				{
					"value",
					peakScale
				}
			}
		};
		tweenTo(p_tweenTime, delay, p_from, null, 0);
		base.y -= offset;
		base.scale = peakScale;
		float p_tweenTime2 = duration * 1.25f;
		float delay2 = duration;
		Hash[] p_from2 = new Hash[2]
		{
			new Hash
			{
				{
					"target",
					TargetVar.Y
				},
				{
					"value",
					base.y + (float)offset * 1.5f
				}
			},
			new Hash
			{
				{
					"target",
					TargetVar.alpha
				},
				{
					"value",
					0f
				}
			}
		};
		tweenTo(p_tweenTime2, delay2, p_from2, new ActionCallback(dispose), 0);
		base.y += (float)offset;
		base.scale = startScale;
		visible = true;
	}

	public override void dispose()
	{
		// The callback receives this instance before base disposal, while the label is still set.
		if (!RuntimeServices.EqualityOperator(null, m_callback))
		{
			m_callback.Call(new object[] { this });
		}
		base.dispose();
		m_label = null;
	}
}
