/*
 * Shows a swipeable grid of cards from which the player picks exactly one. populateData supplies
 * the card list and an optional selection table, then resets and redraws the list. The list calls
 * drawDeck back for each visible cell, keyed by its two indices as "i,j". A click on a cell's
 * CardFlip goes to selectCard. selectCard clears every marker and the selection table, records the
 * clicked card, passes the table to the callback stored by addCloseCallback, and disposes the
 * popup. update starts the evolve and equip tutorial steps at most once each per popup.
 */
using System;
using System.Collections;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class ChooseCardPopup : UIEADBarWindow
{
    /// <summary>
    /// Selected cards are stored as keys with the value true. drawDeck shows a cell's marker when
    /// its card is a key here. populateData may swap in the caller's table, which unselectAll then
    /// clears in place.
    /// </summary>
    public Hashtable m_selected;

    bool m_isDeck;

    ICallable m_chooseCallback;

    protected int m_maxChooseNum;

    protected Hashtable m_flipped;

    protected UISwipeList m_pageTable;

    protected UILabel m_disLabel;

    bool m_fteEvolve;

    bool m_fteEquip;

    /// <summary>
    /// Wraps a delegate as an ICallable so that the UI callbacks below can be closures. Call
    /// forwards the argument array and returns the delegate's result.
    /// </summary>
    class CallbackAdapter : ICallable
    {
        readonly Func<object[], object> m_action;

        public CallbackAdapter(Func<object[], object> p_action)
        {
            m_action = p_action;
        }

        public object Call(object[] p_args)
        {
            return m_action(p_args);
        }
    }

    /// <summary>
    /// The order is required: parseFile loads the view tree that _setupLocal searches, and
    /// _addListener needs the m_pageTable that _setupLocal assigns.
    /// </summary>
    public ChooseCardPopup(GameMain p_game) : base(p_game)
    {
        ChooseCardPopup r = this;
        m_selected = new Hashtable();
        m_maxChooseNum = 1;
        m_flipped = new Hashtable();
        base.parseFile("UIData/ChooseCardPopup");
        name = "ChooseCardPopup";
        r._setupLocal();
        _addListener();
    }

    void _setupLocal()
    {
        ChooseCardPopup r = this;
        r.addCoinsAndDiamonds();
        m_pageTable = base.getView("swipelist") as UISwipeList;
        m_disLabel = base.getView("disLabel") as UILabel;
        // The swipe list passes the cell's data item first, then the two cell indices used to
        // build view names.
        m_pageTable.callback = new CallbackAdapter(delegate(object[] p_args) { r.drawDeck(p_args[0], (int)p_args[1], (int)p_args[2]); return null; });
        Wallet w = ((User)m_game.user).wallet;
        if (null != m_diamonds)
        {
            m_diamonds.value = w.diamond;
            m_diamonds.tickToValue(w.diamond);
        }
        if (null != m_coins)
        {
            m_coins.value = w.igc;
        }
        m_disLabel.visible = false;
        m_pageTable.y = 40;
        BGAlpha = 0.8f;
        // The return action simply disposes the popup without choosing anything.
        r.addReturnCallback(new CallbackAdapter(delegate(object[] p_args) { r.dispose(); return null; }));
    }

    protected virtual void _addListener()
    {
        ChooseCardPopup r = this;
        for (int i = 0; i < m_pageTable.numHitTargets; i++)
        {
            for (int j = 0; j < m_pageTable.numItems; j++)
            {
                // Every cell of the numHitTargets by numItems grid gets the same handler; the
                // clicked button arrives as the first argument.
                CardFlip cf = m_pageTable.getView("cardBackground." + i + "," + j) as CardFlip;
                cf.addClickCallback(new CallbackAdapter(delegate(object[] p_args) { r.selectCard(p_args[0] as UIButton); return null; }));
            }
        }
    }

    protected virtual void selectCard(UIButton p_button)
    {
        int num = m_selected.Count;
        int index = m_pageTable.getIndex(p_button.parent);
        Card card = m_pageTable.getDataByIndex(index) as Card;
        // The last three characters of the button name form the cell key, for example
        // "cardBackground.1,2" gives "1,2". This matches only while both indices are single
        // digits.
        string suffix = p_button.name.Substring(p_button.name.get_length() - 3);
        UIImage choseImage = (m_pageTable.getView("chose." + suffix)) as UIImage;
        // Clearing first means m_selected holds exactly one card when the callback runs.
        unselectAll();
        m_selected[card] = true;
        choseImage.visible = true;
        if (null != m_chooseCallback)
        {
            m_chooseCallback.Call(new object[] { m_selected });
        }
        // Each pick closes the popup, because dispose nulls the selection and the callback.
        dispose();
    }

    protected virtual void drawDeck(object p_data, int p_index, int p_draw)
    {
        Card card = p_data as Card;
        string key = string.Empty + p_index + "," + p_draw;
        if (null == card) return;
        UICardV2 cardBackground = (m_pageTable.getView("cardBackground." + key)) as UICardV2;
        Deck deck = ((User)m_game.user).deck;
        bool isNewCard = deck.checkNewCard(card);
        UIImage newImage = (m_pageTable.getView(key.Insert(0, "new.")) as UIImage);
        newImage.visible = isNewCard;
        UIImage choseImage = (m_pageTable.getView(key.Insert(0, "chose.")) as UIImage);
        // A Hashtable returns null for a missing key, so only cards present in m_selected show the
        // marker.
        choseImage.visible = null != m_selected[card];
        int powerup = ((User)m_game.user).deck.hasPowerup(card);
        if (powerup == 2)
        {
            cardBackground.assignCard(card, false, true);
        }
        else if (powerup == 1)
        {
            cardBackground.assignCard(card, true, false);
        }
        else
        {
            cardBackground.assignCard(card);
        }
        UIImage imageLineup = (m_pageTable.getView(key.Insert(0, "lineup.")) as UIImage);
        // The lineup image is shown only when cardState is 1.
        if (1 == card.cardState)
            imageLineup.visible = true;
        else
            imageLineup.visible = false;
    }

    public virtual void populateData(Array p_data, Hashtable p_selected, int p_maxChooseNum)
    {
        if (null != p_data)
        {
            UIImage basketballImage = (UIImage)(base.getView("basketball"));
            UILabel contentLabel    = (UILabel)(base.getView("contentLbl"));
            // An empty list shows the basketball image and content label in place of cards.
            if (null != p_data && p_data.length == 0)
            {
                basketballImage.visible = true;
                contentLabel.visible    = true;
            }
            else
            {
                basketballImage.visible = false;
                contentLabel.visible    = false;
            }
            m_pageTable.data = p_data;
            // A null selection keeps the current table instead of clearing it.
            if (null != p_selected) m_selected = p_selected;
            m_flipped.Clear();
            // reset before draw makes the list repaint every cell through drawDeck from the new
            // data.
            m_pageTable.reset();
            m_pageTable.draw();
        }
    }

    protected virtual void unselectAll()
    {
        for (int i = 0; i < m_pageTable.numHitTargets; i++)
        {
            for (int j = 0; j < m_pageTable.numItems; j++)
            {
                string tag = string.Empty + i + "," + j;
                UIImage choseImage = (m_pageTable.getView("chose." + tag)) as UIImage;
                choseImage.visible = false;
            }
        }
        m_selected.Clear();
    }

    public virtual void setTips(string p_tips)
    {
        m_disLabel.text = p_tips;
        m_disLabel.visible = true;
        // Showing a tip moves the list from its default y of 40 up to 30.
        m_pageTable.y = 30;
    }

    /// <summary>
    /// This stores the choose callback, which selectCard calls with m_selected; it is not run on a
    /// plain close.
    /// </summary>
    public override void addCloseCallback(ICallable p_function)
    {
        m_chooseCallback = p_function;
    }

    public override void update()
    {
        base.update();
        // The flags make each tutorial step run only once, although update is called repeatedly.
        if (!m_fteEvolve && TutorialController.isStatus(Tutorial.EvolvePlayer))
        {
            m_fteEvolve = true;
            TutorialController.run();
        }
        if (!m_fteEquip && TutorialController.isStatus(Tutorial.EquipPlayer))
        {
            m_fteEquip = true;
            TutorialController.run();
        }
    }

    public override void dispose()
    {
        base.dispose();
        m_selected = null;
        m_chooseCallback = null;
        m_pageTable = null;
        m_flipped = null;
    }
}
