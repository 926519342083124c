/*
 * Shows a settings popup with three slide switches: sound, music and keep-online. The sound and
 * music switches flip the SoundManager singleton's mute flags. The keep-online switch flips
 * m_game.canDark and the game's screen-darkening setting. Clicking the dimmed background disposes
 * the popup. A thanks button fills a list popup from the Data/thanksWords JSON asset, one row per
 * "lines" entry. On dispose, canDark is copied into the SoundManager before its config is saved,
 * so all three settings are stored together.
 */
using System;
using System.Collections;

using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;
using Boo.Lang.Runtime;
using MiniJSON;

[Serializable]
public class SystemSettingScreen : UIContainer
{
	private Game m_game;

	private AnimationWordsPopup m_thanksWordsPopup;

	public SystemSettingScreen(Game p_game)
		: base(true)
	{
		m_game = p_game;
		parseFile("UIData/SystemSettingScreen");
		name = "systemSettingScreen";
		setupLocal();
		_addListener();
	}

	private void setupLocal()
	{
		UIImage uIImage = getView("soundContainer") as UIImage;
		UIImage uIImage2 = getView("musicContainer") as UIImage;
		UIImage uIImage3 = getView("keepOnlineContainer") as UIImage;
		bool soundsMuted = SoundManager.getInstance().soundsMuted;
		bool musicMuted = SoundManager.getInstance().musicMuted;
		SlideButton soundButton = new SlideButton(m_game, soundsMuted, "soundSlideButton", new ActionCallback(turnOnSound), new ActionCallback(turnOffSound));
		SlideButton musicButton = new SlideButton(m_game, musicMuted, "musicSlideButton", new ActionCallback(turnOnMusic), new ActionCallback(turnOffMusic));
		// The keep-online switch starts from m_game.canDark; its on callback disables darkening
		// and its off callback restores it.
		SlideButton keepOnlineButton = new SlideButton(m_game, m_game.canDark, "keepOnlineButton", new ActionCallback(keepOnline), new ActionCallback(defaultOnline));
		uIImage.addElement(soundButton);
		uIImage2.addElement(musicButton);
		uIImage3.addElement(keepOnlineButton);
		soundButton.refreshPosition();
		musicButton.refreshPosition();
		keepOnlineButton.refreshPosition();
	}

	protected virtual void _addListener()
	{
		UIButton uIButton = getView("screenBG") as UIButton;
		UIImage uIImage = getView("BGColor") as UIImage;
		// The background color is drawn at 30% opacity, and clicking the full-screen background
		// button closes the popup.
		uIImage.alpha = 0.3f;
		uIButton.addClickCallback((ICallable)new ActionCallback(dispose));
		(getView("thankBtn") as UIButton).addClickCallback((ICallable)new ButtonCallback(showThanksAnimationWords));
	}

	private void markUs()
	{
		UnityEngine.Debug.Log("Mark us.");
		Application.OpenURL("itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=APP_STORE_ID");
	}

	private void showThanksAnimationWords(UIButton p_button)
	{
		string text = (Resources.Load("Data/thanksWords") as TextAsset).text;
		Hashtable hashtable = MiniJSON.MiniJSON.jsonDecode(text) as Hashtable;
		AnimationWordsPopup animationWordsPopup = (AnimationWordsPopup)(object)m_game.getUI().showScreenOver(59);
		// Kept for drawLineElement, which reaches the list through this popup while the list draws
		// its rows.
		m_thanksWordsPopup = animationWordsPopup;
		// Expects a "lines" array in the JSON; each element becomes one row's data.
		UnityScript.Lang.Array array = (UnityScript.Lang.Array)(System.Array)(hashtable["lines"] as ArrayList).ToArray();
		UISwipeListVertical uISwipeListVertical = animationWordsPopup.getView("lines") as UISwipeListVertical;
		uISwipeListVertical.data = array;
		uISwipeListVertical.callback = new ListDrawCallback(drawLineElement);
		uISwipeListVertical.draw();
		animationWordsPopup.addCloseCallback((ICallable)null);
	}

	private void drawLineElement(object p_data, int p_set, int p_index)
	{
		UISwipeListVertical uISwipeListVertical = m_thanksWordsPopup.getView("lines") as UISwipeListVertical;
		// Label names combine field, set and index; for example, set 1 and index 2 give "qq.1,2".
		UILabel teamNameLabel = (UILabel)(object)uISwipeListVertical.getView("teamName." + p_set + "," + p_index);
		UILabel qqLabel = (UILabel)(object)uISwipeListVertical.getView("qq." + p_set + "," + p_index);
		UILabel nickNameLabel = (UILabel)(object)uISwipeListVertical.getView("nickName." + p_set + "," + p_index);
		Hashtable line = p_data as Hashtable;
		object teamName = line["teamName"];
		// Non-string JSON values are coerced so the label always receives a string.
		if (!(teamName is string))
		{
			teamName = RuntimeServices.Coerce(teamName, typeof(string));
		}
		teamNameLabel.text = (string)teamName;
		object qq = line["qq"];
		if (!(qq is string))
		{
			qq = RuntimeServices.Coerce(qq, typeof(string));
		}
		qqLabel.text = (string)qq;
		object nickName = line["nickName"];
		if (!(nickName is string))
		{
			nickName = RuntimeServices.Coerce(nickName, typeof(string));
		}
		nickNameLabel.text = (string)nickName;
	}

	public virtual void turnOnSound()
	{
		SoundManager.getInstance().soundsMuted = false;
	}

	public virtual void turnOffSound()
	{
		SoundManager.getInstance().soundsMuted = true;
	}

	public virtual void turnOnMusic()
	{
		SoundManager.getInstance().musicMuted = false;
	}

	public virtual void turnOffMusic()
	{
		SoundManager.getInstance().musicMuted = true;
	}

	public virtual void keepOnline()
	{
		// Keeps the field and the game's darkening setting in step; dispose copies this field into
		// the saved config.
		m_game.canDark = false;
		m_game.setScreenCanDarken(false);
	}

	public virtual void defaultOnline()
	{
		m_game.canDark = true;
		m_game.setScreenCanDarken(true);
	}

	public override void dispose()
	{
		// Copied before saveConfig so the keep-online choice is saved with the sound settings.
		SoundManager.getInstance().canDark = m_game.canDark;
		base.dispose();
		SoundManager.getInstance().saveConfig();
	}
}
