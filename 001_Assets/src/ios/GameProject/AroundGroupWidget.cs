/*
 * Builds a PvP group panel from the UIData/AroundGroupWidget layout. When a next group is given,
 * it fills that group's icon, level marks, name, coins and fans. Otherwise it shows the own-group
 * icon and hides the next-group notice, the coin and fan captions and the next-group icon. Each
 * group already passed is then rendered as a PassedGroupWidget inside one of three fixed
 * containers.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class AroundGroupWidget : UIContainer
{
	public AroundGroupWidget(Hashtable p_nextGroups, UnityScript.Lang.Array p_passedGroups) : base(true)
	{
		this.parseFile("UIData/AroundGroupWidget");
		(this as UIElement).name = "aroundGroupWidget";
		this.setupLocal(p_nextGroups, p_passedGroups);
	}

	public virtual void setupLocal(Hashtable p_nextGroups, UnityScript.Lang.Array p_passedGroups)
	{
		UIImage uiimage = this.getView("nextGroupIcon") as UIImage;
		UIImage uiimage2 = this.getView("myGroupIcon") as UIImage;
		UILabel uilabel = this.getView("nextGroupLvLbl") as UILabel;
		UILabel uilabel2 = this.getView("nextNoticeLbl") as UILabel;
		UILabel uilabel3 = this.getView("groupNameLbl") as UILabel;
		UILabel uilabel4 = this.getView("coinsLbl") as UILabel;
		UILabel uilabel5 = this.getView("fansLbl") as UILabel;
		UILabel uilabel6 = this.getView("coinNameLbl") as UILabel;
		UILabel uilabel7 = this.getView("fanNameLbl") as UILabel;
		UnityScript.Lang.Array array = new UnityScript.Lang.Array();
		// Hidden by default; only the branch with no next group shows it.
		uiimage2.visible = false;
		if (p_nextGroups != null)
		{
			int num = UnityBuiltins.parseInt(p_nextGroups["pvpGroup"].ToString());
			// Integer division maps three consecutive group numbers to one icon: 1-3 give group1
			// and 4-6 give group2, e.g. 5 gives (5+2)/3 = 2.
			uiimage.image = "PVP/group" + (num + 2) / 3;
			string text = string.Empty;
			// The number of 'I' marks falls within each triple of group numbers: 4 gives 3, 5
			// gives 2 and 6 gives 1.
			for (int i = 3 - (num - 1) % 3; i > 0; i--)
			{
				text = text + "I";
			}
			uilabel.text = text;
			uilabel3.text = p_nextGroups["name"].ToString();
			uilabel4.text = p_nextGroups["coins"].ToString();
			uilabel5.text = p_nextGroups["fans"].ToString();
		}
		else
		{
			uiimage2.visible = true;
			uilabel2.visible = false;
			uilabel6.visible = false;
			uilabel7.visible = false;
			uiimage.visible = false;
		}
		array.Add(this.getView("firstContainer") as UIContainer);
		array.Add(this.getView("secondContainer") as UIContainer);
		array.Add(this.getView("thirdContainer") as UIContainer);
		Hashtable hashtable = null;
		// Entry j goes into the j-th of the three containers, so only indices 0 to 2 have a slot;
		// p_passedGroups must not be null.
		for (int j = 0; j < p_passedGroups.length; j++)
		{
			hashtable = (p_passedGroups[j] as Hashtable);
			int p_group = UnityBuiltins.parseInt(hashtable["pvpGroup"].ToString());
			string p_name = hashtable["name"] as string;
			UIContainer uicontainer = array[j] as UIContainer;
			string p_label = "passedGroupWidget" + j;
			PassedGroupWidget passedGroupWidget = new PassedGroupWidget(p_group, p_label, p_name);
			uicontainer.addElement(passedGroupWidget);
			passedGroupWidget.refreshPosition();
		}
	}
}
