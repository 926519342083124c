// Stand-in for the game's server: its in-memory state (users, their team and cards, clubs, chat, leagues…),
// changed by the calls; no game rules beyond keeping it consistent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public class Card
	{
		public int Id, BaseId, Tier = 1, Type = 4, SubType = 1, State = 3, Evolved = 1, Level = 1, MaxLevel = 30, Exp, Rating;
		public string Name;
		public int[] Skills = new int[7];   // shoot dunk defense rebound passing awareness(vision) speed
		public int Jersey, Face, Hair, HairColor, Skin, Archetype, Mvp;
		public Dictionary<string, int>[] Stats = { new Dictionary<string, int>(), new Dictionary<string, int>() };   // league and PVP totals, under the match results' keys
		public int OwnerId;                 // a player card, for gear worn by it (0: free)
		public long CreateDate;
		public bool IsGear { get { return Type == 3; } }
	}

	public class Message
	{
		public int Id, Type, FromUserId;
		public string Title, Content, FromName;
		public long Date;
		public bool Read;
		public int RewardCoins, RewardDiamonds;
		public bool Picked;
	}

	public class Report
	{
		public int Id, Type, OpponentId, MyScore, OpScore;
		public int Coins, Fans, Cups;   // what a PVP match paid its attacker
		public string OpponentName;
		public long Date;
	}

	public class ChatLine
	{
		public int Id, UserId;
		public int Type = 2, Interaction;   // club chat: 2 a message, 3 a join request, 4 an interaction (1 energy, 2 a match, 3 a blessing), 7 a gift
		public string Name, Content;
		public long Date;
		public bool Speaker;
		public List<int> Answered = new List<int>();
	}

	public class Member
	{
		public int UserId, Role = 3, Contribution;   // role 1 president, 2 director, 3 member
		public int SignIns, Repairs, Donations;      // sign-ins this month, diamond sign-ins and donations today
		public Dictionary<int, int> Interactions = new Dictionary<int, int>();   // interaction type: times used today
		public long JoinDate, LastSignIn, LastInteraction, LastDonate;
	}

	public class Club
	{
		public int Id, Level = 1, Logo = 1, OwnerId, Funds, Exp, MaxMembers = 30;
		public string Name, Notice = "", Location = "";
		public double Lat, Lng;
		public List<Member> Members = new List<Member>();
		public List<ChatLine> Chat = new List<ChatLine>();
		public List<int> JoinRequests = new List<int>();
		public List<Gift> Gifts = new List<Gift>();
		public List<MarketCard> Market = new List<MarketCard>();
		public Dictionary<int, int> Sold = new Dictionary<int, int>();   // the club store's items sold, by clubMarketId
		public Member Find(int userId) { return Members.FirstOrDefault(m => m.UserId == userId); }
	}

	public class Gift { public int Id, FromUserId, Total, Left; public List<int> Takers = new List<int>(); }

	public class MarketCard { public int Id, SellerId, Price; public Card Card; public long Until; }

	public class User
	{
		public int Id, ClubId;
		public string SocialId, SocialName, Thumbnail = "";
		public bool IsGuest, FirstLogin = true, TeamCreated;
		public string TeamName = "";
		public int LogoId, JerseyId, PrimaryColor, SecondaryColor, Level = 1, Exp;
		// Coin and Diamond start as the welcome gift that the tutorial's CreateTeam scene counts up from 0 (FTEPopup: 5000 coins, 400 diamonds);
		// MaxEnergy and DeckSpace start where the client's VIP store items 128 and 129 count their buys from (StoreScreen: maxEnergy - 20, deck.size - 70)
		public int Coin = 5000, Diamond = 400, Energy = 20, MaxEnergy = 20, EnergyBought, Boosts = 3, ClockResets, Speaker = 1;
		public int MaxCoins = 1000000;      // the most coins the wallet holds (the client refuses a sale above it)
		public int VipLv, Honor, PvpGroup = 1, Fans = 100, MaxFans = 1000, Fte, Blessing;
		public int FansSeen, BlessingSeen;   // fans and blessings when the fans screen last showed them
		public int Offense = 1, Defense = 4;   // the client's own tactics (User.cs): Basic Offense, Man To Man
		public int MaxStorage = 50, DeckSpace = 70;
		public long LastEnergy;
		public double Lat, Lng;
		public int Mysterious = 2;
		public int CoinScouts, DiamondScouts;   // the scout's searches on the day of LastScout
		public long LastScout;
		public int Wins, Losses, PvpWins, PvpLosses, LeagueId = 1, BestLeague = 1, LeagueGame, PlayoffRound;
		public bool LeagueStarted = true;   // a new team plays in the Rookie League
		public Dictionary<int, int> LeagueStars = new Dictionary<int, int>();   // a league's best season: the playoff games won
		public List<Card> Cards = new List<Card>();
		public List<Message> Messages = new List<Message>();
		public List<Report> Reports = new List<Report>();
		public HashSet<int> TasksDone = new HashSet<int>();
		public HashSet<string> CodesUsed = new HashSet<string>();
		public List<Card> Scouted = new List<Card>();
		public Dictionary<int, int> Bought = new Dictionary<int, int>();
		public int PendingOpponent, PendingLeagueMatch;
		public Dictionary<int, Draw> SecondDraws = new Dictionary<int, Draw>();   // the card a diamond buys after a match's free pick, by draw type (2 league, 1 champion)
		public Card Find(int id) { return Cards.FirstOrDefault(c => c.Id == id); }
		public IEnumerable<Card> Players { get { return Cards.Where(c => c.Type == 4); } }
		public int Rating { get { List<Card> l = Cards.Where(c => c.Type == 4 && c.State == 1).ToList(); return l.Count == 0 ? 0 : (int)l.Average(c => c.Rating); } }
		// the lineup's rating as the client counts it (Deck.lineupRating): the starters' skills with their gear's
		public int LineupRating { get { return Cards.Where(c => c.Type == 4 && c.State == 1).Sum(c => c.Skills.Sum() + Cards.Where(g => g.IsGear && g.OwnerId == c.Id).Sum(g => g.Skills.Sum())); } }
	}

	// One of the five face-down rewards after a league match: a player card, a gear card or coins, and its price in diamonds as the second pick.
	public class Draw
	{
		public Card Base;
		public int Coin, Cost;
	}

	// A store item: what it costs (currencyType 1 coins, 3 diamonds, 2 real money) and what it gives.
	public class StoreItem
	{
		public int Id, Category, CurrencyType, Cost, UnlockLevel, Hot;
		public int Coins, Diamonds, Energy, Boosts, DeckSpace, Speaker, PlayerCards, GearCards, MinTier = 1, MaxEnergy;
	}

	public class State
	{
		public readonly Dictionary<int, User> Users = new Dictionary<int, User>();
		public readonly Dictionary<int, Club> Clubs = new Dictionary<int, Club>();
		public readonly List<ChatLine> WorldChat = new List<ChatLine>();
		public readonly List<StoreItem> Store = new List<StoreItem>();
		public readonly List<Card> PlayerCatalog = new List<Card>();
		public readonly List<Card> GearCatalog = new List<Card>();
		public User Current;          // the last user signed in: calls that post no userId are theirs
		int m_nextUser = 1001, m_nextCard = 1, m_nextClub = 1, m_nextMsg = 1, m_nextOther = 1;
		readonly Random m_random = new Random(7);

		static readonly string[] First = { "Mike", "Leo", "Sam", "Tony", "Jay", "Chris", "Kevin", "Paul", "Ray", "Dan", "Tim", "Ben" };
		static readonly string[] Last = { "Chen", "Wang", "Lee", "Park", "Smith", "Brown", "Stone", "Hill", "King", "Ford", "Young", "Gray" };

		public static long Now { get { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); } }
		public int NextId() { return m_nextOther++; }
		public int NextMessageId() { return m_nextMsg++; }
		public Random Random { get { return m_random; } }

		public State()
		{
			for (int i = 0; i < 40; i++)
			{
				int tier = 1 + i % 6, pos = 1 + i % 5;
				Card c = new Card { BaseId = 100 + i, Name = First[i % First.Length] + " " + Last[(i * 5) % Last.Length], Tier = tier, Type = 4, SubType = pos, Jersey = 4 + i % 50, Face = i % 4, Hair = i % 6, HairColor = i % 3, Skin = i % 4, Archetype = 1 + i % 3 };
				for (int s = 0; s < 7; s++) c.Skills[s] = 30 + tier * 8 + (i * 7 + s * 13) % 15;
				c.Rating = (int)c.Skills.Average();
				PlayerCatalog.Add(c);
			}
			// two of a new team's starters (below) are the cards the welcome gift (the client's FTERewardScreen) reveals first
			PlayerCatalog[25].BaseId = 2003;
			PlayerCatalog[18].BaseId = 1006;
			for (int i = 0; i < 21; i++)
			{
				int tier = 1 + i % 6;
				Card g = new Card { BaseId = 500 + i, Name = "Gear " + (i + 1), Tier = tier, Type = 3, SubType = 1 + i % 3, MaxLevel = 1 };
				g.Skills[i % 7] = 2 + tier * 2;
				GearCatalog.Add(g);
			}
			// the client's tabs: category 10 diamonds, 12 cards & packs, 11 resources (boosts, energy, coins from index 6, where the coins button opens it), 13 VIP (the client lets each VIP level buy them so many times); currencyType 2 is real money (never succeeds here)
			Store.Add(new StoreItem { Id = 101, Category = 12, CurrencyType = 1, Cost = 1000, PlayerCards = 1, MinTier = 1 });
			Store.Add(new StoreItem { Id = 102, Category = 12, CurrencyType = 3, Cost = 30, PlayerCards = 1, MinTier = 3, Hot = 1 });
			Store.Add(new StoreItem { Id = 103, Category = 12, CurrencyType = 3, Cost = 100, PlayerCards = 3, GearCards = 2, MinTier = 4 });
			Store.Add(new StoreItem { Id = 104, Category = 12, CurrencyType = 1, Cost = 800, GearCards = 1, MinTier = 1 });
			Store.Add(new StoreItem { Id = 105, Category = 12, CurrencyType = 3, Cost = 20, DeckSpace = 5 });
			Store.Add(new StoreItem { Id = 113, Category = 11, CurrencyType = 3, Cost = 60, Boosts = 10 });
			Store.Add(new StoreItem { Id = 121, Category = 11, CurrencyType = 1, Cost = 500, Boosts = 1 });
			Store.Add(new StoreItem { Id = 122, Category = 11, CurrencyType = 3, Cost = 10, Boosts = 5 });
			Store.Add(new StoreItem { Id = 123, Category = 11, CurrencyType = 3, Cost = 5, Speaker = 3 });
			Store.Add(new StoreItem { Id = 111, Category = 11, CurrencyType = 3, Cost = 10, Energy = 10 });
			Store.Add(new StoreItem { Id = 112, Category = 11, CurrencyType = 1, Cost = 2000, Energy = 5 });
			Store.Add(new StoreItem { Id = 132, Category = 11, CurrencyType = 3, Cost = 50, Coins = 30000 });
			Store.Add(new StoreItem { Id = 131, Category = 11, CurrencyType = 3, Cost = 10, Coins = 5000 });
			Store.Add(new StoreItem { Id = 128, Category = 13, CurrencyType = 3, Cost = 50, MaxEnergy = 2 });
			Store.Add(new StoreItem { Id = 129, Category = 13, CurrencyType = 3, Cost = 50, DeckSpace = 5 });
			Store.Add(new StoreItem { Id = 133, Category = 10, CurrencyType = 2, Cost = 6, Diamonds = 60 });
			Store.Add(new StoreItem { Id = 134, Category = 10, CurrencyType = 2, Cost = 30, Diamonds = 320 });
			// other teams to meet in PVP, rankings and clubs
			for (int i = 0; i < 8; i++)
			{
				User npc = NewUser("npc" + i, "Team " + Last[i], true);
				npc.TeamName = Last[i] + " " + new[] { "Hawks", "Bulls", "Kings", "Suns", "Nets", "Jazz", "Heat", "Magic" }[i];
				npc.TeamCreated = true; npc.FirstLogin = false;
				npc.Level = 1 + i * 2; npc.Honor = 100 * i; npc.Wins = i * 3; npc.Losses = 10 - i; npc.PvpGroup = 1 + i % 3;
				npc.LogoId = i; npc.JerseyId = i % 6;
			}
			Club a = NewClub(Users[1001 + 0], "Dunkers", 31.2, 121.5);
			Club b = NewClub(Users[1001 + 1], "Rim Rockers", 39.9, 116.4);
			Join(a, Users[1001 + 2]); Join(b, Users[1001 + 3]);
			foreach (Club club in new[] { a, b })   // a member of each asks for a match and for energy
			{
				User m = Users[club.Members[1].UserId];
				club.Chat.Add(new ChatLine { Id = NextId(), UserId = m.Id, Name = m.TeamName, Type = 4, Interaction = 2, Content = "Who wants a match?", Date = Now });
				club.Chat.Add(new ChatLine { Id = NextId(), UserId = m.Id, Name = m.TeamName, Type = 4, Interaction = 1, Content = "Send me some energy!", Date = Now });
			}
			WorldChat.Add(new ChatLine { Id = NextId(), UserId = 1001, Name = Users[1001].TeamName, Content = "Welcome to the court!", Date = Now });
			Current = null;
		}

		public User NewUser(string socialId, string name, bool guest)
		{
			User u = new User { Id = m_nextUser++, SocialId = socialId, SocialName = name, IsGuest = guest, LastEnergy = Now };
			Users[u.Id] = u;
			// a starting five in the lineup, one more for each position on the bench (deck), two in storage, and two gear cards
			for (int pos = 1; pos <= 5; pos++) AddCard(u, PlayerCatalog.First(c => c.SubType == pos && c.Tier == 1 + (pos % 2)), 1);
			for (int pos = 1; pos <= 5; pos++) AddCard(u, PlayerCatalog.First(c => c.SubType == pos && c.Tier != 1 + (pos % 2)), 2);
			for (int i = 0; i < 2; i++) AddCard(u, PlayerCatalog[20 + i], 3);
			AddCard(u, GearCatalog[0], 2);
			AddCard(u, GearCatalog[1], 2);
			u.Messages.Add(new Message { Id = NextMessageId(), Type = 1, Title = "Welcome", Content = "Welcome, coach! Here is a gift to start.", FromName = "System", Date = Now, RewardCoins = 1000 });
			return u;
		}

		public Card AddCard(User u, Card baseCard, int state)
		{
			Card c = new Card
			{
				Id = m_nextCard++, BaseId = baseCard.BaseId, Name = baseCard.Name, Tier = baseCard.Tier, Type = baseCard.Type, SubType = baseCard.SubType,
				State = state, Rating = baseCard.Rating, Skills = (int[])baseCard.Skills.Clone(), Jersey = baseCard.Jersey, Face = baseCard.Face,
				Hair = baseCard.Hair, HairColor = baseCard.HairColor, Skin = baseCard.Skin, Archetype = baseCard.Archetype, MaxLevel = baseCard.MaxLevel, CreateDate = Now
			};
			u.Cards.Add(c);
			return c;
		}

		public Card RandomCard(bool gear, int minTier)
		{
			List<Card> pool = (gear ? GearCatalog : PlayerCatalog).Where(c => c.Tier >= minTier).ToList();
			return pool[m_random.Next(pool.Count)];
		}

		public Club NewClub(User owner, string name, double lat, double lng)
		{
			Club c = new Club { Id = m_nextClub++, Name = name, OwnerId = owner.Id, Lat = lat, Lng = lng, Notice = "Welcome to " + name };
			Clubs[c.Id] = c;
			Join(c, owner).Role = 1;
			Gift gift = new Gift { Id = NextId(), FromUserId = owner.Id, Total = 5000, Left = 5000 };
			c.Gifts.Add(gift);
			c.Chat.Add(new ChatLine { Id = NextId(), UserId = owner.Id, Name = owner.TeamName, Content = "Welcome to " + name + "!", Date = Now });
			c.Chat.Add(new ChatLine { Id = gift.Id, UserId = owner.Id, Name = owner.TeamName, Type = 7, Content = "A gift of " + gift.Total + " coins for the club!", Date = Now });
			return c;
		}

		public Member Join(Club c, User u)
		{
			Member m = new Member { UserId = u.Id, JoinDate = Now };
			c.Members.Add(m);
			u.ClubId = c.Id;
			return m;
		}

		public void Leave(Club c, User u)
		{
			c.Members.RemoveAll(m => m.UserId == u.Id);
			u.ClubId = 0;
			if (c.Members.Count == 0) Clubs.Remove(c.Id);
			else if (c.OwnerId == u.Id) { c.OwnerId = c.Members[0].UserId; c.Members[0].Role = 1; }
		}

		public User Get(int id) { return Users.TryGetValue(id, out User u) ? u : null; }
		public Club ClubOf(User u) { return u != null && Clubs.TryGetValue(u.ClubId, out Club c) ? c : null; }
	}
}
