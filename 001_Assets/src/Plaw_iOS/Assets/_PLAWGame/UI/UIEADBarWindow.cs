using System.Collections;
[System.Serializable]
public class UIEADBarWindow : UIWindowWithBar
{
	// Protected attributes
	protected CoinCount m_coins;
	protected CoinCount m_diamonds;
	protected UIContainer m_container;
	protected UIContainer m_barWrap;

	// Constructor
	public UIEADBarWindow (GameMain p_game) : base(p_game)
	{
		// Stays the window itself until addCoinsAndDiamonds swaps in the bar's container.
		m_container = this;	// the window's own views, until the bar's container is added
	}

	// Adds the coins and diamonds to the bottom bar
	public virtual void addCoinsAndDiamonds ()
	{
		// The layout must hold a UIContainer named "barContainer" by now. Otherwise the cast gives
		// null and the addElement below throws.
		m_container = this.getView( "barContainer" ) as UIContainer;
		Hashtable barInfo = UIContainer.loadFile( "UIData/CoinsAndDiamondsBar" );
		m_barWrap = UIContainer.createUI( barInfo, true, false );
		m_container.addElement( m_barWrap );
		m_barWrap.refreshPosition();
		m_barWrap.resetDock();

		m_coins = new CoinCount( m_barWrap.findChildBy( "coinLabel" ) as UILabel );
		m_barWrap.addElement( m_coins );
		m_diamonds = new CoinCount( m_barWrap.findChildBy( "diamondLabel" ) as UILabel );
		m_barWrap.addElement( m_diamonds );

		Wallet wallet = m_game.user.wallet;
		m_coins.value = wallet.igc;
		m_diamonds.value = wallet.diamond;
	}

	// Ticks the coins and diamonds to the wallet's
	public virtual void updateCoinsAndDiamonds ()
	{
		Wallet wallet = m_game.user.wallet;
		// Call only after addCoinsAndDiamonds. m_coins and m_diamonds are null until then.
		m_coins.tickToValue( wallet.igc );
		m_diamonds.tickToValue( wallet.diamond );
	}
}
