/*
 * Loads up to two gift banners for the current user from the server and shows them as pages of a
 * swipe list with two page dots. The constructor parses the layout and calls _setup, which wires
 * the views and sends the request. Until onGetBanner sets m_callFinished, update only shows the
 * loading image. After that it counts each banner's remaining time down by wall-clock time,
 * refreshes the digit labels and auto-slides every five seconds. Clicking a banner fills
 * BaseService.apiData, asks GameMain to open the store and disposes the popup.
 */
using System;
using UnityEngine;


[Serializable]
public class VIPBannerPopup : UIWindow
{
    /// <summary>
    /// Shared by every instance. onGetBanner overwrites them with each response's remaintime, so a
    /// banner type missing from a response keeps the previous or initial value.
    /// </summary>
    [NonSerialized]
    public static  long s_firstBannerLeftTime = 21600L;
    [NonSerialized]
    public static  long s_vipBannerLeftTime = 172800L;
	private UISwipeList m_pageTable;
	private GameMain m_game;
	private UIButton m_point1;
	private UIButton m_point2;
	private string HOVER;
	private string NORMAL;
	private int m_currentPage;
	private TimeSpan m_firstBannerLeftTime;
	private TimeSpan m_vipBannerLeftTime;
	private DateTime m_now;
	private UIImage m_loading;
	private bool m_callFinished;
	private bool m_viptimeStart;
	private bool m_firsttimeStart;
	private int BANNER_NUM;
	private int UNSHOW_FLAG;
	private int RECOMMEND_GIFT_STATE_ENABLE;
	private int RECOMMEND_GIFT_STATE_DISENABLE;
	private HttpRequest m_call;
	private bool m_showFirstP;
	private bool m_showVIP;
	private int m_page;
	private float m_autoSildeCount;
	private int m_currPage;
	private bool m_fte;
	public VIPBannerPopup(GameMain p_game)
    {
        HOVER = "Reward/point_hover";
        NORMAL = "Reward/point";
        BANNER_NUM = 2;
        UNSHOW_FLAG = -1;
        RECOMMEND_GIFT_STATE_ENABLE = 1;
        m_game = p_game;
        parseFile("UIData/VIPBannerPopup");
        name = "VIPBannerPopup";
        // _setup looks views up by name, so it must run after parseFile has loaded the layout.
        _setup();
	}
	private void  _setup()
	{
		m_point1 = getView("point_1") as UIButton;
		m_point2 = getView("point_2") as UIButton;
		m_loading = getView("loading") as UIImage;
		m_pageTable = getView("dataList") as UISwipeList;
		m_pageTable.callback = new CallbackAdapter(drawDataPanel);
		m_pageTable.moveOneCallback = new CallableDelegate(moveOneFinished);
		(getView("background") as UIButton).addClickCallback(new ButtonCallable(delegate(UIButton b) {dispose();}));
		setPoint(m_point1, HOVER);
		setPoint(m_point2, NORMAL);
		addPointEvent();
		// Baseline for update: each frame subtracts the time elapsed since this stamp from both
		// countdowns.
		m_now = System.DateTime.Now;
		m_pageTable.getView("time_1_notice.0,0").visible = false;
		m_pageTable.getView("time_1_notice.1,0").visible = false;
		// The request is asynchronous; m_callFinished stays false until onGetBanner runs, and
		// update keeps the loading image visible until then.
		getBannerDate();
        UIColorImage iBg = getView("BGColor") as UIColorImage;
        iBg.alpha = 0.6f;
	}

	/// <summary>
	/// Called by the swipe list after a one-page move. Only pages 0 and 1 change the dots; any
	/// other value just updates m_currentPage.
	/// </summary>
	private void  moveOneFinished(int pageNum, int direction)
	{
		m_currentPage = pageNum;
		if (pageNum == 0) {
			setPoint(m_point1, HOVER);
			setPoint(m_point2, NORMAL);
		} else if (pageNum == 1) {
			setPoint(m_point1, NORMAL);
			setPoint(m_point2, HOVER);
		}
	}

	/// <summary>
	/// Draws one cell. Data 0 gets the VIPbanner2 background and the timeCount_1 view. Data 1 gets
	/// VIPbanner and timeCount_2, in cell 0 when it is the only banner and in cell 1 otherwise. The
	/// tutorial check runs only on the first draw because m_fte latches.
	/// </summary>
	private void  drawDataPanel(object p_data, int p_set, int p_point)
	{
		
		if (!m_fte) {
			m_fte = true;
			if (TutorialController.isStatus(Tutorial.GiftPack)) {
				TutorialController.run();
			}
		}
		// Cell suffix used in view names, e.g. set 1 and point 0 give ".1,0".
		string point = "." + p_set + "," + p_point;
		
		UIImage bannerBg = m_pageTable.getView("bannerBg" + point) as UIImage;
		if (p_data.ToString() == "0") {
			bannerBg.image = "Reward/VIPbanner2";
			m_pageTable.getView("timeCount_2.0,0").visible = false;
			m_pageTable.getView("timeCount_1.0,0").visible = true;
		} else if (p_data.ToString() == "1") {
			bannerBg.image = "Reward/VIPbanner";
			if (!m_showFirstP) {
				m_pageTable.getView("timeCount_2.0,0").visible = true;
				m_pageTable.getView("timeCount_1.0,0").visible = false;
			} else {
				m_pageTable.getView("timeCount_2.1,0").visible = true;
				m_pageTable.getView("timeCount_1.1,0").visible = false;
			}
		}
	}
	
	private void  addPointEvent()
	{
		
		int num = 2;
		for (int i = 1; i <= num; i++) {
			(getView("point_" + i) as UIButton).addClickCallback(new ButtonCallable(changePage));
		}
	}
	
	/// <summary>
	/// Banner slots mirror onGetBanner's layout: first-purchase in slot 0 when shown, VIP in slot 1
	/// after it or in slot 0 alone.
	/// </summary>
	private void  addBannerEvent()
	{
		if (m_showFirstP) {
			(getView("banner." + 0 + ",0") as UIButton).addClickCallback(new ButtonCallable(toFirstP));
		}
		if (m_showVIP) {
			if (m_showFirstP) {
				(getView("banner." + 1 + ",0") as UIButton).addClickCallback(new ButtonCallable(toVIP2));
			} else {
				(getView("banner." + 0 + ",0") as UIButton).addClickCallback(new ButtonCallable(toVIP2));
			}
		}
	}
	
	/// <summary>
	/// Dot names are one-based and pages zero-based. "point_2" parses to 2 and is compared with
	/// m_currentPage + 1; it moves at most one page, and an equal index does nothing.
	/// </summary>
	private void  changePage(UIButton p_btn)
	{
		
		setAllPoint(NORMAL);
		setPoint(p_btn, HOVER);
		string index = p_btn.name.Substring(p_btn.name.IndexOf("_") + 1);
		if (int.Parse(index) < m_currentPage + 1) {
			m_pageTable.moveLeft();
		} else if (int.Parse(index) > m_currentPage + 1) {
			m_pageTable.moveRight();
		}
	}
	
	private void  toVIP2(UIButton p_button)
	{
		
		// Cleared first so keys from an earlier store visit do not stay; startIndex 2 here and 0
		// in toFirstP choose the store position.
		BaseService.apiData.Clear();
		BaseService.apiData.Add("storeCategory", 10);
		BaseService.apiData.Add("startIndex", 2);
		toStore();
	}
	
	private void  toFirstP(UIButton p_button)
	{
		
		BaseService.apiData.Clear();
		BaseService.apiData.Add("storeCategory", 10);
		BaseService.apiData.Add("startIndex", 0);
		toStore();
	}
	
	private void  toStore()
	{
		m_game.handleMessage(0, GameState.GOTO_STORE);
		dispose();
	}
	
	private void  setPoint(UIButton p_btn, string p_image)
	{
		p_btn.normalState = p_image;
	}
	
	private void  setAllPoint(string p_image)
	{
		
		int num = 2;
		for (int i = 1; i <= num; i++) {
			setPoint((getView("point_" + i) as UIButton), p_image);
		}
	}
	
	private void  hidePoint()
	{
		getView("pointBar").visible = false;
	}

	

	/// <summary>
	/// trueFlag is always true; it only stands in for the literal in the comparisons below.
	/// </summary>
	public override void  update()
	{
		
		bool trueFlag = true;
		base.update();
		if (!m_callFinished) {
			m_loading.visible = true;
			return;
		}
		m_loading.visible = false;
		if (m_call != null) {
			m_call.dispose();
		}
		System.DateTime now = System.DateTime.Now;
		TimeSpan refreshTick;
		refreshTick = new TimeSpan();
		// Elapsed wall time is used rather than frame time, so a long stall removes its full
		// duration from both countdowns at once.
		if (now != m_now) {
			refreshTick = now - m_now;
			
			if (m_firsttimeStart) {
				m_firstBannerLeftTime -= refreshTick;
				// At zero or below, the countdown stops, is clamped to a zero span, and the expiry
				// notice is shown.
				if (!(m_firstBannerLeftTime.TotalSeconds > 0)) {
					m_firsttimeStart = false;
					m_firstBannerLeftTime = DateConverter.instance().convertToTimeSpanInterval(0);
					m_pageTable.getView("time_1_notice.0,0").visible = trueFlag;
				}
				showFirstLeftTime(m_firstBannerLeftTime, 0);
			} else if (m_showFirstP == trueFlag) {
				m_pageTable.getView("time_1_notice.0,0").visible = trueFlag;
			}
			if (m_viptimeStart) {
				m_vipBannerLeftTime -= refreshTick;
				if (!(m_vipBannerLeftTime.TotalSeconds > 0)) {
					m_viptimeStart = false;
					m_vipBannerLeftTime = DateConverter.instance().convertToTimeSpanInterval(0);
				}
				// The VIP labels are in cell 1 when the first-purchase banner occupies cell 0, and
				// in cell 0 otherwise.
				if (!m_showFirstP) {
					showVIPLeftTime(m_vipBannerLeftTime, 0);
				} else {
					showVIPLeftTime(m_vipBannerLeftTime, 1);
				}
			}
			m_now = now;
		}
		// Auto-sliding happens only when both banners produced pages.
		if (m_page > 1) {
			m_autoSildeCount += UnityEngine.Time.deltaTime;
			silde();
		}
	}
	private void silde()
	{
		// Traced with m_page 2: each five-second tick calls moveRight, and m_currPage goes 0, 1,
		// 2. On the next tick 3 exceeds 2, so changePage(point_1) moves back toward page 0 and
		// m_currPage resets to 0.
		if (m_autoSildeCount > 5) {
			if (m_currPage + 1 <= m_page) {
				UnityEngine.Debug.Log("m_currPage" + m_currPage);
				m_pageTable.moveRight();
				m_currPage++;
			} else {
				changePage(getView("point_" + 1) as UIButton);
				m_currPage = 0;
			}
			m_autoSildeCount = 0;
		}
	}
	
	/// <summary>
	/// Uses convertToTicker2's "HH:MM:SS" and takes the first two characters of each part, one per
	/// label.
	/// </summary>
	private void  showFirstLeftTime(TimeSpan p_time, object p_index)
	{
		string time = convertToTicker2(p_time);
		string[] splitTime = time.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
		(getView("hour_1." + p_index + ",0") as UILabel).text = splitTime[0].Substring(0, 1);
		(getView("hour_2." + p_index + ",0") as UILabel).text = splitTime[0].Substring(1, 1);
		(getView("minute_1." + p_index + ",0") as UILabel).text = splitTime[1].Substring(0, 1);
		(getView("minute_2." + p_index + ",0") as UILabel).text = splitTime[1].Substring(1, 1);
		(getView("second_1." + p_index + ",0") as UILabel).text = splitTime[2].Substring(0, 1);
		(getView("second_2." + p_index + ",0") as UILabel).text = splitTime[2].Substring(1, 1);
	}
	
	/// <summary>
	/// The VIP layout has two hour digits and full minute and second fields, each prefixed with a
	/// colon.
	/// </summary>
	private void  showVIPLeftTime(TimeSpan p_time, object p_index)
	{
		string time = convertToTicker2(p_time);
		string[] splitTime = time.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
		(getView("h_1." + p_index + ",0") as UILabel).text = splitTime[0].Substring(0, 1);
		(getView("h_2." + p_index + ",0") as UILabel).text = splitTime[0].Substring(1, 1);
		(getView("min." + p_index + ",0") as UILabel).text = ":" + splitTime[1];
		(getView("sec." + p_index + ",0") as UILabel).text = ":" + splitTime[2];
	}
	private void  getBannerDate()
	{
		System.Collections.Hashtable idTable = new System.Collections.Hashtable();
		idTable["userId"] = m_game.user.userId;
		m_callFinished = false;
		m_call = ServiceLayer.getService().getGiftBanner(idTable, new StringCallback(onGetBanner));
	}
	
	private void  onGetBanner(string p_string)
	{
		// A response value that is not an ArrayList becomes an empty array, which disposes the
		// popup below.
		System.Collections.Hashtable respTable = MiniJSON.MiniJSON.jsonDecode(p_string) as System.Collections.Hashtable;
		System.Collections.Hashtable jsonContent = respTable["jsonResponse"] as System.Collections.Hashtable;
		var dataArray = (jsonContent["response"] is System.Collections.ArrayList) ? (jsonContent["response"] as System.Collections.ArrayList).ToArray() : new object[0];
		int code = int.Parse(jsonContent["statusCode"].ToString());
		if (code == ServiceLayer.SERVER_SUCCESS) {
			if (null!=dataArray) {
				if (dataArray.Length == 0) {
					m_callFinished = true;
					dispose();
					return;
				}
				UnityScript.Lang.Array newData = new UnityScript.Lang.Array();
				for (int i = 0; i < dataArray.Length; i++) {
					System.Collections.Hashtable bannerdata = dataArray[i] as System.Collections.Hashtable;
					int recommendType = int.Parse(bannerdata["recommendType"].ToString());
					int status = int.Parse(bannerdata["status"].ToString());
					// Only types 1 and 2 are handled; other types are ignored. Status 0 hides the
					// dot bar, and status 1 adds a page and a data slot.
					switch (recommendType) {
						case 1:
							s_firstBannerLeftTime = long.Parse(bannerdata["remaintime"].ToString());
							m_firsttimeStart = canStartTimeCount(s_firstBannerLeftTime);
							switch (status) {
								case 0:
									hidePoint();
									m_showFirstP = false;
									break;
								case 1:
									newData[0] = 0;
									m_showFirstP = true;
									m_page ++;
									break;
							}
							break;
						case 2:
							s_vipBannerLeftTime = long.Parse(bannerdata["remaintime"].ToString());
							m_viptimeStart = canStartTimeCount(s_vipBannerLeftTime);
							switch (status) {
								case 0:
									hidePoint();
									m_showVIP = false;
									break;
								case 1:
									// The slot choice reads m_showFirstP, so a type 2 entry placed
									// before a type 1 entry in the response lands in slot 0.
									if (!m_showFirstP) {
										hidePoint();
										newData[0] = 1;
									} else {
										newData[1] = 1;
									}
									m_showVIP = true;
									m_page ++;
									break;
							}
							break;
					}
				}
				// The server times are divided by 1000 before conversion; integer division drops
				// the remainder.
				m_firstBannerLeftTime = DateConverter.instance().convertToTimeSpanInterval(s_firstBannerLeftTime / 1000);
				m_vipBannerLeftTime = DateConverter.instance().convertToTimeSpanInterval(s_vipBannerLeftTime / 1000);
				m_pageTable.maxPage = m_page;
				m_pageTable.data = newData;
				m_pageTable.draw();
				addBannerEvent();
				m_callFinished = true;
				// Non-short-circuit &; the popup closes when neither banner is shown.
				if (!m_showFirstP & !m_showVIP) {
					dispose();
				}
			}
		} else {
			m_callFinished = true;
			dispose();
		}
	}
	/// <summary>
	/// Only a positive remaining time starts a countdown.
	/// </summary>
	private bool canStartTimeCount(long p_time)
	{
		return (p_time > 0)?true:false;
	}
	/// <summary>
	/// Days are folded into hours, e.g. 1 day 2 h 3 min 4 s gives "26:03:04". Parts under 10 are
	/// zero-padded.
	/// </summary>
	public virtual string convertToTicker2(TimeSpan p_timeSpan)
	{
		string time = string.Empty;
		int day = p_timeSpan.Days;
		int hh = p_timeSpan.Hours;
		int mm = p_timeSpan.Minutes;
		int ss = p_timeSpan.Seconds;
		if (day > 0) {
			hh += (day * 24);
		}
		time += (hh>=10)?hh.ToString():"0"+hh;
		time += ":";
		time += (mm>=10)?mm.ToString():"0"+mm;
		time += ":";
		time += (ss>=10)?ss.ToString():"0"+ss;
		return time;
	}
	internal void  kg()
	{
		dispose();
	}
}
