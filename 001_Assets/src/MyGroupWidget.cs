/*
 * Fills the current-league widget from a group Hashtable. It sets the icon and a level string of
 * "I" marks derived from pvpGroup, the name, the group's range, coins, fans, and a
 * season-remaining text built from the day and hour counts.
 */
using System;
using System.Collections;
using UnityScript.Lang;

[Serializable]
public class MyGroupWidget : UIContainer
{
	public MyGroupWidget(Hashtable p_curGroup, int p_expiredDays, int p_expiredHours)
		: base(true)
	{
		parseFile("UIData/MyGroupWidget");
		name = "myGroupWidget";
		setupLocal(p_curGroup, p_expiredDays, p_expiredHours);
	}

	public virtual void setupLocal(Hashtable p_curGroup, int p_expiredDays, int p_expiredHours)
	{
		UIImage groupIcon = getView("myGroupIcon") as UIImage;
		UILabel groupLvLbl = getView("myGroupLvLbl") as UILabel;
		UILabel groupNameLbl = getView("groupNameLbl") as UILabel;
		UILabel swapLbl = getView("swapLbl") as UILabel;
		UILabel expiredTimeLbl = getView("expiredTimeLbl") as UILabel;
		UILabel coinsLbl = getView("coinsLbl") as UILabel;
		UILabel fansLbl = getView("fansLbl") as UILabel;
		int pvpGroup = UnityBuiltins.parseInt(p_curGroup["pvpGroup"].ToString());
		// Three consecutive groups share one icon and count down from three marks. pvpGroup 4
		// gives 3-(3%3)=3 marks, "III", and icon (4+2)/3=2. pvpGroup 6 gives 3-(5%3)=1 mark, "I",
		// and icon 8/3=2.
		int levelCount = 3 - (pvpGroup - 1) % 3;
		string levelText = string.Empty;
		while (levelCount > 0)
		{
			levelText += "I";
			levelCount--;
		}
		groupIcon.image = "PVP/group" + (pvpGroup + 2) / 3;
		groupLvLbl.text = levelText;
		groupNameLbl.text = p_curGroup["name"].ToString();
		// Group 12 shows an open range, "from" followed by a plus sign, with no "to" value.
		if (pvpGroup == 12)
		{
			swapLbl.text = p_curGroup["from"].ToString() + "+";
		}
		else
		{
			swapLbl.text = p_curGroup["from"].ToString() + "-" + p_curGroup["to"].ToString();
		}
		expiredTimeLbl.text = Localization.getString("TXT_SEASON_EXPIRED_TIME") + p_expiredDays + Localization.getString("TXT_LABEL_DAY") + p_expiredHours + Localization.getString("TXT_LABEL_HOUR");
		coinsLbl.text = p_curGroup["coins"].ToString();
		fansLbl.text = p_curGroup["fans"].ToString();
	}
}
