/*
 * Shows a player card's statistics as three rows of labels, for stat types 1 to 3. The constructor
 * loads the layout and then reads the static s_selectedPlayerCard, so setPlayerCardData must be
 * called before construction. showCard first draws every row as zeros and then asks the service
 * layer for the card's stats. onGetInfo later parses the JSON reply and redraws each returned row.
 * All rows pass through one shared PlayerStatsVo. dispose clears the static card.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using MiniJSON;

[Serializable]
public class CardDataPanel2 : UIWindow //球员数据
{
	/*----------------------------------------------
							Static
	----------------------------------------------*/
	[NonSerialized]
	public static PlayerCard s_selectedPlayerCard;
	
	
	/*----------------------------------------------
							Instance
	----------------------------------------------*/
	
	protected GameMain m_game;
	/// <summary>
	/// Scratch object reused for every row: each row is reset or deserialized into it and drawn
	/// before the next row overwrites it.
	/// </summary>
	private PlayerStatsVo m_statVo;
	
	
	/*----------------------------------------------
						Init Method
	----------------------------------------------*/
	
	
	public CardDataPanel2( GameMain p_game )
	{
		m_game = p_game;
		parseFile( "UIData/CardDataPanel2" );
		name = "cardDataPanel2";
		
		_setupLocal();
	}
	
	private void _setupLocal()
	{
		m_statVo = new PlayerStatsVo();
		// Set by setPlayerCardData before the constructor; showCard reads its id, so it must not
		// be null here.
		Card view = s_selectedPlayerCard as Card;
		showCard(view);
	}
	
	
	/*----------------------------------------------
							Other
	----------------------------------------------*/
	
	protected virtual void showCard(Card p_card)//data panel init func
	{
		BaseService.apiData.Clear();
		int c;
		// Draws zeroed rows for types 1, 2 and 3 so the labels show placeholders until the server
		// reply arrives.
		for(c = 0; c < 3; c++){
			m_statVo.reset();
			m_statVo.type = c+1;
			m_statVo.games = 0;
			drawStats(m_statVo);
		}
		int cardId = p_card.id;
		Hashtable args = new Hashtable();
		args["userCardId"] = cardId;
		// The reply comes back asynchronously as a raw JSON string, routed to onGetInfo through
		// CallableAdapter.
		ServiceLayer.getService().getPlayerStats(args,new CallableAdapter(new Action<string>(this.onGetInfo)));
	}
	
	protected virtual void onGetInfo(string p_string) {
		// Expected shape: an object whose "jsonResponse" holds a "statusCode" and a "response"
		// array of stat objects.
		Hashtable hashTable = MiniJSON.MiniJSON.jsonDecode( p_string ) as Hashtable;
		Hashtable jsonResult = hashTable["jsonResponse"] as Hashtable;
		UnityScript.Lang.Array resultList = ( jsonResult["response"] as ArrayList ).ToArray();
		int statusCode = UnityBuiltins.parseInt(jsonResult["statusCode"].ToString());
		// On any other status the zeroed rows drawn by showCard stay on screen.
		if(statusCode == ServiceLayer.SERVER_SUCCESS){
			PlayerStatsVo statVO = m_statVo;
			Hashtable obj = null;
			for(int c = 0; c < resultList.length; c++){
				obj = resultList[c] as Hashtable;
				// deserialize overwrites the shared vo; drawStats then picks the row from the type
				// it carries.
				statVO.deserialize(obj);
				drawStats(statVO);
			}
		}
	}
	
	protected virtual void drawStats(PlayerStatsVo p_stats)
	{
		// The TYPES entry is the suffix shared by every label in a row, e.g. "PPGof" + suffix.
		String type = (string)PlayerStatsVo.TYPES[p_stats.type];
		UILabel v1 = getView("Gof"+type) as UILabel;
		UILabel v2 = getView("PPGof"+type) as UILabel;
		UILabel v3 = getView("APGof"+type) as UILabel;
		UILabel v4 = getView("RPGof"+type) as UILabel;
		UILabel v5 = getView("FG%of"+type) as UILabel;
		UILabel v6 = getView("3P%of"+type) as UILabel;
		UILabel v7 = getView("BPGof"+type) as UILabel;
		UILabel v8 = getView("SPGof"+type) as UILabel;
		UILabel v9 = getView("PTSof"+type) as UILabel;
		UILabel v10 = getView("ASTof"+type) as UILabel;
		UILabel v11 = getView("REBof"+type) as UILabel;
		UILabel v12 = getView("FGMof"+type) as UILabel;
		UILabel v13 = getView("3PMof"+type) as UILabel;
		UILabel v14 = getView("BLKof"+type) as UILabel;
		UILabel v15 = getView("STLof"+type) as UILabel;
		int numGames = p_stats.games*1;
		int numPts = p_stats.pts*1;
		int numAssist = p_stats.assist*1;
		int numoReb = p_stats.oRebound*1;
		int numdReb = p_stats.dRebound*1;
		int oPA = p_stats.twopa*1;
		int oPM = p_stats.twopm*1;
		int threePA = p_stats.threepa*1;
		int threePM = p_stats.threepm*1;
		
		int numBlock = p_stats.block*1;
		int numSteal = p_stats.steal*1;
		
		// Shooting percentages are 0 when there were no attempts; e.g. 5 made of 8 gives 0.625,
		// shown as "62.5%".
		float oP = ( oPA != 0 ? ( oPM * 1f / ( oPA * 1f ) ) : 0 );
		float threeP = ( threePA != 0 ? ( threePM * 1f / ( threePA * 1f ) ) : 0 );
		
		v1.text = numGames+"";
		// Per-game averages show "0.0" when the total is zero; e.g. 45 points over 3 games gives
		// "15.0".
		v2.text = ( numPts != 0 ? numPts * 1f / ( numGames * 1f ) : 0 ).ToString("f1");
		v3.text = ( numAssist != 0 ? numAssist * 1f / ( numGames * 1f ) : 0 ).ToString("f1");
		// Rebounds combine offensive and defensive counts for both the average and the total.
		v4.text = ( numoReb + numdReb != 0 ? ( numoReb + numdReb ) * 1f / ( numGames * 1f ) : 0 ).ToString("f1");
		v5.text = ( oP * 100f ).ToString("f1")+"%";
		v6.text = ( threeP * 100f ).ToString("f1")+"%";
		v7.text = ( numBlock != 0 ? numBlock * 1f / ( numGames * 1f ) : 0 ).ToString("f1");
		v8.text = ( numSteal != 0 ? numSteal * 1f / ( numGames * 1f ) : 0 ).ToString("f1");
		v9.text = numPts+"";
		v10.text = numAssist+"";
		v11.text = numdReb+numoReb+"";
		v12.text = oPM+"";
		v13.text = threePM+"";
		v14.text = numBlock+"";
		v15.text = numSteal+"";
	}
	
	public override void dispose()
	{
		// Clearing the static card means a new panel needs setPlayerCardData called again first.
		s_selectedPlayerCard = null;
		m_statVo = null;
		base.dispose();
	}
	
	public static void setPlayerCardData( PlayerCard p_playerCard )
	{
		s_selectedPlayerCard = p_playerCard;
	}
	
}
