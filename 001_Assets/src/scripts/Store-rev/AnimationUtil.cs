/*
 * Shows what a reward gave the player. If asked, and there are cards, a card reveal animation
 * plays first. Then an info popup lists each reward with a positive count, and p_callback, when
 * given, is attached to that popup.
 */
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class AnimationUtil
{
	public static void showRewardPopup(GameMain p_game, bool p_revealCards, Boo.Lang.ICallable p_callback, Hashtable p_rewards)
	{
		Array cards = p_rewards[RewardType.Cards] as Array;
		// The animation calls this method again when it is disposed, with p_revealCards false, so
		// the popup follows and the reveal is not repeated.
		if (p_revealCards && cards.length > 0)
		{
			StoreRevealAnimation reveal = new StoreRevealAnimation(p_game);
			p_game.getUI().overLayer.addElement(reveal);
			reveal.startAnimation(cards, 0, 0, false, false);
			reveal.addDisposeFunction(new Callback0(() => showRewardPopup(p_game, false, p_callback, p_rewards)));
			return;
		}

		string content = Localization.getString("TXT_REWARD_RECEIVE_SUCCESS");
		if (cards.length > 0)
			content += "\n" + Localization.getString("TXT_REWARD_CARDS") + " +" + cards.length;
		// types and keys are parallel arrays, and entry i's count is shown with text keys[i].
		// Example: 50 coins and 0 diamonds add the coins line with +50 and no diamond line.
		RewardType[] types = { RewardType.RewardCoins, RewardType.RewardDiamond, RewardType.RewardBoosts, RewardType.RewardLoudspeaker, RewardType.RewardBless, RewardType.RewardEnergy, RewardType.Contribution };
		string[] keys = { "TXT_REWARD_COINS", "TXT_REWARD_DIAMOND", "TXT_REWARD_BOOSTS", "TXT_REWARD_LOUDSPEAKER", "TXT_REWARD_BLESS", "TXT_REWARD_ENERGY", "TXT_REWARD_CONTRIBUTION" };
		for (int i = 0; i < types.Length; i++)
		{
			int count = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(p_rewards[types[i]]);
			if (count > 0)
				content += "\n" + Localization.getString(keys[i]) + " +" + count;
		}
		InfoPopup popup = p_game.getUI().showScreenOver((int)UIScreen.InfoPopup) as InfoPopup;
		popup.showIcon(false);
		popup.setContent(content);
		// Without a callback, the popup just closes.
		if (null != p_callback)
			popup.addCallback(p_callback);
	}
}
