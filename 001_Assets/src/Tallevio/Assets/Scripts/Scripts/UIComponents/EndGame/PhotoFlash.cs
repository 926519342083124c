/*
 * Shows a window of twinkle images. About once a second one image from the "flashs" panel is
 * picked at random and faded in and out. A mouse press inside any of four range images spawns a
 * centred flash plus a burst of scattered ones. The random pool is held in three parallel arrays
 * indexed alike (images, finished flags, in-progress flags), and the fade callbacks update the
 * flags. Click flashes are only added to the panel and never join the pool. update drives both
 * paths, and disable finds the window by the name the constructor sets.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class PhotoFlash : UIWindow
{
	/// <summary>
	/// One generator shared by every instance, so all random picks come from the same sequence.
	/// </summary>
	private static readonly System.Random s_random = new System.Random();

	private UIContainer m_flashPanel;

	private string m_texture;

	/// <summary>
	/// m_flashs, m_flashFinish and m_flashProcess must stay the same length. _init and addExtFlash
	/// always add one entry to each together, and m_flashCount mirrors that length for the random
	/// pick.
	/// </summary>
	private Array m_flashs;

	private Array m_flashFinish;

	private Array m_flashProcess;

	private int m_flashCount;

	/// <summary>
	/// Time of the last successful interval check. reachInterval moves it forward only when the
	/// interval has passed.
	/// </summary>
	private DateTime m_now;

	/// <summary>
	/// True while no centred click flash is fading. showFlash clears it and the end of that flash's
	/// fade-out sets it again, so only one centred flash runs at a time.
	/// </summary>
	private bool m_singleFinish;

	private GameMain m_game;

	private UIImage m_rect1;

	private UIImage m_rect2;

	private UIImage m_rect3;

	private UIImage m_rect4;

	private Rect[] m_rects;

	public PhotoFlash(GameMain p_game)
	{
		m_texture = "HUD/V2/home_new_light";
		m_singleFinish = true;
		m_game = p_game;
		// The layout must be parsed before _init, which looks up views by name.
		parseFile("UIData/PhotoFlash");
		// disable looks the window up by this exact name.
		name = "photoFlash";
		_init();
	}

	private void _init()
	{
		m_flashPanel = (getView("flashs") as UIContainer);
		int numChildren = m_flashPanel.numChildren;
		m_flashs = new Array();
		m_flashFinish = new Array();
		m_flashProcess = new Array();
		for (int i = 0; i < numChildren; i++)
		{
			UIImage flash = m_flashPanel.getChildAt(i) as UIImage;
			// Pool images start hidden; doFlashRandom is what reveals them.
			flash.alpha = 0f;
			m_flashs.Add(flash);
			m_flashFinish.Add(false);
			m_flashProcess.Add(false);
		}
		m_flashCount = m_flashs.length;
		m_now = DateTime.Now;
		m_rect1 = (getView("range_0") as UIImage);
		m_rect2 = (getView("range_1") as UIImage);
		m_rect3 = (getView("range_2") as UIImage);
		m_rect4 = (getView("range_3") as UIImage);
		// The four ranges get the same horizontal shift that active applies to the whole window.
		m_rect1.x += UIElement.s_fixedX / UIElement.s_screenXFactor;
		m_rect2.x += UIElement.s_fixedX / UIElement.s_screenXFactor;
		m_rect3.x += UIElement.s_fixedX / UIElement.s_screenXFactor;
		m_rect4.x += UIElement.s_fixedX / UIElement.s_screenXFactor;
	}

	/// <summary>
	/// Fades the target to p_alpha over 0.1 second with no delay. Callers chain fade-in then
	/// fade-out by passing a callback that starts the second fade.
	/// </summary>
	private void alpha(UIContainer p_target, float p_alpha, ICallable callback)
	{
		float p_tweenTime = 0.1f;
		float delay = 0f;
		Hash[] p_from = new Hash[1]
		{
			new Hash
			{
				{
					"target",
					TargetVar.alpha
				},
				{
					"value",
					p_alpha
				}
			}
		};
		p_target.tweenTo(p_tweenTime, delay, p_from, callback, 1);
	}

	/// <summary>
	/// System.Random.Next excludes the upper bound, so getPos(3) yields 0, 1 or 2 and getPos(3, 10)
	/// yields 3 to 9.
	/// </summary>
	private int getPos(int p_range)
	{
		return s_random.Next(0, p_range);
	}

	private int getPos(int p_start, int p_end)
	{
		return s_random.Next(p_start, p_end);
	}

	/// <summary>
	/// Returns true at most once per p_time seconds, counted from the last true result. With p_time
	/// 1, a check 1.2 s after m_now returns true and restarts the count from that moment.
	/// </summary>
	private bool reachInterval(int p_time)
	{
		TimeSpan interval = new TimeSpan(0, 0, p_time);
		DateTime now = DateTime.Now;
		TimeSpan elapsed = now - m_now;
		bool result;
		if (elapsed >= interval)
		{
			m_now = now;
			result = true;
		}
		else
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Picks one pool index at random. A finished image only has its tweens wiped and its flag
	/// reset, so it can flash again on a later pick. An idle image starts a fade in and out. An
	/// image still in progress is left alone.
	/// </summary>
	private void doFlashRandom()
	{
		int index = getPos(m_flashCount);
		bool finished = RuntimeServices.UnboxBoolean(m_flashFinish[index]);
		bool inProcess = RuntimeServices.UnboxBoolean(m_flashProcess[index]);
		object obj = m_flashs[index];
		UIImage flash = (obj is UIImage) ? ((UIImage)obj) : ((UIImage)RuntimeServices.Coerce(obj, typeof(UIImage)));
		if (finished)
		{
			flash.wipeTweens();
			m_flashFinish[index] = false;
		}
		else if (!inProcess)
		{
			alpha(flash, 1f, new ActionCallback(() => alpha(flash, 0f, new ActionCallback(() =>
			{
				m_flashProcess[index] = false;
				m_flashFinish[index] = true;
			}))));
			// The in-progress flag is set right after the fade starts, so later picks skip this
			// image until the fade-out callback marks it finished.
			m_flashProcess[index] = true;
		}
	}

	private void doSingleFlash(UIImage p_flash)
	{
		alpha(p_flash, 1f, new ActionCallback(() => alpha(p_flash, 0f, new ActionCallback(() => m_singleFinish = true))));
	}

	private void doFlash(UIImage p_flash)
	{
		alpha(p_flash, 1f, new ActionCallback(() => alpha(p_flash, 0f, null)));
	}

	public override void update()
	{
		base.update();
		if (reachInterval(1))
		{
			doFlashRandom();
		}
		listenClick();
	}

	private void listenClick()
	{
		Vector2 click = Vector2.zero;
		if (UnityEngine.Event.current.type == EventType.MouseDown)
		{
			click = UnityEngine.Event.current.mousePosition;
			if (m_singleFinish && isInRange(click))
			{
				showFlash(click);
			}
			// This test is kept separate from the one above, so scattered flashes still appear
			// while a centred one is running.
			if (isInRange(click))
			{
				// The loop counts down to 0 inclusive, so a start of 3 to 9 gives 4 to 10
				// scattered flashes per press.
				for (int count = getPos(3, 10); count >= 0; count--)
				{
					showFlash2(changeClick(click));
				}
			}
		}
	}

	private void showFlash(Vector2 p_click)
	{
		UIImage flash = createFlash(p_click.x, p_click.y);
		flash.alpha = 0f;
		m_flashPanel.addElement(flash);
		m_singleFinish = false;
		doSingleFlash(flash);
	}

	private void showFlash2(Vector2 p_click)
	{
		UIImage flash = createFlash(p_click.x, p_click.y);
		flash.alpha = 0f;
		m_flashPanel.addElement(flash);
		doFlash(flash);
	}

	/// <summary>
	/// One time in three (getPos(3) == 2) both axes move by +10 to +29; otherwise they move by −10
	/// to −39. For example, a click at (200,150) with offsets +15 and +22 becomes (215,172).
	/// </summary>
	private Vector2 changeClick(Vector2 p_click)
	{
		Vector2 result = Vector2.zero;
		if (getPos(3) == 2)
		{
			result.x = p_click.x + (float)getPos(10, 30);
			result.y = p_click.y + (float)getPos(10, 30);
		}
		else
		{
			result.x = p_click.x - (float)getPos(10, 40);
			result.y = p_click.y - (float)getPos(10, 40);
		}
		return result;
	}

	/// <summary>
	/// Uses strict comparisons, so a point exactly on a range edge counts as outside.
	/// </summary>
	private bool isInRange(Vector2 p_pos)
	{
		bool result = false;
		if (p_pos.x > m_rect1.realX && p_pos.y > m_rect1.realY && p_pos.x < m_rect1.realX + m_rect1.realWidth && p_pos.y < m_rect1.realY + m_rect1.realHeight)
		{
			result = true;
		}
		if (p_pos.x > m_rect2.realX && p_pos.y > m_rect2.realY && p_pos.x < m_rect2.realX + m_rect2.realWidth && p_pos.y < m_rect2.realY + m_rect2.realHeight)
		{
			result = true;
		}
		if (p_pos.x > m_rect3.realX && p_pos.y > m_rect3.realY && p_pos.x < m_rect3.realX + m_rect3.realWidth && p_pos.y < m_rect3.realY + m_rect3.realHeight)
		{
			result = true;
		}
		if (p_pos.x > m_rect4.realX && p_pos.y > m_rect4.realY && p_pos.x < m_rect4.realX + m_rect4.realWidth && p_pos.y < m_rect4.realY + m_rect4.realHeight)
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Where ranges overlap, later ones override earlier ones: range_1 and range_3 give 80, range_0
	/// and range_2 give 60. A point in no range gets a 0 by 0 image.
	/// </summary>
	private UIImage createFlash(float p_x, float p_y)
	{
		float width = 0f;
		float height = 0f;
		if (p_x > m_rect1.realX && p_y > m_rect1.realY && p_x < m_rect1.realX + m_rect1.realWidth && p_y < m_rect1.realY + m_rect1.realHeight)
		{
			width = 60f;
			height = 60f;
		}
		if (p_x > m_rect2.realX && p_y > m_rect2.realY && p_x < m_rect2.realX + m_rect2.realWidth && p_y < m_rect2.realY + m_rect2.realHeight)
		{
			width = 80f;
			height = 80f;
		}
		if (p_x > m_rect3.realX && p_y > m_rect3.realY && p_x < m_rect3.realX + m_rect3.realWidth && p_y < m_rect3.realY + m_rect3.realHeight)
		{
			width = 60f;
			height = 60f;
		}
		if (p_x > m_rect4.realX && p_y > m_rect4.realY && p_x < m_rect4.realX + m_rect4.realWidth && p_y < m_rect4.realY + m_rect4.realHeight)
		{
			width = 80f;
			height = 80f;
		}
		return createFlash(p_x, p_y, width, height);
	}

	/// <summary>
	/// Centres the image on the point. A 60-wide flash at x 100 gets realX 70.
	/// </summary>
	private UIImage createFlash(float p_x, float p_y, float p_width, float p_height)
	{
		UIImage flash = new UIImage();
		flash.image = m_texture;
		flash.realX = p_x - p_width / 2f;
		flash.realY = p_y - p_height / 2f;
		flash.width = p_width;
		flash.height = p_height;
		flash.name = RuntimeServices.op_Addition("flash_", m_flashCount);
		return flash;
	}

	/// <summary>
	/// Flashes added here join the random pool, so doFlashRandom can pick them.
	/// </summary>
	public virtual void addExtFlash(float p_x, float p_y, float p_width, float p_height)
	{
		UIImage flash = createFlash(p_x, p_y, p_width, p_height);
		flash.alpha = 0f;
		m_flashs.Add(flash);
		m_flashFinish.Add(false);
		m_flashProcess.Add(false);
		m_flashCount = m_flashs.length;
		m_flashPanel.addElement(flash);
	}

	/// <summary>
	/// Returns null when p_game tests false; otherwise the window is shifted and placed on the
	/// current UI layer.
	/// </summary>
	public static PhotoFlash active(GameMain p_game)
	{
		PhotoFlash photoFlash = default(PhotoFlash);
		if ((bool)p_game)
		{
			photoFlash = new PhotoFlash(p_game);
			photoFlash.x += UIElement.s_fixedX / UIElement.s_screenXFactor;
			p_game.getUI().currentLayer.addElement(photoFlash);
		}
		return photoFlash;
	}

	public static void disable(GameMain p_game)
	{
		if ((bool)p_game)
		{
			PhotoFlash photoFlash = p_game.getUI().findScreenByName("photoFlash") as PhotoFlash;
			if (photoFlash != null)
			{
				photoFlash.dispose();
			}
		}
	}
}
