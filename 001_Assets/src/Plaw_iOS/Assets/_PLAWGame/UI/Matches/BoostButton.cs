/*
 * Drives a label that shows a coin amount with thousands separators and can count to a new amount
 * over time. The value setter jumps straight to an amount and stores it as the start. tickToValue
 * stores the target and the start time. Each update then eases the shown number along a squared
 * curve until the elapsed time passes the tween time, which defaults to 1.8 seconds. At that point
 * the target is shown exactly and becomes the new start.
 */
using Boo.Lang;
using System;

/// <summary>
/// Coin count.
/// </summary>
[Serializable]
public class CoinCount : UIContainer
{
	// Private attributes
	private float m_fullTweenTime;
	private bool m_tick;
	private UILabel m_label;
	private int m_baseValue;
	private int m_distValue;
	private int m_targetValue;
	private float m_time;
	private bool m_initd;
	
	// Constructor
	public CoinCount (UILabel p_label) : base(true)
	{
        if (!m_initd)
        {
            m_fullTweenTime = 1.8f;
            m_initd = true;
        }

		m_label = p_label;
	}

	// Constructor
	public CoinCount () : base(true)
	{
        if (!m_initd)
        {
            m_fullTweenTime = 1.8f;
            m_initd = true;
        }

		m_label = new UILabel(true);
	}

	// Sets the value
	public virtual object value
	{
		set
		{
			m_baseValue = (int) value;
			m_label.text = format( "" + value );
		}
	}
			
	// Formats the value
	public virtual string format( string p_value )
	{
		string res = string.Empty;
		int rank = 0;
		// Walks the digits from the right and puts a comma before every fourth one, so "1234567"
		// becomes "1,234,567".
		for( int no = p_value.Length-1; no >= 0; no--)
		{
			if( rank == 3 )
			{
				rank = 0;
				res = "," + res;
			}
			res = p_value[no] + res;
			rank++;
		}
		return res;
	}

	// Changes to the value with a ticking effect
	public virtual void tickToValue( int p_value )
	{
		m_time = UnityEngine.Time.time;
		m_targetValue = p_value;
		m_distValue = m_targetValue - m_baseValue;
		m_tick = true;
	}

	// Updates
	public override void update ()
	{
		base.update();
		if( false == m_tick )
			return;

		double segTime = UnityEngine.Time.time - m_time;
		float percent = (float) ( segTime / m_fullTweenTime );
		if( percent > 1 )
		{
			m_tick = false;
			m_label.text = format( "" + m_targetValue );
			m_baseValue = m_targetValue;
		}
		else
		{
			// Squaring eases the count in. Halfway through, 0.5 becomes 0.25, so with base 100 and
			// distance 400 the label reads 200.
			percent = percent * percent;
			int cash = (int) ( m_baseValue + m_distValue * percent );
			m_label.text = format( "" + cash );
		}
	}
	
	// Sets the FullTweenTime
	public virtual object fullTweenTime
	{
		set 
		{
			m_fullTweenTime = (float) value;
		}
	}
}
