/*
 * Shows a league group's name, icon and level marks under a container name chosen by the caller.
 */
using System;
using UnityScript.Lang;

[Serializable]
public class PassedGroupWidget : UIContainer
{
	public PassedGroupWidget(int p_pvpGroup, string p_containerName, string p_groupName)
		: base(true)
	{
		parseFile("UIData/PassedGroupWidget");
		name = p_containerName;
		setupLocal(p_pvpGroup, p_groupName);
	}

	public virtual void setupLocal(int p_pvpGroup, string p_groupName)
	{
		UILabel groupNameLbl = getView("groupNameLbl") as UILabel;
		UIImage groupIcon = getView("groupIcon") as UIImage;
		UILabel groupLvLbl = getView("groupLvLbl") as UILabel;
		// Uses the same mapping as MyGroupWidget: groups 1, 2 and 3 give "III", "II" and "I", and
		// all three use icon group1.
		int levelCount = 3 - (p_pvpGroup - 1) % 3;
		string levelText = string.Empty;
		while (levelCount > 0)
		{
			levelText += "I";
			levelCount--;
		}
		groupLvLbl.text = levelText;
		groupIcon.image = "PVP/group" + (p_pvpGroup + 2) / 3;
		groupNameLbl.text = p_groupName;
	}
}
