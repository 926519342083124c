/*
 * Shows recommended gift content in three slots: up to two distinct player cards with their
 * counts, plus a third slot for a random-card tier or a diamond image. The constructor loads the
 * layout, caches the views in _setupLocal, makes a background click dispose the popup and sends
 * GET_RECOMMEND_DETAIL to the game. parseData then fills and positions the slots from a data
 * hashtable.
 */
using System;
using System.Collections;
using Array = UnityScript.Lang.Array;

[Serializable]
public class RecommendGiftInfoPopup : UIWindow
{
    protected UILabel m_nameLbl1;
    protected UILabel m_nameLbl2;
    protected UILabel m_nameLbl3;
    protected UICardV2 m_card1;
    protected UICardV2 m_card2;
    protected UIImage m_card3;
    protected UIColorImage m_BGColor;
    protected UILabel m_disLabel;
    protected UIButton m_screenBG;
    protected GameMain m_game;
    public RecommendGiftInfoPopup( GameMain p_game)
    {
        m_game = p_game;
        parseFile("UIData/RecommendGiftInfoPopup");
        name = "recommendGiftInfoPopup";
        _setupLocal();
    }

    private void _setupLocal()
    {
        m_screenBG = getView("screenBG") as UIButton;
        m_BGColor = getView("BGColor") as UIColorImage;
        m_card1 = getView("card1") as UICardV2;
        m_card2 = getView("card2") as UICardV2;
        m_card3 = getView("card3") as UIImage;
        m_nameLbl1 = getView("nameLbl1") as UILabel;
        m_nameLbl2 = getView("nameLbl2") as UILabel;
        m_nameLbl3 = getView("nameLbl3") as UILabel;
        m_BGColor.alpha = 0.7f;

        // A click on the background button closes the popup through dispose.
        m_screenBG.addClickCallback(new CallableDelegate(new Action(dispose)));

        // The message is sent during construction, after every view field has been assigned.
        m_game.handleMessage(0, GameState.GET_RECOMMEND_DETAIL);
    }

    /// <summary>
    /// Reads two optional keys, tiers and playerCardVos. The final layout block reads both again,
    /// so the order of these steps matters.
    /// </summary>
    public virtual void parseData(Hashtable p_data)
    {
        
        if (p_data["tiers"] != null)
        {
            m_card3.visible = true;
            Array cardArr = (UnityScript.Lang.Array)(p_data["tiers"] as ArrayList);
            int num;

            if (cardArr != null && 0 < cardArr.length)
            {
                // Only the first tier value picks the color name and image, and the tier count
                // fills {number}. For example, tiers [2, 2, 2] give the red random image and
                // number 3.
                num = Convert.ToInt32(cardArr[0]);
                string message = Localization.getString("TXT_LABEL_RECOMMEND_RADOM");
                message = message.Replace("{color}", Card.TypeName[num] as string);
                message = message.Replace("{number}", cardArr.length + "");
                m_nameLbl3.text = message;

                //card


                if (2 == num)
                {
                    m_card3.image = "Card Pieces/random_red";
                }
                else if (4 == num)
                {
                    m_card3.image = "Card Pieces/random_orange";
                }
                else if (3 == num)
                {
                    m_card3.image = "Card Pieces/random_purple";
                }
                else
                {
                    m_card3.y = 60;
                    m_card3.width = 312;
                    m_card3.height = 225;
                    m_card3.image = "Strategy/Recommend/diamond";
                    UIImage nameBG3 = getView("nameBG3") as UIImage;
                    nameBG3.y = 230;
                    m_nameLbl3.text = Localization.getString("TXT_LABEL_RECOMMEND_DIAMOND");
                    nameBG3.dock = "CX";
                }
            }
            else if (cardArr != null && 0 == cardArr.length)
            {
                m_card3.y = 60;
                m_card3.width = 312;
                m_card3.height = 225;
                m_card3.image = "Strategy/Recommend/diamond";
                UIImage nameBG3 = getView("nameBG3") as UIImage;
                nameBG3.y = 230;
                m_nameLbl3.text = Localization.getString("TXT_LABEL_RECOMMEND_DIAMOND");
                nameBG3.dock = "CX";
            }

            

        }
        Hashtable tempSum = new Hashtable();
        Card c1 = null;
        Card c2 = null;


        if (p_data["playerCardVos"] != null)
        {
            Deck deck = (m_game.user as User).deck;
            ArrayList cardList = p_data["playerCardVos"] as ArrayList;
            if (cardList != null)
            {
                // Groups cards by baseId: tempSum counts each id, and c1 and c2 keep the first two
                // distinct ids in list order. For example, ids A, A, B, C give counts 2, 1, 1 with
                // c1 A and c2 B; C is counted but not shown.
                foreach (Hashtable cardData in cardList) {
                    Card card = deck.createCard(cardData);
                    if (tempSum[card.baseId] == null)
                    {
                        tempSum[card.baseId] = 1;
                        if (c1 == null)
                            c1 = card;
                        else if (c2 == null)
                            c2 = card;
                    }
                    else
                    {
                        // The stored count is read back through its string form and incremented.
                        tempSum[card.baseId] = (int.Parse(tempSum[card.baseId] + "") + 1);
                    }

                }
            }
        }


        if (c1 != null)
        {
            m_nameLbl1.text = c1.name + "  <size=40>x" + tempSum[c1.baseId] + "</size>";
            // With one distinct card, card1 moves left and card3 moves right. If tiers is missing
            // or empty, card3 is hidden and card1 is centered instead.
            if (c2 == null)
            {
                m_card1.assignCard(c1);
                m_card1.visible = true;
                m_card2.visible = false;
                m_card1.x = 166;
                m_card3.x = 540;
                Array cardArr = (UnityScript.Lang.Array)(p_data["tiers"] as ArrayList);
                // Tiers is read again here, so an empty list hides the diamond slot that was set
                // up above.
                if (cardArr == null || 0 >= cardArr.length) 
                {
                    m_card3.visible = false;
                    m_card1.dock = "CX";
                }
            }
            else
            {
                m_card1.visible = true;
                m_card2.visible = true;
                m_card1.assignCard(c1);
                m_card2.assignCard(c2);
                m_nameLbl2.text = c2.name + "  <size=40>x" + tempSum[c2.baseId] + "</size>";
            }


        }
        else if (p_data["tiers"] != null)
        {
            m_card3.visible = true;
            m_card3.dock = "CX";
        }


    
    }



    public override void dispose()
    {
        base.dispose();
    }
}
