/*
 * Shows the home and away lineups side by side, with logos and team names, for a league or a PVP
 * match. One of the two init methods must be called after construction. Each fills both card
 * arrays through sortPlayerCards, which places cards into five slots by position, and then draws
 * them into views named by side and slot index. Tapping the background disposes the screen.
 */
using System.Collections;
using Array = UnityScript.Lang.Array;

public class CompareTeamScreen : UIWindow {
    private GameMain m_game;
    private Match m_match;

    private BaseTeamVo2 homeTeam;
    private BaseTeamVo2 awayTeam;

    private Array homeCards;
    private Array awayCards;
    
    public CompareTeamScreen (GameMain p_game) {
        m_game = p_game;
        m_match = m_game.getMatch();

        parseFile("UIData/CompareTeamScreen");
        name = "CompareTeamScreen";
        
        _setup();
    }
        
    private void _setup() {
        (getView("background") as UIButton).addClickCallback(new ScriptCallback(this.dispose));    
    }

    public virtual void initForLeagueMatch() {
        homeTeam = m_match.homeTeam.vo;
        homeCards = sortPlayerCards(m_game.user.deck.sortedLineup, false);
           
        awayTeam = m_game.user.nextOpponent;
        Hashtable leagueInfoVo = m_game.getMatch().leagueInfoVo;
        Hashtable leagueTeamVo = leagueInfoVo["leagueTeam"] as Hashtable;
        // League opponents arrive as raw hashtables under leagueTeam.players, so they are passed
        // with p_rawData true to be built into PlayerCard objects.
        awayCards = sortPlayerCards((leagueTeamVo["players"] as ArrayList).ToArray(), true);

        drawHomeTeam();
        drawAwayTeam(); 
    }
    
    public virtual void initForPVPMatch() {
        homeTeam = m_match.homeTeam.vo;
        homeCards = sortPlayerCards(m_game.user.deck.sortedLineup, false);
           
        awayTeam = m_game.user.nextOpponent;
        // PVP opponent players are already cards, so no conversion is requested.
        awayCards = sortPlayerCards(awayTeam.players, false);
        
        drawHomeTeam();
        drawAwayTeam();
    }
    
    private void drawHomeTeam() {
        int i;
        
        for(i=0; i<homeCards.Count; i++) {
            PlayerCard playerCard = homeCards[i] as PlayerCard;
            // Slot i maps to the view named "homeCard." + i, so a five-card array fills homeCard.0
            // to homeCard.4.
            UICardV2 cardView = getView("homeCard." + i) as UICardV2;

            cardView.assignCard(playerCard);
        }
        
        (getView("homeTeamLogo") as UIImage).image = "Logo/a" + homeTeam.logoId;
        (getView("homeTeamName") as UILabel).text = homeTeam.teamName;
    }
    
    private void drawAwayTeam() {
        int i;
        
        for(i=0; i<awayCards.Count; i++) {
            PlayerCard playerCard = awayCards[i] as PlayerCard;
            UICardV2 cardView = getView("awayCard." + i) as UICardV2;

            cardView.assignCard(playerCard);
        }
        
        (getView("awayTeamLogo") as UIImage).image = "Logo/a" + awayTeam.logoId;
        (getView("awayTeamName") as UILabel).text = awayTeam.teamName;
    }

    private void showStats(UIButton p_button) {
        // The button name is split at its last delimiter: the text before it names the side and
        // the text after it is the card index. For example, "homeCard" + DELIMITER + "2" gives
        // side homeCard and index 2. Any other side name picks the away array.
        string cardIdentity = p_button.name.Substring(0, p_button.name.LastIndexOf(UIPageTable.DELIMITER));
        int i = UnityScript.Lang.UnityBuiltins.parseInt(p_button.name.Substring(p_button.name.LastIndexOf(UIPageTable.DELIMITER) + 1));
        PlayerCard playerCard = null;
        
        if(cardIdentity == "homeCard") {
            playerCard = (PlayerCard)homeCards[i];
        }
        else {
            playerCard = (PlayerCard)awayCards[i];
        }
    }
    
    private void flipCard(UIButton p_button) {
        CardFlip flipper = p_button as CardFlip;
        if(null == flipper) return;

        flipper.flip();
    }

    private Array sortPlayerCards(Array p_cards, bool p_rawData) {
        Array a = new Array();
        
        for(int i=0; i<p_cards.Count; i++) {
            PlayerCard card = null;
            if(p_rawData) {
                card = new PlayerCard();
                card.assignVo(p_cards[i] as Hashtable);
            } else 
                card = p_cards[i] as PlayerCard;
            
            // For cards that are not raw data, this resets mvp on the caller's own PlayerCard
            // objects, since cards are references and not copies.
            card.mvp = 0;

            int position = card.position;

            // Slots run from position 5 down to 1: 5 goes to slot 0, 4 to 1, 3 to 2, 2 to 3 and 1
            // to 4. A card with any other position is not stored, and a repeated position
            // overwrites the earlier card.
            if (position == 5) {
                a[0] = card;
            }
            else if (position == 4) {
                a[1] = card; 
            }
            else if (position == 3) {
                a[2] = card;
            }
            else if (position == 1) {
                a[4] = card;
            }
            else if (position == 2) {
                a[3] = card;
            }
        }
        
        return a;
    }

    private void toPrev() {
        m_game.handleMessage(0, GameState.GOTO_SEASON);
        dispose();
    }
    
    public override void dispose() {
        base.dispose();
        
        m_game  = null;
        m_match = null;
        
        homeTeam = null;
        awayTeam = null;
        
        homeCards = null;
        awayCards = null;
    }
}
