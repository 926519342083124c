/*
 * Runs an animated reveal of the player's team on a tutorial reward screen. The constructor sorts
 * lineup and deck cards into two featured cards, the other lineup cards and up to four deck cards.
 * Public steps such as doFlyIn, doShowSecondCard and doShowOtherCards then tween views in from
 * off-screen, and the tutorial advances when each step finishes. endShow sends every card
 * off-screen, and doEnd counts the groups that finish before advancing the tutorial. The counters
 * shared across tween callbacks are never reset, so each sequence completes only once per
 * instance.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UInt32=System.UInt32;
using UnityEngine;

[Serializable]
public class FTERewardScreen : UIWindow
{
	/// <summary>
	/// Start positions as (x, y) pairs: the first featured card starts at (-600,-600) and the
	/// second at (1000,-600).
	/// </summary>
	private int[] m_2fromPos = new int[] { -600,-600, 1000,-600 };
	/// <summary>
	/// Resting (x, y) pairs that the two featured cards slide to in move2Card.
	/// </summary>
	private int[] m_2endPos = new int[]{ 156,60, 392,60 };
	/// <summary>
	/// Three (x, y) start pairs, one per other lineup card, read as [index*2] and [index*2+1].
	/// </summary>
	private int[] m_lineupfromPos = new int[] { 1000,-600, -1000,1000, 400,1000 };
	/// <summary>
	/// Four (x, y) start pairs, one per deck card, consumed by flyIn.
	/// </summary>
	private int[] m_4deckfromPos = new int[] { 1000,-600, -1000,1000, 400,1000, 400,1000 };

	/// <summary>
	/// Maps deck index 0-3 to its card background view; drawDeck fills it, and flyIn and flyOut
	/// tween the views it holds.
	/// </summary>
	private Hashtable m_indexTable;
	private StoreRevealAnimation m_rewardScreen;
	private UIPageTable m_otherDeckTable;
	private GameMain m_game;
	private int m_animated;
	private int m_cardAmount;
	private int m_rating;
	/// <summary>
	/// Completion counters for groups of tweens; a group triggers its follow-up only when its
	/// counter reaches the group size (3 lineup cards, 4 deck cards, 4 groups in doEnd).
	/// </summary>
	private int m_otherLineupAnimated;
	private int m_otherLineuphide;
	private int m_deckAnimated;
	private int m_deckhide;
	private int m_cardOutCount;

	private PlayerCard m_firstCard;
	private PlayerCard m_secondCard;
	private UnityScript.Lang.Array m_otherLineupCards;
	private UnityScript.Lang.Array m_4deckCards;

	private int END_X = 10;
	/// <summary>
	/// Off-screen target y, read from Screen.height once when the instance is created.
	/// </summary>
	private int END_Y = Screen.height;
	private bool m_fte;
	private bool m_animateDone;

	public FTERewardScreen(GameMain p_game)
	{
		m_indexTable = new Hashtable();

		m_game = p_game;

		parseFile( "UIData/FTERewardScreen" );
		name = "FTERewardScreen";

		_setupLocal();

		m_game.user.wallet.igc = 0;
		m_game.user.wallet.diamond = 0;
	}

	private void _setupLocal()
	{
		UnityScript.Lang.Array l_tempArray = new UnityScript.Lang.Array();

		UnityScript.Lang.Array l_lineup = m_game.user.lineup;
		UnityScript.Lang.Array l_deck = m_game.user.deckCards;

		// Type-4 cards are counted across deck and lineup together into m_cardAmount.
		UnityScript.Lang.Array l_totalCards = l_deck.Concat( l_lineup, new object[0] );
		foreach( Card item in l_totalCards )
		{
			if(4	== item.type)
			{
				l_tempArray.Add( item );
			}
		}
		initData( l_lineup,l_deck );

		// m_rating starts at zero and only grows, so the team rating is the sum over every lineup
		// card, featured ones included.
		foreach( PlayerCard item in l_lineup )
		{
			m_rating += item.rating;
		}

		m_game.user.teamVo.rating = m_rating;

		m_cardAmount = l_tempArray.length;
	}

	private void initData(UnityScript.Lang.Array p_lineup,UnityScript.Lang.Array p_deck)
	{
		m_otherLineupCards = new UnityScript.Lang.Array();
		m_4deckCards = new UnityScript.Lang.Array();
		foreach( PlayerCard item in p_lineup )
		{
			// A lineup card with baseId 2003 becomes the first featured card and one with 1006 the
			// second; if several cards match, the last one wins. Every other card goes to
			// m_otherLineupCards in lineup order.
			if( 2003 == item.baseId )
			{
				m_firstCard = item;
			}
			else if( 1006 == item.baseId )
			{
				m_secondCard = item;
			}
			else
			{
				m_otherLineupCards.Add( item );
			}
		}

		// Takes type-4 deck cards in deck order and stops at four; a deck with six such cards
		// keeps only the first four.
		for( int i=0; i < p_deck.length; i++ )
		{
			if( m_4deckCards.length == 4 )
			{
				return;
			}

			Card item = p_deck[i] as Card;
			if( 4 == item.type )
			{
				m_4deckCards.Add( item );
			}
		}
	}

	private void showFirstCard(Boo.Lang.ICallable callback)
	{
		UIRotateContainer r_view = getView("firstCard") as UIRotateContainer;
		UICardV2 r_view2 = getView("firstCardBackground") as UICardV2;

		PlayerCard item = m_firstCard;
		r_view2.assignCard(item);

		showCard(r_view,m_2fromPos[0],m_2fromPos[1],callback);
	}

	private void showSecondCard(Boo.Lang.ICallable callback)
	{
		UIRotateContainer r_view = getView("secondCard") as UIRotateContainer;
		UICardV2 r_view2 = getView("secondCardBackground") as UICardV2;

		PlayerCard item = m_secondCard;
		r_view2.assignCard(item);

		showCard(r_view,m_2fromPos[2],m_2fromPos[3],callback);
	}

	private void move2Card(Boo.Lang.ICallable callback)
	{
		UIRotateContainer r_card1 = getView("firstCard") as UIRotateContainer;
		UIRotateContainer r_card2 = getView("secondCard") as UIRotateContainer;

		// Both cards slide with the same timing, so only the second tween carries the callback.
		r_card1.tweenTo(0.3f,0.1f,new Boo.Lang.Hash[]
		{ 
		             new Boo.Lang.Hash {{"target",TargetVar.Y},{"value",m_2endPos[1]}}, 
		             new Boo.Lang.Hash {{"target",TargetVar.X},{"value",m_2endPos[0]}}
		},null);

		r_card2.tweenTo(0.3f,0.1f,new Boo.Lang.Hash[]
		{ 
		             new Boo.Lang.Hash {{"target",TargetVar.Y},{"value",m_2endPos[3]}}, 
		             new Boo.Lang.Hash {{"target",TargetVar.X},{"value",m_2endPos[2]}}
		},callback);
	}

	private void showLeftLineupCard(Boo.Lang.ICallable callback)
	{
		// Reads indexes 0-2 directly, so at least three non-featured lineup cards are assumed.
		for( int i=0; i < 3; i++ )
		{
			showOtherLineupCard(i,callback);
		}
	}

	private void showOtherLineupCard(int p_index,Boo.Lang.ICallable callback)
	{
		UIRotateContainer r_view = getView("otherLineup_" + p_index) as UIRotateContainer;
		UICardV2 r_view2 = getView("lineupCard_" + p_index) as UICardV2;

		PlayerCard item = m_otherLineupCards[p_index] as PlayerCard;
		r_view2.assignCard(item);

		// Each of the three tweens bumps the shared counter, and the callback runs only on the
		// third completion. Because the counter is never reset, a later call will not fire the
		// callback again.
		showCard(r_view,m_lineupfromPos[p_index *2],m_lineupfromPos[p_index *2 + 1],new Callback(delegate()
		{
			m_otherLineupAnimated = m_otherLineupAnimated + 1;
			if( m_otherLineupAnimated == 3 && null != callback )
			{
				callback.Call(new object[0]);
			}
		}));
	}

	private void showDeckCard()
	{
		m_otherDeckTable = getView("otherDeck") as UIPageTable;
		// draw() calls drawDeck once per deck card, passing (card, index) through PageCallback.
		m_otherDeckTable.callback = new PageCallback(drawDeck);
		m_otherDeckTable.data = m_4deckCards;
		m_otherDeckTable.draw();
	}

	private void showCard(
		UIContainer p_target,
		int p_fromX,
		int p_fromY,
		Boo.Lang.ICallable callback)
	{
		UIContainer target = p_target;
		float l_y, l_x;
		// The container's current layout position becomes the destination. It then jumps to the
		// start pair and tweens back over 0.65 with no delay, after clearing older tweens.
		l_y = target.y;
		l_x = target.x;

		target.x = p_fromX;
		target.y = p_fromY;
		target.wipeTweens();

		target.tweenTo(0.65f,0,new object[]{
			new Boo.Lang.Hash {{"target",TargetVar.Y},{"value",l_y}},
			new Boo.Lang.Hash {{"target",TargetVar.X},{"value",l_x}}
		},callback);
	}

	private void hideOtherLineupCard(int p_index,Boo.Lang.ICallable callback)
	{
		UIRotateContainer r_view = getView("otherLineup_" + p_index) as UIRotateContainer;
		UICardV2 r_view2 = getView("lineupCard_" + p_index) as UICardV2;

		// The three hides together count as a single doEnd call, made on the third completion.
		hideCard(r_view,END_X,END_Y,new Callback(delegate()
		{
			m_otherLineuphide = m_otherLineuphide +  1;
			if(  3 == m_otherLineuphide )
			{
				doEnd();
			}
		}));
	}

	private void hideCard(
		UIContainer p_target,
		int p_toX,
		int p_toY,
		Boo.Lang.ICallable callback)
	{
		UIContainer target = p_target;
		float l_y, l_x;

		// Unlike showCard, the target here is an absolute position, reached after a 0.1 delay once
		// running tweens are cleared.
		l_y = p_toY;
		l_x = p_toX;
		target.wipeTweens();
		
		target.tweenTo(0.65f,0.1f,new object[]{
			new Boo.Lang.Hash {{"target",TargetVar.Y},{"value",l_y}},
			new Boo.Lang.Hash {{"target",TargetVar.X},{"value",l_x}}
		},callback);
		
	}

	private void hideDeckCard()
	{
		m_otherDeckTable = getView("otherDeck") as UIPageTable;
		// Redraws the same deck data with hideDeck as the page callback, so each index is visited
		// again to start the fly-out.
		m_otherDeckTable.callback = new PageCallback(hideDeck);
		m_otherDeckTable.data = m_4deckCards;
		m_otherDeckTable.draw();
	}

	private void drawDeck(object p_data,int p_index)
	{
		PlayerCard item = p_data as PlayerCard;
		UIRotateContainer r_view = getView("rotator." + p_index) as UIRotateContainer;
		UICardV2 r_view2 = getView("cardBackground2." + p_index) as UICardV2;

		r_view2.assignCard( item );

		// Fans out the deck. Index 0 tilts to 355 and shifts right by 5. Index n≥1 tilts to
		// (n-1)*5 and moves 5*(n-1) down and left; for example, index 3 gets rotation 10, y+10 and
		// x-10.
		r_view.rotation = p_index >= 1 ? (p_index-1) * 5 : 355 + p_index *5;
		r_view.y = p_index >= 1 ? r_view.y + (p_index-1)*5 : r_view.y;
		r_view.x = p_index >= 1 ? r_view.x - (p_index-1)*5 : r_view.x + 5;

		// Each background is registered once. The fly-in starts only when index 3 is first drawn,
		// so a deck with fewer than four cards never triggers it or this tutorial step.
		if( null == m_indexTable[ p_index ])
		{
			m_indexTable[ p_index ] = r_view2;
			if( p_index == 3 )
			{
				flyIn(0,3,m_4deckfromPos,new Callback(delegate()
				{
					// flyIn hands this single callback to four tweens, so completions are counted
					// to four before the tutorial advances.
					m_deckAnimated += 1;
					if( m_deckAnimated == 4 )
					{
						TutorialController.run();
					}
				}));
			}
		}
	}

	private void hideDeck(object p_data,int p_index)
	{
		UIRotateContainer r_view = getView("rotator." + p_index) as UIRotateContainer;
		UICardV2 r_view2 = getView("cardBackground2." + p_index) as UICardV2;

		// As in drawDeck, flyOut starts only at index 3, and it calls doEnd once after all four
		// cards have left.
		if( p_index == 3 )
		{
			flyOut(0,3,new Callback(delegate()
			{
				m_deckhide += 1;
				if( m_deckhide == 4 )
				{
					doEnd();
				}
			}));
		}
	}

	private void flyIn(
		int p_start, 
		int p_end,
		int[] p_from, 
		Boo.Lang.ICallable callback)
	{
		int l_start = p_start;

		// Does nothing unless the start index is already registered in m_indexTable.
		if( null != m_indexTable[ l_start ] )
		{
			float l_delay = 0.2f;
			float l_time = 0.65f;

			UIContainer r_item = null;
			float l_y, l_x;
			for( int i = l_start; i <= p_end; i ++ )
			{
				r_item = m_indexTable[ i ] as UIContainer;
				l_y = r_item.y;
				l_x = r_item.x;
				// Each view jumps to its start pair and then tweens back to where it was.
				r_item.y = p_from[ i * 2 + 1 ];
				r_item.x = p_from[ i * 2 ];

				r_item.tweenTo(( float )l_time,( float )l_delay,new object[]{
					new Boo.Lang.Hash {{ "target", TargetVar.Y }, { "value", l_y } },
					new Boo.Lang.Hash {{ "target", TargetVar.X }, { "value", l_x } }
				},callback);


				// Staggers the start of each tween by 30% of the duration, giving delays of 0.2,
				// 0.395, 0.59 and 0.785 for four cards.
				l_delay += l_time * 0.3f;
			}
		}
	}

	private void flyOut(
		int p_start, 
		int p_end,
		Boo.Lang.ICallable callback)
	{
		int l_start = p_start;
		
		if( null != m_indexTable[ l_start ] )
		{
			float l_delay = 0.2f;
			float l_time = 0.65f;
			
			UIContainer r_item = null;
			float l_y, l_x;
			for( int i = l_start; i <= p_end; i ++ )
			{
				r_item = m_indexTable[ i ] as UIContainer;
				l_y = END_Y;
				// Every deck card exits to x -600 at the screen-height y, with the same stagger as
				// flyIn.
				l_x = -600;

				r_item.wipeTweens();
				r_item.tweenTo(( float )l_time,( float )l_delay,new object[]{
					new Boo.Lang.Hash {{ "target", TargetVar.Y }, { "value", l_y } },
					new Boo.Lang.Hash {{ "target", TargetVar.X }, { "value", l_x } }
				},callback);
				
				
				l_delay += l_time * 0.3f;
			}
		}
	}

	public virtual void doFlyIn()
	{
		showFirstCard(new Callback(delegate()
		                {
			TutorialController.run();
		}));
	}

	public virtual void doTest()
	{
		// A tween with no properties acts as a timer here. After a delay of 2 the cards show in
		// sequence, and a second timer with delay 8, started at the same moment, calls endShow.
		tweenTo(0.1f,2f,new object[0],new Callback(delegate()
		        {
			showFirstCard(new Callback(delegate()
			              {
				showSecondCard(new Callback(delegate()
				{
					doShowOtherCards();
				}));
			}));

			tweenTo(0.1f,8,new object[0],new Callback( endShow ));
		}));
	}

	public virtual void doShowSecondCard()
	{
		showSecondCard(new Callback(delegate()
		               {
			TutorialController.run();
		}));
	}

	public virtual void doShowOtherCards()
	{
		move2Card(new Callback(delegate()
		          {
			// The lineup and deck animations start together once both featured cards have finished
			// moving.
			showLeftLineupCard(new Callback(delegate()
			{

			}));
			showDeckCard();
		}));
	}
	
	public virtual void endShow()
	{
		int l_endX = END_X;
		int l_endY = END_Y;
		UIRotateContainer r_view = getView("firstCard") as UIRotateContainer;
		UIRotateContainer r_view2 = getView("secondCard") as UIRotateContainer;

		// Four doEnd calls end the show: one per featured card, one after all three lineup cards
		// and one after all four deck cards.
		r_view.tweenTo(0.65f,0,new object[]{
			new Boo.Lang.Hash {{"target",TargetVar.Y},{"value",l_endY}},
			new Boo.Lang.Hash {{"target",TargetVar.X},{"value",l_endX}}
		},new Callback(doEnd));

		r_view2.tweenTo(0.65f,0,new object[]{
			new Boo.Lang.Hash {{"target",TargetVar.Y},{"value",l_endY}},
			new Boo.Lang.Hash {{"target",TargetVar.X},{"value",l_endX}}
		},new Callback(doEnd));

		for( int i = 0; i < 3; i ++ )
		{
			hideOtherLineupCard(i,null);
		}

		hideDeckCard();
	}

	private void doEnd()
	{
		m_cardOutCount = m_cardOutCount +1;
		// Acts only on exactly the fourth call; further calls push the counter past 4 and do
		// nothing.
		if( m_cardOutCount == 4 )
		{
			m_animateDone = true;
			TutorialController.run();
		}
	}

	public override void update()
	{
		base.update();
		// m_fte makes the tutorial advance just once, however many times update runs while the
		// status holds.
		if( !m_fte && TutorialController.isStatus( Tutorial.CreateTeam ) )
		{
			m_fte = true;
			TutorialController.run();
		}
	}

	public override void dispose()
	{
		base.dispose();
		// The main menu message is sent before m_game is cleared, because the call needs the
		// reference.
		m_game.handleMessage(0,GameState.MAIN_MENU_STATE);
		m_game = null;
	}

	private class Callback : Boo.Lang.ICallable
	{
		private Action m_action;

		public Callback(Action p_action)
		{
			m_action = p_action;
		}

		public object Call(object[] args)
		{
			// Any arguments are ignored, and null is returned.
			m_action();
			return null;
		}
	}

	private class PageCallback : Boo.Lang.ICallable
	{
		private Action<object,int> m_action;

		public PageCallback(Action<object,int> p_action)
		{
			m_action = p_action;
		}

		public object Call(object[] args)
		{
			// Expects args[0] to be the page item and args[1] an int index.
			m_action( args[0], (int)args[1] );
			return null;
		}
	}
}
