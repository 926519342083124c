/*
 * Shows a fans info screen with the fans total and this round's new fans and blessings, all taken
 * from the shared s_fansInfo table, plus the user's current fans and wish counts. The constructor
 * loads the layout before _setupLocal runs, because every value is written into views looked up by
 * name. setTotalFans splits the total into digits and lays them right-aligned across eight
 * numbered slots, widening the background for totals over four digits.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;

[Serializable]
public class FansInfoScreen : UIWindowWithBar
{
	[NonSerialized]
	public static Hashtable s_fansInfo;
	public FansInfoScreen(GameMain p_game) : base( p_game )
	{
		showPolish = false;

		parseFile( "UIData/FansInfoScreen" );
		name = "FansInfoScreen";

		_setupLocal();
	}

	private void _setupLocal()
	{
		// A missing table becomes an empty one, so each key check below fails and its label is
		// left unchanged.
		Hashtable l_fansInfo = null != s_fansInfo ? s_fansInfo : new Hashtable();
		UILabel r_fansCount = getView("winFansLabel") as UILabel;
		
		UILabel r_selfFansCount = getView("yourFansLabel") as UILabel;
		UILabel r_selfBlessCount = getView("yourBlessLabel") as UILabel;
		
		if( null != l_fansInfo[ "totalFans" ] )
		{
			string l_strFans = l_fansInfo["totalFans"].ToString();

			Debug.Log( "l_totalFans " + l_strFans );
			setTotalFans(l_strFans);
		}
		
		if( null != l_fansInfo[ "newFans" ] )
		{
			((getView("selfFansLabel")) as UILabel).text = ((l_fansInfo[ "newFans" ]).ToString());
		}
		
		if( null != l_fansInfo[ "newBlessing" ] )
		{
			((getView("selfBlessingLabel")) as UILabel).text = ((l_fansInfo[ "newBlessing" ]).ToString());
		}

		r_selfFansCount.text = "x " + m_game.user.fans.currFans;
		r_selfBlessCount.text = "x " + m_game.user.wish;
	}

	private void setTotalFans(string p_totalFans)
	{
		int l_number = UnityBuiltins.parseInt(p_totalFans.ToString());

		UnityScript.Lang.Array l_fansArray = new UnityScript.Lang.Array();
		int l_maxLength = 4;
		int l_bgMaxLength = 8;

		UIImage r_bg = getView("fansCountBG") as UIImage;

		l_fansArray.push(l_number % 10);
		// For zero, slots 1 to 4 show 0 and slots 5 to 8 are hidden.
		if(  0 == l_number )
		{
			
			for( int i=1; i<=l_maxLength; i++ )
			{
				(getView("numBG" + i ) as UIImage).visible = true;
				(getView("num" + i ) as UILabel).text = "0";

			}
			
			for( int i=5; i<=8; i++ )
			{
				(getView("numBG" + i ) as UIImage).visible = false;
			}

			return;
		}

		// Pushes digits least significant first, so 305 gives [5,0,3].
		for( ;l_number / 10 > 0;l_fansArray.push(l_number % 10))
		{
			l_number = UnityBuiltins.parseInt(l_number / 10);
		}
		
		Debug.Log( "l_fansArray.length "+l_fansArray.length );

		foreach( int item in l_fansArray )
		{
			Debug.Log( item );
		}
		
		// Uses at least four slots. With 12345 it uses five, so the background becomes 5*28+21=161
		// wide and moves 14 left.
		l_maxLength = l_maxLength >= l_fansArray.length ? l_maxLength : l_fansArray.length;
		r_bg.width = l_maxLength * 28 + 21;
		r_bg.x = r_bg.x - (l_maxLength - 4) * 14;
		
		for( int i=0; i<l_bgMaxLength; i++ )
		{
			// Hides the unused leading slots and slides the rest left 28 per hidden slot. Digit i
			// goes to slot 8-i, so the ones digit always lands in num8.
			if( i < l_bgMaxLength - l_maxLength )
			{
				(getView("numBG" + (i + 1) ) as UIImage).visible = false;
			}
			else
			{
				(getView("numBG" + ( i + 1) ) as UIImage).x = (getView("numBG" + (i + 1) ) as UIImage).x - (l_bgMaxLength - l_maxLength) * 28;
			}

			if( i < l_fansArray.length )
			{
				(getView("num" + (l_bgMaxLength - i) ) as UILabel).text = l_fansArray[i].ToString();
			}

		}
	}
}
