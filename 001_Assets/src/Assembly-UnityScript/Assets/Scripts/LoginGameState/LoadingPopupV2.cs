/*
 * Shows a loading overlay whose tip label gains a dot every 0.2 seconds, up to six, and then
 * resets to the localized loading text. The background is widened by s_fixedX on each side.
 */
using UnityEngine;

[System.Serializable]
public class LoadingPopupV2 : UIWindow {

private int m_pointNum;
private float m_speed;
private float m_nextTime;
private UILabel m_loadTips;
private UIColorImage m_BGColor;

public LoadingPopupV2(GameMain p_game) {
m_speed = 0.2f;
parseFile("UIData/LoadingPopupV2");
name = "LoadSpinner";
_setupLocal();
}

protected virtual void _setupLocal() {
m_BGColor = (getView("BGColor") as UIColorImage);
m_loadTips = (getView("loadTips") as UILabel);
// Width grows by twice s_fixedX and x moves left by s_fixedX, e.g. 40 adds 80 width at x-40,
// keeping it centred.
if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(null, m_BGColor) != true && s_fixedX > 0) {
m_BGColor.width += s_fixedX * 2;
m_BGColor.x -= s_fixedX;
}
}

public override void update() {
base.update();
if (!(UnityEngine.Time.time < m_nextTime) && Boo.Lang.Runtime.RuntimeServices.EqualityOperator(null, m_loadTips) != true) {
// On the seventh tick the text resets and the counter returns to 0.
if (m_pointNum < 6) {
m_loadTips.text = (m_loadTips.text) + (".");
m_pointNum++;
} else {
m_loadTips.text = Localization.getString("TXT_LABEL_LOADING");
m_pointNum = 0;
}
m_nextTime = UnityEngine.Time.time + m_speed;
}
}

override public void dispose() {
base.dispose();
}
}
