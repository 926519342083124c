/// <summary>
/// Shows one message in detail. updateMessage takes the list entry and asks the service for its
/// details. _requestCallback fills the title and date from that entry and the content and sender
/// from the reply. Returning lets MessageScreen show its content panel again and then disposes the
/// popup.
/// </summary>
[System.Serializable]
public class MessageDetailPopup : UIWindowWithBar {

private UISwipePane m_swipePane;
private System.Collections.Hashtable m_message;
private UILabel m_titleLbl;
private UILabel m_contentLbl;
private UILabel m_senderLbl;
private UILabel m_dateLbl;

public MessageDetailPopup(GameMain p_game) : base (p_game) {
// Starts empty so m_message is never null before updateMessage runs.
m_message = new System.Collections.Hashtable();
showPolish = false;
parseFile("UIData/MessageDetailPopup");
_setupLocal();
}

private void _setupLocal() {
m_swipePane = (getView("messageSwipePane") as UISwipePane);
m_titleLbl = (getView("titleLbl") as UILabel);
m_contentLbl = (getView("contentLbl") as UILabel);
m_senderLbl = (getView("senderLbl") as UILabel);
m_dateLbl = (getView("dateLbl") as UILabel);
// The back button goes through _callback, which restores the message list view before disposing.
addReturnCallback(new ActionCallable(delegate() { MessageDetailPopup self = this;
self._callback();
}));
}

/// <summary>
/// If no child named "messageScreen" is in the current layer, the popup is only disposed.
/// </summary>
public virtual void _callback() {
UIContainer currentLayer = m_game.getUI().currentLayer;
MessageScreen messageScreen = (currentLayer.getChildBy("messageScreen") as MessageScreen);
if (messageScreen != null) {
messageScreen.showContentPanel(true);
}
dispose();
}

public virtual void updateMessage(System.Collections.Hashtable p_hash) {
// A null argument sends no request, and the labels keep their layout text.
if (p_hash != null) {
m_message = p_hash;
System.Collections.Hashtable param = new System.Collections.Hashtable();
param["userId"] = ((BaseUser)m_game.user).userId;
// The entry must contain messageId; it is parsed to an int for the request.
param["messageId"] = UnityScript.Lang.UnityBuiltins.parseInt(m_message["messageId"].ToString());
ServiceLayer.getService().getMessageDetailInfo(param, new ActionCallable<string>(delegate(string p_data) { MessageDetailPopup self = this;
self._requestCallback(p_data);
}));
}
}

private void _requestCallback(string p_data) {
System.Collections.Hashtable data = (MiniJSON.MiniJSON.jsonDecode(p_data) as System.Collections.Hashtable);
// Any missing link makes jsonResponse null, and the check below then skips the update, so bad
// replies leave the labels as they were.
System.Collections.Hashtable jsonResponse = null != data ? (data["jsonResponse"] as System.Collections.Hashtable) : null;
int code = null != jsonResponse ? UnityScript.Lang.UnityBuiltins.parseInt(jsonResponse["statusCode"].ToString()) : 0;
if (jsonResponse != null && code == ServiceLayer.SERVER_SUCCESS) {
System.Collections.Hashtable response = (jsonResponse["response"] as System.Collections.Hashtable);
string title = string.Empty;
string sendDate = string.Empty;
string content = string.Empty;
string sender = string.Empty;
// Title and sendDate come from the stored list entry; content and sender come from the server
// response.
if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(null, m_message["title"]) != true) {
object obj = m_message["title"];
// Values that are not strings, such as a numeric date, are coerced to string before the cast.
if (!(obj is string)) { obj=Boo.Lang.Runtime.RuntimeServices.Coerce(obj, typeof(string)); }
title = ((string)obj);
}
if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(null, m_message["sendDate"]) != true) {
object obj = m_message["sendDate"];
if (!(obj is string)) { obj=Boo.Lang.Runtime.RuntimeServices.Coerce(obj, typeof(string)); }
sendDate = ((string)obj);
}
if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(null, response["content"]) != true) {
object obj = response["content"];
if (!(obj is string)) { obj=Boo.Lang.Runtime.RuntimeServices.Coerce(obj, typeof(string)); }
content = ((string)obj);
}
if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(null, response["sender"]) != true) {
object obj = response["sender"];
if (!(obj is string)) { obj=Boo.Lang.Runtime.RuntimeServices.Coerce(obj, typeof(string)); }
sender = ((string)obj);
}
m_titleLbl.text = title;
m_senderLbl.text = sender;
m_dateLbl.text = sendDate;
// Blank or whitespace-only content leaves the content label's previous text in place.
if (content != (string)null && content.Trim() != string.Empty) {
m_contentLbl.text = content;
}
}
}

/// <summary>
/// Drops the label and data references after the base teardown.
/// </summary>
override public void dispose() {
base.dispose();
m_swipePane = null;
m_message = null;
m_titleLbl = null;
m_contentLbl = null;
m_senderLbl = null;
m_dateLbl = null;
}
}
