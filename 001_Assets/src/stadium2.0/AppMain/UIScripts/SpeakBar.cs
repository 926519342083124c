/*
 * Fetches speaker and consume messages from the server, stores them on the user's club, and shows
 * them one at a time in a label that fades out and back in. update drives two countdowns. While
 * m_start is set, a rotation runs every 4 seconds. When getNext finds every queue empty, it sets
 * startTime, and update then runs an 80-second countdown. After that, the next getNext refetches
 * from the server and pauses the bar. Messages added through insertMessage take priority over
 * server messages. A successful fetch restarts showing through the speak bar that the UI holds.
 */
using System;
using Boo.Lang;

[System.Serializable]
public class SpeakBar : UIContainer {
	GameMain m_game; // game main method

	UILabel m_contentLabel;	
	UIImage m_speaker;

	/// <summary>
	/// Gap in pixels between the speaker icon and the left edge of the label.
	/// </summary>
	private int PADDING = 10;

	/// <summary>
	/// Seconds between rotations.
	/// </summary>
	private int INTERVAL = 4;
	/// <summary>
	/// Seconds to wait after every queue runs out before fetching again.
	/// </summary>
	private int INTERVAL2 = 80;

	/// <summary>
	/// Source codes kept in m_from. The icon is shown for speaker and user messages and hidden for
	/// consume messages.
	/// </summary>
	private int FROM_SPEAKER = 1;
	private int FROM_CONSUME = 2;
	private int FROM_USER = 3;

	/// <summary>
	/// True when no fade is running. doRotation will not start a new cycle while this is false.
	/// </summary>
	private bool m_done = true;

	/// <summary>
	/// Time of the last decrement for each countdown, used to subtract the real elapsed time.
	/// </summary>
	private System.DateTime m_now;
	private System.DateTime m_now2;

	private System.TimeSpan m_timeleft;
	private System.TimeSpan m_timeleft2;

	private bool m_start = false;
	private int m_from = 0;

	/// <summary>
	/// Set by getNext when nothing is left to show; while it is set, update runs the 80-second
	/// countdown.
	/// </summary>
	private bool startTime = false;

	private bool m_isAfter80s = false;

	private bool m_callFinished = false;
	private HttpRequest m_call;

	/// <summary>
	/// Messages added locally. Entries are never removed; m_proMessageFetch is a read cursor that
	/// only moves forward.
	/// </summary>
	private UnityScript.Lang.Array m_proMessage;
	private int m_proMessageFetch = 0;

	public SpeakBar (GameMain p_game, bool p_first) : base(true){
		m_game = p_game;
		this.name = "speakBar";
		// The layout must be parsed before _setupLocal, which looks up the "content" and
		// "speakerImage" views. getData runs last because it may start showing at once.
		this.parseFile("UIData/SpeakBar");
		_setupLocal ();
		getData (p_first);
	}

	private void _setupLocal () {
		m_contentLabel = this.getView("content") as UILabel;
		m_speaker = this.getView("speakerImage") as UIImage;
		showSpeakerIcon (false);		
		m_done = true;

		m_now = DateTime.Now;
		m_now2 = DateTime.Now;

		// Starting from zero makes the first isAfter4s check that sees the time change return
		// true, so the first rotation comes right after startShow.
		m_timeleft = DateConverter.instance ().convertToTimeSpanInterval(0);
		m_timeleft2 = DateConverter.instance ().convertToTimeSpanInterval(INTERVAL2);

		m_start = false;
		m_callFinished = false;
        startTime = false;
        m_isAfter80s = false;
        
		m_proMessage = new UnityScript.Lang.Array ();
		m_proMessageFetch = 0;

		this.visible = false;
	}

	/**
	 * get data from server
	 * Follow by two conditions
	 *   1. get data once when screen load
	 *   2. get data again every 80seconds
	 */
	private void getData (bool p_first) {
		// If the club still holds unread messages, showing simply resumes. Otherwise the bar
		// pauses during a match, or outside a match it fetches, passing the first flag through the
		// shared BaseService.apiData.
		if(!m_game.user.club.hasRemainMessage()) {
			if(m_game.getMatch ().isInGame()) {
				this.pauseShow ();
			} else	{
				BaseService.apiData.Clear ();
				BaseService.apiData["first"] = p_first;
				getSpeakMessage ();
			}
		} else {				
			this.startShow ();
		}
	}

	private void getSpeakMessage () {
		bool first = true;
		System.Collections.Hashtable param = new System.Collections.Hashtable ();
		// On a later fetch (first is false), lastDate is sent so that only messages after the
		// previous response's date are requested.
		if(bool.Parse(BaseService.apiData["first"].ToString ()) != first) {
			//get message after lastdate
			param["lastDate"] = m_game.user.club.speakLastDate;
		} 
		param["userId"] = m_game.user.userId;
		m_callFinished = false;
		// The request is kept so that update can dispose it once onGetMessage sets m_callFinished.
		m_call = ServiceLayer.getService ().getSpeakerMessage(param, new CallableAction(onGetMessage));
	}

	/// <summary>
	/// Expects the shape jsonResponse → {statusCode, response → {chatRoomMessageListVo.messageList,
	/// messageResponseVo.consumeMessage, date}}. Each club list is replaced only when its key is
	/// present. The date becomes speakLastDate for the next fetch. On failure, showing still
	/// restarts so that any queued messages play. m_callFinished is set last in both branches.
	/// </summary>
	private void onGetMessage (string p_string) {  
		System.Collections.Hashtable jsonResponse = MiniJSON.MiniJSON.jsonDecode (p_string) as System.Collections.Hashtable;
        System.Collections.Hashtable data = jsonResponse["jsonResponse"] as System.Collections.Hashtable;
		System.Collections.Hashtable response = data["response"] as System.Collections.Hashtable;	
        int statusCode = UnityScript.Lang.UnityBuiltins.parseInt(data["statusCode"].ToString ());
		
		// read server info and set every message in list
        if((statusCode == ServiceLayer.SERVER_SUCCESS && ((object)null) != ((object)response))) 
        {
			// get messageList
			System.Collections.Hashtable chatRoomMessageListVo = response["chatRoomMessageListVo"] as System.Collections.Hashtable;

			if (((object)(chatRoomMessageListVo["messageList"])) != ((object)(null))) { 
				m_game.user.club.speakerMessage = (chatRoomMessageListVo["messageList"] as System.Collections.ArrayList).ToArray();
			}
			
			// get consumeMessage
			System.Collections.Hashtable messageResponseVo = response["messageResponseVo"] as System.Collections.Hashtable;
			
			if (((object)(messageResponseVo["consumeMessage"])) != ((object)(null))) { 
				m_game.user.club.consumeMessage = (messageResponseVo["consumeMessage"] as System.Collections.ArrayList).ToArray();
			}
				
			m_game.user.club.speakLastDate = long.Parse(response["date"].ToString ());
			// get data successfully
			SpeakBar speakBar = m_game.getUI().getSpeakBar();
			if (speakBar != null) speakBar.startShow();
        } else {
			this.startShow ();
        }
		m_callFinished = true;
	}

	private void setSpeakerIconPos () {
		float x = m_contentLabel.x;
		// For example, a label at x 200 and an icon 30 wide give an icon x of 200 - (30 + 10) =
		// 160.
		m_speaker.x = x - (m_speaker.width + PADDING);
	}

	private void showSpeakerIcon (bool p_show) {
		m_speaker.visible = p_show;
	}

	private void doRotation () {
		if (m_done) {
			m_done = false;
			this.visible = true;
			float prevTime = 0.5f;
	 		// Fades to alpha 0 over 0.5 seconds, then takes the next message. If there is none, it
	 		// only marks done, so the bar stays faded. Otherwise it sets the text, re-docks the
	 		// label, sets the icon, and fades back to 1 over 0.5 seconds before marking done. A
	 		// full cycle of about 1 second fits inside the 4-second interval.
	 		this.tweenTo(
				prevTime, 0,
				new Hash[] { new Hash { { "target", TargetVar.alpha }, { "value", 0f } } },
				new CallableAction(() => {					
					string newMsg = this.getNext ();
					if (newMsg == string.Empty) {
						this.done ();
					} else {
						m_contentLabel.text = newMsg;
						m_contentLabel.resetDock();
                        if (m_from == FROM_SPEAKER|| m_from == FROM_USER) {
							this.setSpeakerIconPos();
							this.showSpeakerIcon(true);
						} else {
							this.showSpeakerIcon(false);
						}
						this.tweenTo(
							prevTime, 0,
							new Hash[] { new Hash { { "target", TargetVar.alpha }, { "value", 1f } } },
							new CallableAction(done),
							0
						);
					}
				}),
				0
			);
		}
	}

	private void done () {
		m_done = true;
	}

	private string getNext () {
		string msg = string.Empty;
		ClubVo club = m_game.user.club;

		// Priority order is local messages, then speaker messages, then consume messages. An empty
		// string means nothing was available.
		if (this.hasProMessageRemain ()) {
			msg = getFromProMessage ();
			m_from = FROM_USER;
		} else if (club.hasSpeakRemain ()) {			
			msg = club.getFromSpeakMessage ();
			m_from = FROM_SPEAKER;
		} else if (club.hasConsumeRemain ()) {		
			msg = club.getFromConsumeMessage ();
			m_from = FROM_CONSUME;
		} else { // don't have any message	get new message data after 80s
			startTime = true;
			// m_isAfter80s becomes true only after the 80-second countdown that startTime enabled
			// has expired. pauseShow comes after getData, so any startShow made inside getData is
			// overridden until a later startShow.
			if (m_isAfter80s) {	// go to server
				startTime = false;
				m_isAfter80s = false;
				this.getData (false);
				this.pauseShow ();
			}
		}		
		return msg;
	}

	public virtual void startShow () {
		m_start = true;
	}

	public virtual void pauseShow () {
		m_start = false;
	}

	public virtual void insertMessage (string p_message) {
		m_proMessage.Add (p_message);
	}

	/// <summary>
	/// Returns the next unread local message and advances the cursor, or returns an empty string
	/// once all have been read.
	/// </summary>
	public virtual string getFromProMessage () {
		string msg = string.Empty;
		if (m_proMessageFetch < m_proMessage.length) {
			msg = m_proMessage[m_proMessageFetch].ToString ();
			m_proMessageFetch ++;
		}
		return msg;
	}

	public virtual bool hasProMessageRemain () {
		return m_proMessageFetch < m_proMessage.length;
	}

	/// <summary>
	/// Counts down by subtracting the wall-clock time between calls. For example, with 0.3 seconds
	/// left and 0.5 seconds elapsed, m_timeleft becomes -0.2 and the call returns false. The next
	/// call with a changed time reloads 4 seconds and returns true.
	/// </summary>
	private bool isAfter4s () {
		DateTime now = System.DateTime.Now;
		System.TimeSpan diff = new System.TimeSpan();
		if (now != m_now) {
			if (m_timeleft.TotalSeconds > 0) {
				diff = now - m_now;
				m_timeleft -= diff;
				m_now = now;
			} else {	// set time setting
				m_timeleft = DateConverter.instance ().convertToTimeSpanInterval(INTERVAL);
				return true;
			}
		}
		return false;
	}

	private bool isAfter80s () {
		DateTime now = System.DateTime.Now;
		System.TimeSpan diff = new System.TimeSpan();
		if (now != m_now2) {
			if (m_timeleft2.TotalSeconds > 0) {
				diff = now - m_now2;
				m_timeleft2 -= diff;
				m_now2 = now;
			} else {	// set time setting
				// Clearing startTime stops update from calling this again. The true result then
				// stays in m_isAfter80s until getNext uses it.
				startTime = false;
				m_timeleft2 = DateConverter.instance ().convertToTimeSpanInterval(INTERVAL2);				
				return true;
			}
		}
		return false;
	}

	public override void update () {
		base.update ();

		if (m_start && this.isAfter4s ())
			doRotation ();

		// Once the callback has run, the stored request is disposed.
		if (m_callFinished && m_call != null)
			m_call.dispose ();
		
		// The value is overwritten each tick while startTime is set. It can only stick at true,
		// because a true result also clears startTime.
		if (startTime) 
			m_isAfter80s = this.isAfter80s ();
	}
}
