/*
 * Popup showing one PVP match record from a Hashtable. It shows both teams' logos, names, levels,
 * ratings and score, plus the coins, cups, fans and experience each side gained or lost, colored
 * by outcome. initData must run after construction to fill it. p_type 0 puts the record's rewards
 * on the player's side; any other value puts them on the opponent's. The share button saves a
 * full-screen PNG to persistent storage and passes it, with outcome-specific text, to the game's
 * share call. Tapping the background disposes the popup.
 */
using System;
using System.Collections;
using UnityScript.Lang;

[Serializable]
public class PvpMatchRecordPopup : UIContainer
{
	private GameMain m_game;

	private UIButton m_shareBtn;

	private UILabel m_selfTeamName;

	private UILabel m_adversaryTeamName;

	private UILabel m_scoreLbl;

	private UILabel m_selfLevel;

	private UILabel m_adversaryLevel;

	private UILabel m_selfRating;

	private UILabel m_adversaryRating;

	private UILabel m_selfCoins;

	private UILabel m_adversaryCoins;

	private UILabel m_selfFans;

	private UILabel m_adversaryFans;

	private UILabel m_selfCups;

	private UILabel m_adversaryCups;

	private UILabel m_selfExp;

	private UILabel m_adversaryExp;

	private UIImage m_selfLogo;

	private UIImage m_adversaryLogo;

	private UILabel m_useBoost;

	private string COLOR_R;

	private string COLOR_G;

	private string COLOR_W;

	private string m_shareText;

	public PvpMatchRecordPopup(GameMain p_game)
		: base(true)
	{
		// Hex color strings, each used both as a label's text color and, through
		// ColorUtility.HexToRGB, as its stroke color.
		COLOR_R = "0xE34D63";
		COLOR_G = "0x2DBD42";
		COLOR_W = "0xFFFFFF";
		m_game = p_game;
		parseFile("UIData/PvpMatchRecordPopup");
		name = "pvpMatchRecordPopup";
		_setupLocal();
		_addListener();
	}

	private void _setupLocal()
	{
		m_shareBtn = (getView("shareBtn") as UIButton);
		m_selfTeamName = (getView("selfTeamName") as UILabel);
		m_adversaryTeamName = (getView("adversaryTeamName") as UILabel);
		m_scoreLbl = (getView("scoreLbl") as UILabel);
		m_selfLevel = (getView("selfLevel") as UILabel);
		m_adversaryLevel = (getView("adversaryLevel") as UILabel);
		m_selfRating = (getView("selfRating") as UILabel);
		m_adversaryRating = (getView("adversaryRating") as UILabel);
		m_selfCoins = (getView("selfCoins") as UILabel);
		m_adversaryCoins = (getView("adversaryCoins") as UILabel);
		m_selfFans = (getView("selfFans") as UILabel);
		m_adversaryFans = (getView("adversaryFans") as UILabel);
		m_selfCups = (getView("selfCups") as UILabel);
		m_adversaryCups = (getView("adversaryCups") as UILabel);
		m_selfExp = (getView("selfExp") as UILabel);
		m_adversaryExp = (getView("adversaryExp") as UILabel);
		m_useBoost = (getView("useBoosts") as UILabel);
		(getView("background") as UIButton).addClickCallback(new ActionCallback(delegate
		{
			dispose();
		}));
		m_selfLogo = (getView("selfLogo") as UIImage);
		m_adversaryLogo = (getView("adversaryLogo") as UIImage);
		// Stays empty until initData picks an outcome text, so sharing before initData sends empty
		// text.
		m_shareText = string.Empty;
	}

	public virtual void initData(Hashtable p_data, int p_type)
	{
		BaseTeamVo2 teamVo = m_game.user.teamVo;
		m_selfLogo.image = "Logo/a" + teamVo.logoId;
		m_adversaryLogo.image = "Logo/a" + p_data["opponentLogoId"].ToString();
		m_selfTeamName.text = teamVo.teamName;
		m_adversaryTeamName.text = p_data["opponentTeamName"].ToString();
		m_selfLevel.text = "等级：" + teamVo.level;
		m_adversaryLevel.text = "等级：" + p_data["opponentTeamLevel"].ToString();
		m_selfRating.text = "效率：" + teamVo.rating.ToString();
		// Opponent rating is optional; when it is absent the label keeps its layout text.
		if (null != p_data["opponentRating"])
		{
			m_adversaryRating.text = "效率：" + p_data["opponentRating"];
		}
		// The player's score is listed first: offense-defense if the player was the offense,
		// otherwise defense-offense.
		if (m_game.user.userId == UnityBuiltins.parseInt(p_data["offenseUserId"].ToString()))
		{
			m_scoreLbl.text = p_data["offenseScore"].ToString() + "-" + p_data["defenseScore"].ToString();
		}
		else
		{
			m_scoreLbl.text = p_data["defenseScore"].ToString() + "-" + p_data["offenseScore"].ToString();
		}
		int type = p_type;
		int isWin = UnityBuiltins.parseInt(p_data["isWin"].ToString());
		if (type == 1)
		{
			// For type 1 the raw flag is inverted: 1 becomes 0 and any other value becomes 1. So a
			// raw isWin of 1 takes the branch that gives the opponent +10 experience.
			isWin = ((isWin != 1) ? 1 : 0);
		}
		int coins = UnityBuiltins.parseInt(p_data["coins"].ToString());
		int cups = UnityBuiltins.parseInt(p_data["cups"].ToString());
		int fans = UnityBuiltins.parseInt(p_data["fans"].ToString());
		int bonusFans = 0;
		int defenseCups = 0;
		// bonusFans, defenseCups and useBoost are optional and default to 0.
		if (null != p_data["bonusFans"])
		{
			bonusFans = UnityBuiltins.parseInt(p_data["bonusFans"].ToString());
		}
		if (null != p_data["defenseCups"])
		{
			defenseCups = UnityBuiltins.parseInt(p_data["defenseCups"].ToString());
		}
		int boostCount = 0;
		if (p_data["useBoost"] != null)
		{
			boostCount = UnityBuiltins.parseInt(p_data["useBoost"].ToString());
		}
		// Positive amounts get a plus sign; others print as they are. Coins 5 gives "+5", -3 gives
		// "-3" and 0 gives "0". Fans are shown with bonusFans added, so 4 and 2 give "+6".
		string coinsText = (coins <= 0) ? (string.Empty + coins) : ("+" + coins);
		string cupsText = (cups <= 0) ? (string.Empty + cups) : ("+" + cups);
		string defenseCupsText = (defenseCups <= 0) ? (string.Empty + defenseCups) : ("+" + defenseCups);
		string fansText = (fans + bonusFans <= 0) ? (string.Empty + (fans + bonusFans)) : ("+" + (fans + bonusFans));
		// Type 0: the reward figures belong to the player, and the opponent's coins and experience
		// show 0.
		if (type == 0)
		{
			m_adversaryCoins.text = "0";
			m_adversaryExp.text = "0";
			setAdversaryColor(COLOR_W);
			m_selfCoins.text = coinsText;
			m_selfCups.text = cupsText;
			m_selfFans.text = fansText;
			if (isWin == 1)
			{
				m_selfExp.text = "+10";
				// Fans above zero are shown negated on the opponent's side, so 4 becomes "-4".
				if (fans > 0)
				{
					m_adversaryFans.text = "-" + fans;
					setColor(m_adversaryFans, COLOR_R);
				}
				else
				{
					m_adversaryFans.text = string.Empty + fans;
					setColor(m_adversaryFans, COLOR_W);
				}
				m_adversaryCups.text = defenseCupsText;
				setColor(m_adversaryCups, COLOR_R);
				// A zero cup change is reset to COLOR_W, overriding the color set just before.
				if (defenseCups == 0)
				{
					setColor(m_adversaryCups, COLOR_W);
				}
				setSelfColor(COLOR_G);
				m_shareText = "#最篮球# 约战无极限，我的球队“" + teamVo.teamName + "”造访了“" + p_data["opponentTeamName"].ToString() + "”，用一场酣畅淋漓的比赛证明了我的实力。";
			}
			else
			{
				m_selfExp.text = "+5";
				m_adversaryFans.text = "0";
				setColor(m_adversaryFans, COLOR_W);
				m_adversaryCups.text = defenseCupsText;
				setColor(m_adversaryCups, COLOR_G);
				if (defenseCups == 0)
				{
					setColor(m_adversaryCups, COLOR_W);
				}
				setSelfColor(COLOR_R);
				m_shareText = "#最篮球# 约战很心痛，去虐“" + p_data["opponentTeamName"].ToString() + "”，反倒人家耍，桑心哦。";
			}
			m_useBoost.text = teamVo.teamName + "使用了<color=#e34d63>" + boostCount + "瓶</color>活力药水";
			// Zero totals fall back to COLOR_W after setSelfColor has colored the whole side.
			if (coins == 0)
			{
				setColor(m_selfCoins, COLOR_W);
			}
			if (cups == 0)
			{
				setColor(m_selfCups, COLOR_W);
			}
			if (fans + bonusFans == 0)
			{
				setColor(m_selfFans, COLOR_W);
			}
		}
		else
		{
			// Other types swap the sides: the reward figures go to the opponent, and the player's
			// coins and experience show 0.
			m_selfCoins.text = "0";
			m_selfExp.text = "0";
			setSelfColor(COLOR_W);
			m_adversaryCoins.text = coinsText;
			m_adversaryCups.text = cupsText;
			m_adversaryFans.text = fansText;
			if (isWin == 1)
			{
				m_adversaryExp.text = "+5";
				m_selfCups.text = defenseCupsText;
				setColor(m_selfCups, COLOR_G);
				if (defenseCups == 0)
				{
					setColor(m_selfCups, COLOR_W);
				}
				m_selfFans.text = "0";
				setColor(m_selfFans, COLOR_W);
				setAdversaryColor(COLOR_R);
				m_shareText = "#最篮球# 约战无极限，来访的球队“" + p_data["opponentTeamName"].ToString() + "”被我打的痛苦流涕，他的篮粉妹子已被我征服！";
			}
			else
			{
				m_adversaryExp.text = "+10";
				if (fans > 0)
				{
					m_selfFans.text = "-" + fans;
					setColor(m_selfFans, COLOR_R);
				}
				else
				{
					m_selfFans.text = string.Empty + fans;
					setColor(m_selfFans, COLOR_W);
				}
				m_selfCups.text = defenseCupsText;
				setColor(m_selfCups, COLOR_R);
				if (defenseCups == 0)
				{
					setColor(m_selfCups, COLOR_W);
				}
				setAdversaryColor(COLOR_G);
				m_shareText = "#最篮球# 约战很心痛，来访的球队“" + p_data["opponentTeamName"].ToString() + "”又抢走了我的篮粉妹子，你们想要哪样？";
			}
			// Here the boost line names the opponent's team; the type 0 branch names the player's
			// team.
			m_useBoost.text = p_data["opponentTeamName"].ToString() + "使用了<color=#e34d63>" + boostCount + "瓶</color>活力药水";
			if (coins == 0)
			{
				setColor(m_adversaryCoins, COLOR_W);
			}
			if (cups == 0)
			{
				setColor(m_adversaryCups, COLOR_W);
			}
			if (fans + bonusFans == 0)
			{
				setColor(m_adversaryFans, COLOR_W);
			}
		}
	}

	private void setColor(UILabel p_label, string p_color)
	{
		p_label.textColor = p_color;
		// Text color takes the hex string directly, while the stroke needs it converted.
		p_label.strokeColor = ColorUtility.HexToRGB(p_color);
	}

	private void setSelfColor(string p_color)
	{
		setColor(m_selfFans, p_color);
		setColor(m_selfCups, p_color);
		setColor(m_selfCoins, p_color);
		setColor(m_selfExp, p_color);
	}

	private void setAdversaryColor(string p_color)
	{
		setColor(m_adversaryFans, p_color);
		setColor(m_adversaryCups, p_color);
		setColor(m_adversaryCoins, p_color);
		setColor(m_adversaryExp, p_color);
	}

	public virtual void fixX()
	{
		// Shifts the popup by the shared fixed offset divided by the screen X factor.
		base.x += UIElement.s_fixedX / UIElement.s_screenXFactor;
	}

	private void _addListener()
	{
		m_shareBtn.addClickCallback(new ButtonCallable(toShare));
	}

	private void toShare(UIButton btn)
	{
		// The capture is written to this path, overwriting any earlier one, before onShare
		// receives the path.
		string text = UnityEngine.Application.persistentDataPath + "/CutImage.png";
		UnityEngine.Debug.Log("filePath: " + text);
		UnityEngine.Debug.Log("m_shareText " + m_shareText);
		System.IO.File.WriteAllBytes(text, shot());
		UnityEngine.Debug.Log("save end, share start");
		m_game.onShare(m_shareText, text);
		UnityEngine.Debug.Log("share popup");
	}

	public virtual byte[] shot()
	{
		int width = UnityEngine.Screen.width;
		int height = UnityEngine.Screen.height;
		UnityEngine.Texture2D texture2D = new UnityEngine.Texture2D(width, height, UnityEngine.TextureFormat.RGB24, true);
		// Reads the whole screen from the active render target into the texture. Apply uploads the
		// pixels before PNG encoding.
		texture2D.ReadPixels(new UnityEngine.Rect(0f, 0f, width, height), 0, 0, true);
		texture2D.Apply();
		return texture2D.EncodeToPNG();
	}

	internal void closePopup()
	{
		// Same effect as tapping the background: disposes the popup.
		dispose();
	}
}
