/*
 * A rotator tile for a game activity. It loads its layout from UIData/GameActivityRotatorTile,
 * lets the caller's JSON override it, and assignData fills the name, description and time range
 * labels.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class GameActivityRotatorTile : UIContainer {

    public GameActivityRotatorTile() : base(true){}
	public override void fromJSON( Hashtable p_obj, bool p_isChild ){
		Hashtable obj = loadFile("UIData/GameActivityRotatorTile");
		base.fromJSON(obj, false);
		base.fromJSON(p_obj, p_isChild);
    }
	
	public virtual void assignData(OperationEventVo p_data, int p_games) {
        (getView("activityName") as UILabel).text = p_data.eventName;
        (getView("activityDes") as UILabel).text = p_data.description;

        // The start and end times are formatted as year.month.day hour:minute and joined by a
        // localized separator.
        string _startTime = TimeUtil.convertLong2DateTime(p_data.startDate).ToString("yyyy.MM.dd HH:mm");
        string _endTime = TimeUtil.convertLong2DateTime(p_data.endDate).ToString("yyyy.MM.dd HH:mm");
        (getView("activityTime") as UILabel).text = _startTime + Localization.getString("TXT_LABEL_LOGINACTIVITYTIME2") + _endTime;
	}
}
