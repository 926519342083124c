/*
 * Shrinks a label's font until its text fits. Setting text binary-searches font sizes between
 * MIN_FONT_SIZE and the base text size, measures with the shared GUIStyle, and leaves the chosen
 * size on m_style. Without wrap, both the measured width and height must fit realWidth and
 * realHeight. With wrap, only the height at rect.width must fit rect.height. When the JSON "cache"
 * flag is 1, results go into a static table shared by every instance, so repeated texts skip the
 * search.
 */
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class UIResizeLabel : UILabel
{
	private bool m_useCache = false;

	public UIResizeLabel () : base(true) {}

	private static System.Int32 MIN_FONT_SIZE = 8;
	private static System.Int32 CACHE_ITERATIONS_THRESHOLD = 4;

	/// <summary>
	/// Maps key strings to font sizes stored as strings; it is shared by all instances and nothing
	/// here clears it.
	/// </summary>
	private static System.Collections.Hashtable s_sizeLookup = new System.Collections.Hashtable();
	public override string text
	{
		set
		{
			// Setting the same text returns at once and keeps the size already found.
			if (value == m_text) return;

			// Resets to the base size first, so a cache hit or a new search starts from the
			// configured size and not from the previous text's result.
			m_style.fontSize = (int)m_baseTextSize;
			m_text = value;
			System.String key = default(System.String), result;

			if (m_useCache)
			{
				// The key covers only the wrap flag, the base size and the text. Any caching label
				// with those same three values reuses the entry, whatever its own width or height.
				key = string.Empty + m_wrap + "_" + m_baseTextSize + "_" + m_text;
				object id = s_sizeLookup[key];
				if (!(id is string) && id != null)
					id = System.Convert.ToString(id);
				result = (System.String)id;
				if (null != result)
				{
					m_style.fontSize = UnityScript.Lang.UnityBuiltins.parseInt(result);
					return;
				}
			}
			
			System.Int32 iterations = 0;
			
			System.Int32 high = (int)m_baseTextSize + 1;
			System.Int32 low = MIN_FONT_SIZE;
			// high starts one above the base size so that the base size itself can be chosen.
			// Example with base 20: high 21, low 8, next 14. If 14 fits, low becomes 14 and next
			// 17. If 17 overflows, high becomes 17 and next 15. If 15 fits, next is 16. If 16
			// fits, next is floor(16.5) = 16, which equals low, so the loop stops at 16 after four
			// measurements.
			System.Int32 next = (int)System.Math.Floor((double)(high - (high-low)*0.5f));
			
			if (!m_wrap)
			{
				UnityEngine.Vector2 actualSize = default(UnityEngine.Vector2);
				while (true)
				{
					iterations ++;
					m_style.fontSize = next;
					actualSize = m_style.CalcSize(new GUIContent(m_text));
					
					// Overflow on either axis lowers the upper bound; otherwise the tried size
					// becomes the lower bound.
					if (actualSize.x > realWidth || actualSize.y > realHeight)
					{
						high = next;
						next = (int)Mathf.Floor(high - (high-low)*0.5f);
						if (next == high)
						{
							break;
						}
					}
					else
					{
						low = next;
						next = (int)Mathf.Floor(low + (high-low)*0.5f);
						if (next == low)
						{
							break;
						}
					}
					
					if (next == low || next == high)
					{
						break;
					}
				}
			}
			else
			{
				System.Single actualHeight = default(System.Single);
				while (true)
				{
					iterations ++;
					m_style.fontSize = next;
					actualHeight = m_style.CalcHeight(new GUIContent(m_text), rect.width);
					
					if (actualHeight > rect.height)
					{
						high = next;
						next = (int)Mathf.Floor(high - (high-low)*0.5f);
						if (next == high)
						{
							break;
						}
					}
					else
					{
						low = next;
						next = (int)Mathf.Floor(low + (high-low)*0.5f);
						if (next == low)
						{
							break;
						}
					}
					
					if (next == low || next == high)
					{
						break;
					}
				}
			}
			
			m_style.fontSize = next;
			// Only searches with more than CACHE_ITERATIONS_THRESHOLD (four) measurements are
			// stored, so the four-step example above is not cached.
			if (m_useCache && iterations > CACHE_ITERATIONS_THRESHOLD) s_sizeLookup[key] = string.Empty+next;
		}
	}

	public override void fromJSON (System.Collections.Hashtable p_obj, bool p_isChild)
	{
		// cache is read before base.fromJSON, and only the value 1 enables caching.
		if (null != p_obj["cache"]) m_useCache = 1 == UnityScript.Lang.UnityBuiltins.parseInt(p_obj["cache"].ToString());
		base.fromJSON(p_obj, p_isChild);
	}
}
