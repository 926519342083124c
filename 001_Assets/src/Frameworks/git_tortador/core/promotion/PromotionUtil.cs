/*
 * Keeps client-side promotion state: ticker messages, new-message flags, a banner-expired flag and
 * the highest message id seen so far. refreshTickers builds a request from the user and the
 * persisted message id and hands it to GetPromotionState. update applies a response Hashtable by
 * rebuilding the ticker list, saving the new highest message id to Config.txt and setting the
 * static flags that the paired get/set accessors expose. One shared instance comes from
 * instance(), which holds the content list with a wrapping cursor.
 */
using System;
using System.IO;
using System.Collections;
using MiniJSON;
using UnityEngine;

[Serializable]
public class PromotionUtil
{
	/// <summary>
	/// Response data read by the modified and duration properties through its "modified" and
	/// "duration" keys.
	/// </summary>
	private Hashtable m_promotionData;
	private ArrayList m_contentList;
	/// <summary>
	/// Cursor into m_contentList; moveToNext and previousContent wrap it around the list ends.
	/// </summary>
	private int m_index;

	[NonSerialized]
	private static PromotionUtil s_instance;

	[NonSerialized]
	private static int s_userId;

	[NonSerialized]
	private static int s_maxConsumeMessageId;

	[NonSerialized]
	private static bool s_newMessage;

	[NonSerialized]
	private static bool s_newOffense;

	[NonSerialized]
	private static bool s_newDefense;

	[NonSerialized]
	private static bool s_newAssistant;

	public PromotionUtil()
	{
		this._init();
	}

	[NonSerialized]
	private static string FILE_NAME = Application.persistentDataPath + "/PromotionCache.txt";

	[NonSerialized]
	private static string MAXMSGIDFILE = Application.persistentDataPath + "/Config.txt";

	[NonSerialized]
	private static UnityScript.Lang.Array s_tickerArray = new UnityScript.Lang.Array();

	[NonSerialized]
	private static bool s_isBannerExpired = true;

	/// <summary>
	/// updateTickers runs first because it raises s_maxConsumeMessageId and writes it to disk
	/// before the flags are set.
	/// </summary>
	public virtual void update(Hashtable p_data)
	{
		this.updateTickers(p_data);
		this.updateMessage(p_data);
		this.updateAssistant(p_data);
		this.updateBannerExpired(p_data);
	}

	/// <summary>
	/// Reads the "maxMessageID" key from the JSON config file; with no file or no key it returns
	/// the in-memory value, which starts at 0.
	/// </summary>
	public static int getPersistentMessageID()
	{
		if (!File.Exists(MAXMSGIDFILE))
		{
			return s_maxConsumeMessageId;
		}
		Hashtable data = MiniJSON.MiniJSON.jsonDecode(File.ReadAllText(MAXMSGIDFILE)) as Hashtable;
		if (data != null && data["maxMessageID"] != null)
		{
			s_maxConsumeMessageId = Convert.ToInt32(data["maxMessageID"]);
		}
		return s_maxConsumeMessageId;
	}

	/// <summary>
	/// Decodes the existing file and sets only this key, so other keys in Config.txt are kept on
	/// rewrite.
	/// </summary>
	private static void persistentMessageID(int p_id)
	{
		Hashtable data = null;
		if (File.Exists(MAXMSGIDFILE))
		{
			data = MiniJSON.MiniJSON.jsonDecode(File.ReadAllText(MAXMSGIDFILE)) as Hashtable;
		}
		else
		{
			data = new Hashtable();
		}
		data["maxMessageID"] = p_id;
		File.WriteAllText(MAXMSGIDFILE, MiniJSON.MiniJSON.jsonEncode(data));
	}

	public virtual double modified
	{
		get
		{
			return Convert.ToDouble(this.m_promotionData["modified"]);
		}
	}

	public virtual int duration
	{
		get
		{
			return Convert.ToInt32(this.m_promotionData["duration"]);
		}
	}

	/// <summary>
	/// With 3 items, index 2 advances to 3, which is not below the count, so it resets to 0.
	/// </summary>
	public virtual void moveToNext()
	{
		if (++this.m_index >= this.m_contentList.Count)
		{
			this.m_index = 0;
		}
	}

	public virtual Hashtable currentContent
	{
		get
		{
			return this.m_contentList.Count != 0 ? this.m_contentList[this.m_index] as Hashtable : null;
		}
	}

	/// <summary>
	/// At index 0 this gives the last item, so with 4 items it returns item 3.
	/// </summary>
	public virtual Hashtable previousContent
	{
		get
		{
			int index = this.m_index - 1;
			if (index < 0)
			{
				index = this.m_contentList.Count - 1;
			}
			return this.m_contentList.Count != 0 ? this.m_contentList[index] as Hashtable : null;
		}
	}

	public virtual int numContent
	{
		get
		{
			return null != this.m_contentList ? this.m_contentList.Count : 0;
		}
	}

	/// <summary>
	/// Counts items that have no "hidden" key or whose "hidden" value parses to anything other than
	/// 1; a value of 1 excludes the item.
	/// </summary>
	public virtual int numVisibleContent
	{
		get
		{
			if (null == this.m_contentList)
			{
				return 0;
			}
			int n = 0;
			for (int i = 0; i < this.m_contentList.Count; i++)
			{
				Hashtable item = this.m_contentList[i] as Hashtable;
				if (null != item)
				{
					bool hidden = true;
					if (null != item["hidden"])
					{
						hidden = System.Int32.Parse(item["hidden"].ToString()) != 1;
					}
					if (hidden)
					{
						n++;
					}
				}
			}
			return n;
		}
	}

	private void _init()
	{
	}

	private void randomizeStartIndex()
	{
		// Floor of a random fraction times the count, so 0.5 with 4 items gives a start index of
		// 2.
		int index = (int)UnityEngine.Mathf.Floor(UnityEngine.Random.value * numContent);
		this.m_index = index;
	}

	/// <summary>
	/// Returns the first item whose "contentId" text equals p_contentId, or null when none matches.
	/// </summary>
	private Hashtable _findPromotion(ArrayList p_list, string p_contentId)
	{
		for (int i = 0; i < p_list.Count; i++)
		{
			if ((p_list[i] as Hashtable)["contentId"].ToString() == p_contentId)
			{
				return (Hashtable)p_list[i];
			}
		}
		return null;
	}

	private void _flush()
	{
	}

	/// <summary>
	/// Sends modified as "-1" along with the persisted message id and the user's revision.
	/// </summary>
	public static void refreshTickers(GameMain p_game)
	{
		Hashtable data = new Hashtable();
		data["userId"] = ((BaseUser)p_game.user).userId;
		data["modified"] = "-1";
		data["messageId"] = getPersistentMessageID();
		data["revision"] = p_game.user.revision;
		GetPromotionState getPromotion = new GetPromotionState(p_game);
		getPromotion.refresh(data);
	}

	/// <summary>
	/// Clears and refills the ticker list from "consumeMessage", keeping the highest id seen; the
	/// file is written only when that array is present.
	/// </summary>
	private void updateTickers(Hashtable p_data)
	{
		s_tickerArray.Clear();
		ArrayList consumeArray = p_data["consumeMessage"] as ArrayList;
		if (consumeArray != null)
		{
			Hashtable consumeMessage = null;
			int id = 0;
			for (int i = 0; i < consumeArray.Count; i++)
			{
				consumeMessage = (Hashtable)consumeArray[i];
				id = Convert.ToInt32(consumeMessage["id"]);
				if (null != consumeMessage && s_maxConsumeMessageId < id)
				{
					s_maxConsumeMessageId = id;
				}
				s_tickerArray.Add(consumeMessage["message"].ToString());
			}
			persistentMessageID(s_maxConsumeMessageId);
		}
	}

	private void updateMessage(Hashtable p_data)
	{
		s_newMessage = Caster.toBoolean(p_data["newMessage"]);
		s_newOffense = Caster.toBoolean(p_data["newOffense"]);
		s_newDefense = Caster.toBoolean(p_data["newDefense"]);
	}

	/// <summary>
	/// The assistant flag is set when either the achievement or the activity flag is true.
	/// </summary>
	private void updateAssistant(Hashtable p_data)
	{
		if (Caster.toBoolean(p_data["newAchievement"]) || Caster.toBoolean(p_data["newActivity"]))
		{
			s_newAssistant = true;
		}
		else
		{
			s_newAssistant = false;
		}
	}

	private void updateBannerExpired(Hashtable p_data)
	{
		// With no "bannerExpired" key the previous value stays, and it starts as true.
		if (null != p_data["bannerExpired"])
		{
			s_isBannerExpired = Caster.toBoolean(p_data["bannerExpired"]);
		}
	}

	/// <summary>
	/// Lazily creates the shared instance on first call.
	/// </summary>
	public static PromotionUtil instance()
	{
		if (s_instance == null)
		{
			s_instance = new PromotionUtil();
		}
		return s_instance;
	}


	public static UnityScript.Lang.Array getTickers () { return s_tickerArray; }

	public static void setTickers (UnityScript.Lang.Array tickers) { s_tickerArray = tickers; }


	public static bool getNewMessage () { return s_newMessage; }

	public static void setNewMessage (bool value) { s_newMessage = value; }


	public static bool getNewOffense () { return s_newOffense; }

	public static void setNewOffense (bool value) { s_newOffense = value; }


	public static bool getNewDefense () { return s_newDefense; }

	public static void setNewDefense (bool value) { s_newDefense = value; }


	public static bool getNewAssistant () { return s_newAssistant; }

	public static void setNewAssistant (bool value) { s_newAssistant = value; }


	public static bool getBannerExpired () { return s_isBannerExpired; }

	public static void setBannerExpired (bool value) { s_isBannerExpired = value; }

}
