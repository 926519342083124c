/*
 * Shows the end-of-match reward screen, credits the rewards it lists to the user, and routes the
 * player onward when the screen is tapped. The constructor picks the reward table from the match's
 * end-of-match data and runs _setup, or _setupPvp for PvP and club PvP, which calls _setup first
 * and then lays its own totals over the shared labels. Tapping the background goes through
 * clickScreen to a fight-again prompt, a card-reward popup or gotoPrev, which clears the
 * end-of-match data and hands control to the next game state. The star, level-up and skill-unlock
 * effects are chained through tween callbacks.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class MatchRewardScreen : UIWindow
{
	private GameMain m_game;
	private Match match;
	private UserV2 user;
	private Wallet wallet;
	private string m_shareText;
	/// <summary>
	/// Reward table read by both setup paths. For PvP it is the whole end-of-match table, otherwise
	/// its "matchReward" entry.
	/// </summary>
	private System.Collections.Hashtable matchReward;
	private System.Collections.Hashtable levelUpReward;
	private System.Collections.Hashtable championReward;
	/// <summary>
	/// Read from the end-of-match "matchStatus" entry. It stays 0 when that entry is absent, which
	/// matches none of the 3, 5 or 6 cases that show a champion popup.
	/// </summary>
	private int matchStatus;
	/// <summary>
	/// Written by _setup and read by _setupPvp, so _setup has to run first for the PvP coin total
	/// to include level-up coins.
	/// </summary>
	private int m_levelUpCoins;
	private UILabel teamLevelTitle;
	private UILabel teamLevelLabel;
	private UILabel levelUpLabel;
	private UIButton m_shareButton;
	private UICardV2 m_rewardCard;
	private UIContainer m_matchCardRewardWrap;
	/// <summary>
	/// Set when a card or mysterious card is shown. runLeagueAnima clears it.
	/// </summary>
	private bool leagueAnimation;
	/// <summary>
	/// Set only when the champion reward carries a player card. It also stops the league share text
	/// from being added.
	/// </summary>
	private bool championAnimation;
	private bool m_hasChampcionReward;
	private CardRewardPopUp m_cardReward;
	private bool m_showCardReward;
	private bool m_fte;
	/// <summary>
	/// Allows the fight-again prompt on the first tap. showFightAgain clears it so the prompt
	/// appears once.
	/// </summary>
	private bool m_showFightAgain;
	private int m_fightAgainEnergy;
	private int m_fightAgainDiamond;
	/// <summary>
	/// Static and shared by every instance. fightAgain reads it as the opponent for a rematch and
	/// resets it to 0 after each attempt.
	/// </summary>
	[NonSerialized]
	public static int s_opponentId;

	/// <summary>
	/// The layout file is parsed before anything else, because both setup paths look up views by
	/// name from it.
	/// </summary>
	public MatchRewardScreen(GameMain p_game) : base()
	{
		this.m_game = p_game;
		((UIContainer)this).parseFile("UIData/MatchRewardScreen");
		this.match = this.m_game.getMatch();
		this.user = this.m_game.user;
		this.wallet = ((User)this.user).wallet;
		// PvP rewards sit at the top level of the end-of-match table, while league rewards are
		// nested under "matchReward".
		if (this.match.isPvp || this.match.isClubPvp)
		{
			this.matchReward = this.match.endMatchVo;
			this._setupPvp();
		}
		else
		{
			this.matchReward = (this.match.endMatchVo[(object)"matchReward"] as System.Collections.Hashtable);
			this._setup();
		}
	}

	/// <summary>
	/// Runs the league setup first, which credits base coins and exp, reads level-up and champion
	/// rewards and wires the tap handler. It then overwrites the coin labels with PvP totals and
	/// adds fans, cups, fight-again and club-gift data.
	/// </summary>
	private void _setupPvp()
	{
		this._setup();
		UIContainer fansWrap = (object)((UIContainer)this).getView("fansWrap") as UIContainer;
		UILabel fansLabel = (object)((UIContainer)this).getView("fansLabel") as UILabel;
		UIContainer cupWrap = (object)((UIContainer)this).getView("cupWrap") as UIContainer;
		UILabel cupLabel = (object)((UIContainer)this).getView("cupLabel") as UILabel;
		UILabel coinsLabel = (object)((UIContainer)this).getView("coinsLabel") as UILabel;
		UILabel fansSum = (object)((UIContainer)this).getView("fansSum") as UILabel;
		UILabel cupSum = (object)((UIContainer)this).getView("cupSum") as UILabel;
		UILabel coinsSum = (object)((UIContainer)this).getView("coinsSum") as UILabel;
		UIImage clubGiftImage = (object)((UIContainer)this).getView("clubGiftImage") as UIImage;
		UILabel giftNumLabel = (object)((UIContainer)this).getView("giftNumLabel") as UILabel;
		((UIContainer)clubGiftImage).visible = false;
		int fansTotal = 0;
		int cupsTotal = 0;
		string fansText = string.Empty;
		string cupsText = string.Empty;
		int fans;
		// A missing key counts as zero. This null-then-parse pattern repeats for every numeric
		// reward entry.
		if (RuntimeServices.EqualityOperator(null, this.matchReward[(object)"fans"]))
		{
			fans = 0;
		}
		else
		{
			fans = UnityBuiltins.parseInt(this.matchReward[(object)"fans"].ToString());
		}
		if (fans > 0)
		{
			((UIContainer)fansWrap).visible = true;
			((UIContainer)fansLabel).visible = true;
			fansTotal += fans;
		}
		// The fan label shows the base fans even when they are zero. Only the sum and wrap
		// visibility depend on fans being positive.
		fansText = RuntimeServices.op_Addition(fansText, RuntimeServices.op_Addition(fans, string.Empty));
		int bonusFans;
		if (RuntimeServices.EqualityOperator(null, this.matchReward[(object)"bonusFans"]))
		{
			bonusFans = 0;
		}
		else
		{
			bonusFans = UnityBuiltins.parseInt(this.matchReward[(object)"bonusFans"].ToString());
		}
		if (bonusFans > 0)
		{
			((UIContainer)fansWrap).visible = true;
			fansTotal += bonusFans;
		}
		else
		{
			// Negative bonus values are dropped here, so they never reduce fansTotal or the user's
			// fans.
			bonusFans = 0;
		}
		fansSum.text = RuntimeServices.op_Addition(fansTotal, string.Empty);
		fansText = RuntimeServices.op_Addition(fansText, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("<color=#0e539d> +", Localization.getString("TXT_REWARD_PLUS")), " "), bonusFans), "</color>"));
		fansLabel.text = fansText;
		int cups;
		if (RuntimeServices.EqualityOperator(null, this.matchReward[(object)"cups"]))
		{
			cups = 0;
		}
		else
		{
			cups = UnityBuiltins.parseInt(this.matchReward[(object)"cups"].ToString());
			((UIContainer)cupWrap).visible = true;
		}
		// Cups may be negative, but the user's honor is not allowed to drop below zero. With honor
		// 5 and cups -8, cupsTotal becomes -5 and honor ends at 0.
		if (this.user.honor + cups >= 0)
		{
			cupsText = RuntimeServices.op_Addition(cupsText, RuntimeServices.op_Addition(cups, string.Empty));
			cupsTotal += cups;
		}
		else
		{
			cupsText = RuntimeServices.op_Addition(cupsText, RuntimeServices.op_Addition(0 - this.user.honor, string.Empty));
			cupsTotal += 0 - this.user.honor;
		}
		cupSum.text = RuntimeServices.op_Addition(cupsTotal, string.Empty);
		// The cups label always shows a bonus of 0.
		cupsText = RuntimeServices.op_Addition(cupsText, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("<color=#0e539d> +", Localization.getString("TXT_REWARD_PLUS")), " "), 0), "</color>"));
		cupLabel.text = cupsText;
		int coins;
		if (RuntimeServices.EqualityOperator(null, this.matchReward[(object)"coins"]))
		{
			coins = 0;
		}
		else
		{
			coins = UnityBuiltins.parseInt(this.matchReward[(object)"coins"].ToString());
		}
		// Base coins were already added to the wallet by _setup. Here they only feed the total and
		// the label.
		int coinsTotal = 0;
		string coinsText = string.Empty;
		coinsText = RuntimeServices.op_Addition(coinsText, coins.ToString());
		coinsTotal += coins;
		int bonusCoins;
		if (RuntimeServices.EqualityOperator(null, this.matchReward[(object)"bonusCoins"]))
		{
			bonusCoins = 0;
		}
		else
		{
			bonusCoins = UnityBuiltins.parseInt(this.matchReward[(object)"bonusCoins"].ToString());
		}
		if (bonusCoins > 0)
		{
			coinsTotal += bonusCoins;
		}
		if (this.m_levelUpCoins > 0)
		{
			coinsTotal += this.m_levelUpCoins;
		}
		coinsSum.text = RuntimeServices.op_Addition(coinsTotal, string.Empty);
		// The label's bonus part is the level-up coins plus the PvP bonus coins. For example, 100
		// base, 20 bonus and 50 level-up coins give a label of "100 + 70" and a sum of 170.
		// Champion coins from _setup are left out of this PvP total.
		coinsText = RuntimeServices.op_Addition(coinsText, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("<color=#0e539d> +", Localization.getString("TXT_REWARD_PLUS")), " "), this.m_levelUpCoins + bonusCoins), "</color>"));
		coinsLabel.text = coinsText;
		// Honor moves by the clamped cupsTotal, not by the raw cups value.
		this.user.honor = this.user.honor + cupsTotal;
		if (!RuntimeServices.EqualityOperator(null, this.matchReward[(object)"pvpGroup"]))
		{
			this.user.pvpGroup = UnityBuiltins.parseInt(this.matchReward[(object)"pvpGroup"].ToString());
		}
		// Fans gained are added and then capped at maxFans.
		this.user.fans.currFans = this.user.fans.currFans + (fans + bonusFans);
		if (this.user.fans.currFans > this.user.fans.maxFans)
		{
			this.user.fans.currFans = this.user.fans.maxFans;
		}
		// Only the bonus coins are credited here, because the base and level-up coins were
		// credited in _setup.
		this.wallet.addIGC(bonusCoins);
		this.wallet.sumIGC();
		// Replaces the league share text set by _setup with the PvP text, but only on a win. After
		// a loss the share button stays hidden.
		if (this.match.humanTeam.score > this.match.aiTeam.score)
		{
			string shareText = Localization.getString("TXT_SHARE_PVPWIN");
			shareText = shareText.Replace("{teamName}", this.user.teamVo.teamName);
			shareText = shareText.Replace("{myScore}", RuntimeServices.op_Addition(this.match.humanTeam.score, string.Empty));
			shareText = shareText.Replace("{oppScore}", RuntimeServices.op_Addition(this.match.aiTeam.score, string.Empty));
			shareText = shareText.Replace("{oppTeamName}", ((User)this.user).nextOpponent.teamName);
			shareText = shareText.Replace("{fansNum}", RuntimeServices.op_Addition(fans + bonusFans, string.Empty));
			this.m_shareText = shareText;
		}
		// Fight-again needs both a diamond price and an energy price. If the player can't afford
		// the diamond price, the flag is cleared and an info popup is shown at once.
		if (!RuntimeServices.EqualityOperator(null, this.matchReward[(object)"strongDiamond"]) && !RuntimeServices.EqualityOperator(null, this.matchReward[(object)"strongEnergy"]))
		{
			this.m_fightAgainDiamond = Int32.Parse(this.matchReward[(object)"strongDiamond"].ToString());
			this.m_fightAgainEnergy = Int32.Parse(this.matchReward[(object)"strongEnergy"].ToString());
			if (this.wallet.diamond >= this.m_fightAgainDiamond)
			{
				this.m_showFightAgain = true;
			}
			else
			{
				this.m_showFightAgain = false;
				InfoPopup infoPopup = (object)this.m_game.getUI().showScreenOver(41) as InfoPopup;
				((BasePopup)infoPopup).showIcon(false);
				((BasePopup)infoPopup).setContent(Localization.getString("钻石数量不足，你无力再虐对手"));
			}
		}
		// A positive club gift count shows the gift image with the count appended.
		if (!RuntimeServices.EqualityOperator(null, this.matchReward[(object)"bonusCount"]))
		{
			int bonusCount = Int32.Parse(this.matchReward[(object)"bonusCount"].ToString());
			if (bonusCount > 0)
			{
				((UIContainer)clubGiftImage).visible = true;
				giftNumLabel.text = RuntimeServices.op_Addition(bonusCount, "个");
			}
		}
		// Analytics failures are only logged, so they can't stop the screen from opening.
		try
		{
			if (this.match.isClubPvp)
			{
				AeAgent._onEvent("match", "Club", "coins", coinsTotal.ToString());
			}
			else
			{
				AeAgent._onEvent("match", "PVP", "coins", coinsTotal.ToString());
			}
		}
		catch (Exception ex)
		{
			Debug.Log(ex);
		}
	}
	/// <summary>
	/// League setup, which the PvP setup also runs. It resets the panel views, plays the win or
	/// loss state, animates the stars and credits coins, exp, level-up and champion rewards. It
	/// then adds any reward card to the deck, shows champion popups for the end-of-league statuses
	/// and wires the background tap.
	/// </summary>
	private void _setup()
	{
		int championCoins = 0;
		UIContainer coinsWrap = (object)((UIContainer)this).getView("coinsWrap") as UIContainer;
		UIContainer expWrap = (object)((UIContainer)this).getView("expWrap") as UIContainer;
		UIContainer fansWrap = (object)((UIContainer)this).getView("fansWrap") as UIContainer;
		UIContainer cupWrap = (object)((UIContainer)this).getView("cupWrap") as UIContainer;
		UILabel coinsLabel = (object)((UIContainer)this).getView("coinsLabel") as UILabel;
		UILabel expLabel = (object)((UIContainer)this).getView("expLabel") as UILabel;
		UILabel coinsSum = (object)((UIContainer)this).getView("coinsSum") as UILabel;
		UILabel expSum = (object)((UIContainer)this).getView("expSum") as UILabel;
		this.m_matchCardRewardWrap = ((UIContainer)this).getView("matchCardRewardWrap") as UIContainer;
		UILabel labelCardTitle = (object)((UIContainer)this).getView("rewardCardTitle") as UILabel;
		UIRotateContainer mysteriousWrap = (object)((UIContainer)this).getView("mysteriousWrap") as UIRotateContainer;
		UILabel leagueInfoLabel = (object)((UIContainer)this).getView("leagueInfoLabel") as UILabel;
		UIImage infoBackground = (object)((UIContainer)this).getView("infoBG") as UIImage;
		UILabel teamNameLabel = (object)((UIContainer)this).getView("teamNameLabel") as UILabel;
		UIButton backgroundButton = (object)((UIContainer)this).getView("backgroundButton") as UIButton;
		UIImage cardBackground = (object)((UIContainer)this).getView("cardBG") as UIImage;
		this.m_rewardCard = ((UIContainer)this).getView("rewardCard") as UICardV2;
		this.m_shareButton = ((UIContainer)this).getView("shareButton") as UIButton;
		// Starts with the coin and exp panel visible and the card panel hidden.
		this.showCoinReward(true);
		((UIContainer)this.m_shareButton).visible = false;
		this.m_matchCardRewardWrap.visible = false;
		int stars = 0;
		// A draw counts as a loss here, since only a strictly higher human score plays the win
		// state.
		if (this.match.humanTeam.score > this.match.aiTeam.score)
		{
			SoundManager.getInstance().play("win");
			((UIContainer)((UIContainer)this).getView("loseImage") as UIImage).alpha = 0f;
			((UIContainer)this.m_shareButton).visible = true;
			string text = Localization.getString("TXT_SHARE_LEAGUEWIN");
			text = text.Replace("{teamName}", this.user.teamVo.teamName);
			text = text.Replace("{myScore}", RuntimeServices.op_Addition(this.match.humanTeam.score, string.Empty));
			text = text.Replace("{oppScore}", RuntimeServices.op_Addition(this.match.aiTeam.score, string.Empty));
			text = text.Replace("{oppTeamName}", ((User)this.user).nextOpponent.teamName);
			this.m_shareText = text;
			this.m_shareButton.addClickCallback(new ButtonCallable(onShare));
			// Club PvP defaults to 3 stars on a win and 0 on a loss. A "star" entry in the
			// end-of-match data overrides either default.
			if (this.match.isClubPvp)
			{
				stars = 3;
			}
		}
		else
		{
			((UIContainer)((UIContainer)this).getView("winImage") as UIImage).alpha = 0f;
			if (this.match.isClubPvp)
			{
				stars = 0;
			}
		}
		if (!RuntimeServices.EqualityOperator(null, this.match.endMatchVo[(object)"star"]))
		{
			stars = UnityBuiltins.parseInt(this.match.endMatchVo[(object)"star"].ToString());
		}
		UIRotateContainer starWrap1 = (object)((UIContainer)this).getView("starWrap1") as UIRotateContainer;
		((UIContainer)starWrap1).alpha = 0f;
		UIRotateContainer starWrap2 = (object)((UIContainer)this).getView("starWrap2") as UIRotateContainer;
		((UIContainer)starWrap2).alpha = 0f;
		UIRotateContainer starWrap3 = (object)((UIContainer)this).getView("starWrap3") as UIRotateContainer;
		((UIContainer)starWrap3).alpha = 0f;
		// The star conditions are cumulative. Three stars animate all three wraps, two stars
		// animate wraps 1 and 2, and one star animates only wrap 1. Any other value leaves all
		// three invisible. The second tween argument is staggered 0.4, 0.9 and 1.4 from star one
		// to star three.
		if (stars == 3)
		{
			Hash[] star3Tween = new Hash[3];
			star3Tween[0] = new Hash { { "target", TargetVar.scale }, { "value", 1 } };
			star3Tween[1] = new Hash { { "target", TargetVar.Y }, { "value", 303 } };
			star3Tween[2] = new Hash { { "target", TargetVar.alpha }, { "value", 1 } };
			((UIContainer)starWrap3).tweenTo(0.5f, 1.4f, star3Tween, 11);
		}
		if (stars == 3 || stars == 2)
		{
			Hash[] star2Tween = new Hash[3];
			star2Tween[0] = new Hash { { "target", TargetVar.scale }, { "value", 1 } };
			star2Tween[1] = new Hash { { "target", TargetVar.Y }, { "value", 303 } };
			star2Tween[2] = new Hash { { "target", TargetVar.alpha }, { "value", 1 } };
			((UIContainer)starWrap2).tweenTo(0.5f, 0.9f, star2Tween, 11);
		}
		if (stars == 3 || stars == 2 || stars == 1)
		{
			Hash[] star1Tween = new Hash[3];
			star1Tween[0] = new Hash { { "target", TargetVar.scale }, { "value", 1 } };
			star1Tween[1] = new Hash { { "target", TargetVar.Y }, { "value", 303 } };
			star1Tween[2] = new Hash { { "target", TargetVar.alpha }, { "value", 1 } };
			((UIContainer)starWrap1).tweenTo(0.5f, 0.4f, star1Tween, 11);
		}
		this.teamLevelLabel = (object)((UIContainer)this).getView("teamLevelLabel") as UILabel;
		this.teamLevelLabel.text = this.user.teamVo.level.ToString();
		teamNameLabel.text = this.user.teamVo.teamName;
		this.teamLevelTitle = (object)((UIContainer)this).getView("teamLevelTitle") as UILabel;
		int coins;
		if (RuntimeServices.EqualityOperator(null, this.matchReward[(object)"coins"]))
		{
			coins = 0;
		}
		else
		{
			coins = UnityBuiltins.parseInt(this.matchReward[(object)"coins"].ToString());
		}
		int coinsTotal = 0;
		string coinsText = string.Empty;
		coinsText = RuntimeServices.op_Addition(coinsText, coins.ToString());
		coinsTotal += coins;
		int exp;
		if (RuntimeServices.EqualityOperator(null, this.matchReward[(object)"exp"]))
		{
			exp = 0;
		}
		else
		{
			exp = UnityBuiltins.parseInt(this.matchReward[(object)"exp"].ToString());
		}
		int expTotal = 0;
		string expText = string.Empty;
		expText = RuntimeServices.op_Addition(expText, exp.ToString());
		expTotal += exp;
		((User)this.user).addExp(exp);
		((User)this.user).sumExp();
		this.wallet.addIGC(coins);
		this.wallet.sumIGC();
		// levelUpReward is only read from the end-of-match table. runLvAnima, and later showSkill,
		// rely on it holding a "level" entry.
		if (!RuntimeServices.EqualityOperator(null, this.match.endMatchVo[(object)"levelUpReward"]))
		{
			this.levelUpReward = (this.match.endMatchVo[(object)"levelUpReward"] as System.Collections.Hashtable);
		}
		if (!RuntimeServices.EqualityOperator(this.levelUpReward, null))
		{
			if (!RuntimeServices.EqualityOperator(null, this.levelUpReward[(object)"coins"]))
			{
				this.m_levelUpCoins = UnityBuiltins.parseInt(this.levelUpReward[(object)"coins"].ToString());
				if (this.m_levelUpCoins > 0)
				{
					coinsTotal += this.m_levelUpCoins;
					// Level-up coins are credited only when positive, but the value is kept in
					// m_levelUpCoins either way for the PvP total.
					this.wallet.addIGC(this.m_levelUpCoins);
					this.wallet.sumIGC();
				}
			}
			this.runLvAnima();
		}
		if (!RuntimeServices.EqualityOperator(null, this.match.endMatchVo[(object)"championReward"]))
		{
			this.championReward = (this.match.endMatchVo[(object)"championReward"] as System.Collections.Hashtable);
			// Tells the card-reward popup that a champion reward is present.
			this.m_hasChampcionReward = true;
		}
		if (!RuntimeServices.EqualityOperator(this.championReward, null))
		{
			if (!RuntimeServices.EqualityOperator(null, this.championReward[(object)"coins"]))
			{
				championCoins = UnityBuiltins.parseInt(this.championReward[(object)"coins"].ToString());
				coinsTotal += championCoins;
				this.wallet.addIGC(championCoins);
				this.wallet.sumIGC();
			}
			if (!RuntimeServices.EqualityOperator(null, this.championReward[(object)"playerCard"]))
			{
				this.championAnimation = true;
			}
		}
		coinsSum.text = RuntimeServices.op_Addition(coinsTotal, string.Empty);
		expSum.text = RuntimeServices.op_Addition(expTotal, string.Empty);
		// The exp label always shows a bonus of 0.
		expText = RuntimeServices.op_Addition(expText, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("<color=#0e539d> +", Localization.getString("TXT_REWARD_PLUS")), " "), 0), "</color>"));
		// The coin label bonus is level-up plus champion coins. _setupPvp overwrites this label on
		// the PvP path.
		coinsText = RuntimeServices.op_Addition(coinsText, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("<color=#0e539d> +", Localization.getString("TXT_REWARD_PLUS")), " "), this.m_levelUpCoins + championCoins), "</color>"));
		coinsLabel.text = coinsText;
		expLabel.text = expText;
		System.Collections.Hashtable playerCardVo = this.matchReward[(object)"playerCard"] as System.Collections.Hashtable;
		System.Collections.Hashtable gearCardVo = this.matchReward[(object)"gearCard"] as System.Collections.Hashtable;
		bool hasMysteriousCard = false;
		if (!RuntimeServices.EqualityOperator(null, this.match.endMatchVo[(object)"mysteriousCard"]))
		{
			hasMysteriousCard = Boolean.Parse(this.match.endMatchVo[(object)"mysteriousCard"].ToString());
		}
		Card card = null;
		// A player card takes priority over a gear card, so at most one card is added to the deck.
		if (!RuntimeServices.EqualityOperator(null, playerCardVo))
		{
			card = this.addCard(playerCardVo, null);
		}
		else
		{
			if (!RuntimeServices.EqualityOperator(null, gearCardVo))
			{
				card = this.addCard(gearCardVo, null);
			}
		}
		if (!RuntimeServices.EqualityOperator(null, card))
		{
			this.leagueAnimation = true;
			// The tier is used as an index into ColorUtility.TIER_COLOR.
			labelCardTitle.textColor = ColorUtility.TIER_COLOR[card.tier];
			this.m_rewardCard.assignCard(card);
			// The league share text is appended only when no champion card is due, so the champion
			// reward controls the share message.
			if (!this.championAnimation)
			{
				string leagueShareText = Localization.getString("TXT_SHARE_LEAGUEWIN2");
				string tierName = null;
				// Tiers 1 to 5 map to literal tier names. Any other tier leaves tierName null
				// before the replace.
				switch (card.tier)
				{
				case 1:
					tierName = "绿卡";
					break;
				case 2:
					tierName = "蓝卡";
					break;
				case 3:
					tierName = "红卡";
					break;
				case 4:
					tierName = "橙卡";
					break;
				case 5:
					tierName = "钻卡";
					break;
				}
				leagueShareText = leagueShareText.Replace("{tier}", tierName);
				leagueShareText = leagueShareText.Replace("{rewardCard}", card.name);
				this.m_shareText = RuntimeServices.op_Addition(this.m_shareText, leagueShareText);
			}
		}
		else
		{
			((UIContainer)cardBackground).visible = false;
		}
		// Layout rules: with no mysterious card, the mysterious wrap is hidden and any card
		// background shifts 20 right. With a mysterious card and no reward card, the wrap is
		// unrotated, shifted 35 left and counted as the shown card.
		if (!hasMysteriousCard)
		{
			((UIContainer)mysteriousWrap).alpha = 0f;
			if (this.leagueAnimation)
			{
				((UIContainer)cardBackground).x = ((UIElement)cardBackground).x + 20;
			}
		}
		else
		{
			if (!this.leagueAnimation)
			{
				this.leagueAnimation = true;
				((UIContainer)mysteriousWrap).rotation = 0f;
				((UIContainer)mysteriousWrap).x = ((UIElement)mysteriousWrap).x - 35;
			}
		}
		((UIContainer)infoBackground).visible = false;
		if (!RuntimeServices.EqualityOperator(null, this.match.endMatchVo[(object)"matchStatus"]))
		{
			this.matchStatus = UnityBuiltins.parseInt(this.match.endMatchVo[(object)"matchStatus"].ToString());
		}
		// Statuses 3, 5 and 6 clear the world map's selected league id and the info label, then
		// show a ChampionPopup with different text. Status 6 also replaces the share text with the
		// champion text.
		if (this.matchStatus == 3)
		{
			WorldMapScreen.s_selectLeagueId = 0;
			leagueInfoLabel.text = string.Empty;
			ChampionPopup championPopup = new ChampionPopup(this.m_game);
			championPopup.fixPos();
			championPopup.setContent(Localization.getString("TXT_ERS_2"));
			this.m_game.getUI().overLayer.addElement(championPopup);
		}
		else if (this.matchStatus == 5)
		{
			WorldMapScreen.s_selectLeagueId = 0;
			leagueInfoLabel.text = string.Empty;
			ChampionPopup championPopup = new ChampionPopup(this.m_game);
			championPopup.fixPos();
			championPopup.setContent(Localization.getString("TXT_ERS_3"));
			this.m_game.getUI().overLayer.addElement(championPopup);
		}
		else if (this.matchStatus == 6)
		{
			WorldMapScreen.s_selectLeagueId = 0;
			leagueInfoLabel.text = string.Empty;
			string championShareText = Localization.getString("TXT_SHARE_CHAMPION");
			championShareText = championShareText.Replace("{teamName}", this.user.teamVo.teamName);
			championShareText = championShareText.Replace("{leagueName}", ((User)this.user).currentLeagueInfo.leagueName);
			this.m_shareText = championShareText;
			ChampionPopup championPopup = new ChampionPopup(this.m_game);
			championPopup.fixPos();
			championPopup.setContent(Localization.getString("TXT_GET_CHAMPIN").Replace("{matchName}", ((User)this.user).currentLeagueInfo.leagueName));
			this.m_game.getUI().overLayer.addElement(championPopup);
		}
		backgroundButton.addClickCallback(new ActionCallback(clickScreen));
		// In the PvP flow this runs before _setupPvp's own visibility changes, so those can make
		// the fan or cup rows visible again.
		this.resetPos(this.match.isPvp);
		try
		{
			// Sent even when this setup is running as part of the PvP path, before _setupPvp sends
			// its own event.
			AeAgent._onEvent("match", "Season", "coins", coinsTotal.ToString());
		}
		catch (Exception ex)
		{
			Debug.Log(ex);
		}
	}

	/// <summary>
	/// Adds a card table to the user's deck and returns the Card the deck builds. When extra card
	/// states are given, the deck refreshes them afterwards.
	/// </summary>
	private Card addCard(System.Collections.Hashtable card, System.Collections.Hashtable ex)
	{
		Card result = ((User)this.user).deck.addCard(card);
		if (!RuntimeServices.EqualityOperator(ex, null))
		{
			((User)this.user).deck.refreshCardStates(ex);
		}
		return result;
	}

	/// <summary>
	/// For non-PvP layouts, moves coins into exp's slot and exp into the fans slot, then hides the
	/// fan and cup rows, closing the gap they leave.
	/// </summary>
	private void resetPos(bool p_isPvp)
	{
		if (p_isPvp)
		{
			return;
		}
		UIContainer coinsWrap = (object)((UIContainer)this).getView("coinsWrap") as UIContainer;
		UIContainer expWrap = (object)((UIContainer)this).getView("expWrap") as UIContainer;
		UIContainer fansWrap = (object)((UIContainer)this).getView("fansWrap") as UIContainer;
		UIContainer cupWrap = (object)((UIContainer)this).getView("cupWrap") as UIContainer;
		coinsWrap.y = ((UIElement)expWrap).y;
		expWrap.y = ((UIElement)fansWrap).y;
		fansWrap.visible = false;
		cupWrap.visible = false;
	}

	/// <summary>
	/// PvP and club PvP taps skip the card-reward popup. The fight-again prompt is offered only in
	/// plain PvP, while it is still allowed and outside every tutorial. A non-PvP tap hides this
	/// screen and opens the card-reward popup.
	/// </summary>
	private void clickScreen()
	{
		if (this.match.isClubPvp || this.match.isPvp)
		{
			if (this.match.isPvp && this.m_showFightAgain && TutorialController.isStatus(Tutorial.None))
			{
				this.showFightAgain();
				return;
			}
			this.gotoPrev();
			return;
		}
		((UIContainer)this).visible = false;
		this.showCardRewardPopup();
	}

	/// <summary>
	/// Takes the energy from the level-up reward only when it is positive. It then slides the old
	/// level label up by its own height while fading it out, and fades the new level in at the old
	/// y. With y 100 and height 30, the old label tweens to y 70.
	/// </summary>
	private void runLvAnima()
	{
		if (!RuntimeServices.EqualityOperator(this.levelUpReward[(object)"currentEnergy"], null))
		{
			int currentEnergy = UnityBuiltins.parseInt(this.levelUpReward[(object)"currentEnergy"].ToString());
			if (currentEnergy > 0)
			{
				((User)this.user).currEnergy = currentEnergy;
			}
		}
		int level = UnityBuiltins.parseInt(this.levelUpReward[(object)"level"].ToString());
		this.levelUpLabel = (object)((UIContainer)this).getView("levelUpLabel") as UILabel;
		((UIContainer)this.levelUpLabel).alpha = 0f;
		this.levelUpLabel.text = level.ToString();
		int levelY = (int)((UIElement)this.teamLevelLabel).y;
		int levelHeight = (int)((UIElement)this.teamLevelLabel).height;
		Hash[] hideTween = new Hash[2];
		hideTween[0] = new Hash { { "target", TargetVar.alpha }, { "value", 0f } };
		hideTween[1] = new Hash { { "target", TargetVar.Y }, { "value", levelY - levelHeight } };
		((UIContainer)this.teamLevelLabel).tweenTo(0.8f, 0.2f, hideTween);
		Hash[] showTween = new Hash[2];
		showTween[0] = new Hash { { "target", TargetVar.alpha }, { "value", 1f } };
		showTween[1] = new Hash { { "target", TargetVar.Y }, { "value", levelY } };
		((UIContainer)this.levelUpLabel).tweenTo(0.8f, 0.6f, showTween);
		UILabel leagueInfoLabel = (object)((UIContainer)this).getView("leagueInfoLabel") as UILabel;
		UIImage infoBackground = (object)((UIContainer)this).getView("infoBG") as UIImage;
		Hash[] fadeTween = new Hash[1];
		// Fades the info label almost, but not fully, to zero. The tween's completion callback
		// then calls showSkill.
		fadeTween[0] = new Hash { { "target", TargetVar.alpha }, { "value", 0.001f } };
		((UIContainer)leagueInfoLabel).tweenTo(0.8f, 0.5f, fadeTween, new ActionCallable<UIContainer>(showSkill));
		((UIContainer)infoBackground).visible = false;
	}

	/// <summary>
	/// Looks up the skill unlocked at the new level. If there is one, it shows the info background
	/// and fades in the unlock text. If there is none, the label stays faded.
	/// </summary>
	private void showSkill(UIContainer p_target)
	{
		UILabel leagueInfoLabel = (object)((UIContainer)this).getView("leagueInfoLabel") as UILabel;
		UIImage infoBackground = (object)((UIContainer)this).getView("infoBG") as UIImage;
		int lv = UnityBuiltins.parseInt(this.levelUpReward[(object)"level"].ToString());
		string unlickSkillNameByLevel = ActionReqUtil.instance().getUnlickSkillNameByLevel(lv);
		if (unlickSkillNameByLevel != null)
		{
			leagueInfoLabel.text = RuntimeServices.op_Addition(Localization.getString("TXT_LABEL_UNLOCKSKILL"), unlickSkillNameByLevel);
			((UIContainer)infoBackground).visible = true;
			Hash[] showTween = new Hash[1];
			showTween[0] = new Hash { { "target", TargetVar.alpha }, { "value", 1 } };
			((UIContainer)leagueInfoLabel).tweenTo(0.1f, 0.01f, showTween);
		}
	}

	/// <summary>
	/// Switches the display from the coin panel to the card panel and clears the league-animation
	/// flag.
	/// </summary>
	private void runLeagueAnima()
	{
		this.showCoinReward(false);
		this.leagueAnimation = false;
	}

	/// <summary>
	/// Adds the champion player card to the deck, refreshing the extra card states, then shows it
	/// in the card panel with the champion title. The card background shifts 20 right and the
	/// mysterious wrap is hidden.
	/// </summary>
	private void runChampionAnima()
	{
		UIImage cardBackground = (object)((UIContainer)this).getView("cardBG") as UIImage;
		UILabel labelCardTitle = (object)((UIContainer)this).getView("rewardCardTitle") as UILabel;
		UIRotateContainer mysteriousWrap = (object)((UIContainer)this).getView("mysteriousWrap") as UIRotateContainer;
		this.showCoinReward(false);
		System.Collections.Hashtable card = this.championReward[(object)"playerCard"] as System.Collections.Hashtable;
		System.Collections.Hashtable ex = this.championReward[(object)"exCardStates"] as System.Collections.Hashtable;
		Card championCard = null;
		if (!RuntimeServices.EqualityOperator(card, null))
		{
			championCard = this.addCard(card, ex);
		}
		((UIContainer)cardBackground).visible = true;
		this.m_rewardCard.assignCard(championCard);
		((UIContainer)cardBackground).x = ((UIElement)cardBackground).x + 20;
		labelCardTitle.text = Localization.getString("TXT_LABEL_CHAMPIONREWARD");
		labelCardTitle.textColor = ColorUtility.TIER_COLOR[championCard.tier];
		((UIContainer)mysteriousWrap).visible = false;
		this.championAnimation = false;
	}

	/// <summary>
	/// Without league reward entries, the popup is skipped and control passes straight to gotoPrev.
	/// An index of 0 or above 5 shows a server error popup, and closing it calls gotoPrev.
	/// Otherwise the popup gets the league list and indices, plus the champion list, indices and
	/// card states when a champion reward exists.
	/// </summary>
	private void showCardRewardPopup()
	{
		UnityScript.Lang.Array rewardVos = new UnityScript.Lang.Array();
		if (!RuntimeServices.EqualityOperator(this.matchReward[(object)"leagueRewardVos"], null))
		{
			rewardVos = (this.matchReward[(object)"leagueRewardVos"] as System.Collections.ArrayList).ToArray();
		}
		else
		{
			this.gotoPrev();
			return;
		}
		int index = UnityBuiltins.parseInt(this.matchReward[(object)"index"].ToString());
		int secondIndex = UnityBuiltins.parseInt(this.matchReward[(object)"secondIndex"].ToString());
		if (index == 0 || index > 5)
		{
			ErrorPopup errorPopup = new ErrorPopup(this.m_game, Localization.getString("TXT_TITLE_ERROR"), Localization.getString("TXT_LABEL_SERVERERROR"));
			this.m_game.getUI().errorLayer.addElement(errorPopup);
			errorPopup.addCloseFunction(new ActionCallback(gotoPrev));
			return;
		}
		CardRewardPopUp cardRewardPopUp = new CardRewardPopUp(this.m_game, this.m_hasChampcionReward);
		cardRewardPopUp.setLeagueCardVos(rewardVos);
		cardRewardPopUp.setMainCard(index);
		cardRewardPopUp.leagueSecondIndex = secondIndex;
		if (this.championReward != null)
		{
			// When the champion reward has no list of its own, rewardVos still holds the league
			// list, and that list is passed as the champion list.
			if (!RuntimeServices.EqualityOperator(this.championReward[(object)"leagueRewardVos"], null))
			{
				rewardVos = (this.championReward[(object)"leagueRewardVos"] as System.Collections.ArrayList).ToArray();
			}
			System.Collections.Hashtable exCardStates = this.championReward[(object)"exCardStates"] as System.Collections.Hashtable;
			index = UnityBuiltins.parseInt(this.championReward[(object)"index"].ToString());
			secondIndex = UnityBuiltins.parseInt(this.championReward[(object)"secondIndex"].ToString());
			cardRewardPopUp.setChampionCardVos(rewardVos);
			cardRewardPopUp.setMainChampionVo(index);
			cardRewardPopUp.championSecondIndex = secondIndex;
			cardRewardPopUp.exCardStates = exCardStates;
		}
		cardRewardPopUp.fixPos();
		this.m_game.getUI().overLayer.addElement(cardRewardPopUp);
		this.m_cardReward = cardRewardPopUp;
		// gotoPrev runs when the popup signals its end, so leaving the screen is the popup's job
		// on this path.
		cardRewardPopUp.addDoEnd(new ActionCallback(gotoPrev));
	}

	/// <summary>
	/// The coin panel and the card panel are shown as opposites. Passing true shows coins and false
	/// shows the card.
	/// </summary>
	private void showCoinReward(bool p_show)
	{
		UIContainer rewardContainer = (object)((UIContainer)this).getView("rewardContainer") as UIContainer;
		rewardContainer.visible = p_show;
		UIContainer matchCardRewardWrap = (object)((UIContainer)this).getView("matchCardRewardWrap") as UIContainer;
		matchCardRewardWrap.visible = !p_show;
	}

	/// <summary>
	/// Clears the match's end-of-match data and restarts the music. A first-match, second-match or
	/// enter-PvP-group tutorial takes priority. Otherwise PvP goes to PvP search, club PvP goes to
	/// the stadium and any other match goes to the user's start-match state.
	/// </summary>
	private void gotoPrev()
	{
		this.m_game.getMatch().endMatchVo = null;
		SoundManager.getInstance().play("fight_the_beat", 0.0, -1, null, null, true);
		if (TutorialController.isStatus(Tutorial.FirstMatch) || TutorialController.isStatus(Tutorial.SecondMatch) || TutorialController.isStatus(Tutorial.EnterPvpGroup))
		{
			TutorialController.run();
			return;
		}
		if (this.m_game.getMatch().isPvp)
		{
			this.m_game.handleMessage(0, GameState.GOTO_PVP_SEARCH);
			return;
		}
		if (this.m_game.getMatch().isClubPvp)
		{
			this.m_game.handleMessage(0, GameState.GOTO_STADIUM);
			return;
		}
		this.m_game.handleMessage(0, this.m_game.user.startMatchState);
	}

	private void onShare(UIButton p_button)
	{
		// The common share suffix is always appended to whichever share text the setup steps left.
		this.m_game.onShare(RuntimeServices.op_Addition(this.m_shareText, Localization.getString("TXT_LABEL_COMMONSHARE")));
	}

	/// <summary>
	/// Clears the flag first, so a later tap goes to gotoPrev. The message and buttons depend on
	/// energy: enough energy offers an energy rematch, too little offers a diamond rematch. The
	/// popup content is set only when diamonds cover the price. Confirming calls fightAgain, and
	/// declining calls gotoPrev.
	/// </summary>
	private void showFightAgain()
	{
		this.m_showFightAgain = false;
		ConfirmPopupV2 confirmPopup = (object)this.m_game.getUI().showScreenOver(78) as ConfirmPopupV2;
		confirmPopup.isDiamondConfirm = true;
		UserV2 user = this.m_game.user;
		if (((User)user).wallet.diamond >= this.m_fightAgainDiamond)
		{
			if (((User)user).currEnergy >= this.m_fightAgainEnergy)
			{
				confirmPopup.setContent(RuntimeServices.op_Addition(RuntimeServices.op_Addition("消耗", this.m_fightAgainEnergy), "点体力再战一次？"));
				confirmPopup.setButtonText("虐他", "不，谢谢", RuntimeServices.op_Addition(string.Empty, this.m_fightAgainDiamond));
			}
			else
			{
				confirmPopup.setContent("体力不足使用钻石再战？");
				confirmPopup.setButtonText("强虐", "不，谢谢", RuntimeServices.op_Addition(string.Empty, this.m_fightAgainDiamond));
			}
		}
		confirmPopup.addCallback(new ButtonCallable(fightAgain), new ActionCallback(gotoPrev));
	}

	private void fightAgain(UIButton p_button)
	{
		// With no opponent id, no match starts and this screen is not disposed. The shared API
		// data is cleared before the rematch fields are written, so leftover request fields don't
		// carry over.
		if (MatchRewardScreen.s_opponentId != 0)
		{
			this.match.isPvp = true;
			this.match.isClubPvp = false;
			BaseService.apiData.Clear();
			BaseService.apiData[(object)"opponentId"] = RuntimeServices.op_Addition(MatchRewardScreen.s_opponentId, string.Empty);
			BaseService.apiData[(object)"strongAbouseFlag"] = "1";
			this.m_game.startMatch();
			((UIContainer)this).dispose();
		}
		MatchRewardScreen.s_opponentId = 0;
	}

	public override void update()
	{
		base.update();
		// m_fte makes the PvP-group tutorial step run only once for this screen, even though
		// update is called repeatedly.
		if (!this.m_fte && TutorialController.isStatus(Tutorial.EnterPvpGroup))
		{
			this.m_fte = true;
			TutorialController.run();
		}
	}
}
