/*
 * Holds numeric result codes for server responses and hands out the single BaseService the rest of
 * the code uses. getService creates the ServiceLayer instance and picks the backend on its first
 * call only. Later calls return the stored service unchanged.
 */
using UnityEngine;

[System.Serializable]
public class ServiceLayer
{
	/// <summary>
	/// Success is zero and the generic error is negative. The other codes fall in blocks such as
	/// 1001–1999, 6000–6002, 11000–11002 and 13001–13037.
	/// </summary>
	[System.NonSerialized]
	public static int SERVER_SUCCESS = 0;
	[System.NonSerialized]
	public static int SERVER_ERROR = -1;
	[System.NonSerialized]
	public static int SERVER_REVISION_ERROR = 1999;
	[System.NonSerialized]
	public static int SERVER_CARD_USED = 1003;
	[System.NonSerialized]
	public static int SERVER_NO_COINS = 1008;
	[System.NonSerialized]
	public static int SERVER_LEVEL_TOO_LOW = 3003;
	[System.NonSerialized]
	public static int SERVER_APP_PURCHASED_FAILED = 9000; //IAP购买验证失败或者平台订单重复
	
	[System.NonSerialized]
	public static int SERVER_NO_GIFT_KEY = 8009; //礼包码 不存在
		
	[System.NonSerialized]
	public static int SERVER_LACK_VIP_LEVEL = 6000; //vip不够
	
	[System.NonSerialized]
	public static int SERVER_LACK_DIAMOND = 6001; //钻石不够

	[System.NonSerialized]
	public static int SERVER_NO_BUY_ENERGY_TIME = 6002; //购买体力，已经不能再购买 
	
	[System.NonSerialized]
	public static int IN_OTHER_LEAGUE = 11000; //正在别的联赛
	
	[System.NonSerialized]
	public static int CAN_NOT_JOIN = 11001;
	
	[System.NonSerialized]
	public static int RATING_ENOUGH = 11002;
	
	[System.NonSerialized]
	public static int DIAMOND_ENOUGH = 1020;
	[System.NonSerialized]
	public static int NO_ENOUGH_CARD_SPACE = 1050;
	[System.NonSerialized]
	public static int NO_MYSTERIOUS_CARD = 1051;
	[System.NonSerialized]
	public static int VIP_LEVEL_NOT_ENOUGH = 10000;
	[System.NonSerialized]
	public static int LOST_CARD = 1001;
	
	[System.NonSerialized]
	public static int NO_CLUB_ITEM = 13009;
	
	[System.NonSerialized]
	public static int NO_CLUB_CONTRIBUTE = 13015;
	[System.NonSerialized]
	public static int NO_CLUB_POSITION = 13005;
	[System.NonSerialized]
	public static int NO_OUTOFTIME = 13006;
	
	[System.NonSerialized]
	public static int NO_DONNOTEXIST = 13007;
	
	[System.NonSerialized]
	public static int CLUB_BAD_CLUBID = 13016;
	[System.NonSerialized]
	public static int CLUB_MESSAGE_NOT_FOUND = 13017;
	
	[System.NonSerialized]
	public static int CLUB_LOW_PERMISSION = 13018;
	
	[System.NonSerialized]
	public static int CLUB_AREADYIN = 13001;
	[System.NonSerialized]
	public static int CLUB_NOTENOUGHCONTRIBUTION = 13021;
	[System.NonSerialized]
	public static int CLUB_FULLMEMBER = 13022;
	[System.NonSerialized]
	public static int CHAT_CANNOTSPEAK = 14001;
	[System.NonSerialized]
	public static int CHAT_AREADYGET = 13036;
	[System.NonSerialized]
	public static int CHAT_ALLGONE = 13037;
	[System.NonSerialized]
	public static int OUTOF_CLUB = 13019;
	
	[System.NonSerialized]
	public static int ILLEAGAL_CHARACTER = 15001;
	
	[System.NonSerialized]
	public static ServiceLayer s_instance;
	/// <summary>
	/// In this class, it is set only by the first getService call and returned as is afterwards.
	/// </summary>
	[System.NonSerialized]
	public static BaseService m_service;
	/// <summary>
	/// Private and never reassigned in this class, so getService takes the RemoteService branch.
	/// Changing the initializer to false selects MockService instead.
	/// </summary>
	[System.NonSerialized]
	private static bool useRemoteServer = true;
	
	/// <summary>
	/// Takes an Accessor but keeps nothing; the instance exists so that s_instance marks that the
	/// backend has been chosen.
	/// </summary>
	public ServiceLayer(Accessor p_accessor)
	{
	}
	
	public static BaseService getService()
	{
		// The null check is on s_instance, not on m_service, so the backend is fixed once the
		// first call has chosen it.
		if ((null == s_instance)) {
			s_instance = new ServiceLayer(new Accessor());
			if (useRemoteServer) {
				m_service = RemoteService.getInstance();
			}
			else {
				m_service = MockService.getInstance();
			}
		}
		return m_service;
	}
}
