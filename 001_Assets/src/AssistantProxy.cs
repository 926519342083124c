using System;
using System.Collections;

/// <summary>
/// Each call queues an HttpRequest on the shared RemoteService and returns it, so the caller can
/// set a timeout or read the status. The last constructor argument is the request type. reportError
/// records it as "method", and only type 1 adds the post data to the report.
/// </summary>
[System.Serializable]
public class AssistantProxy
{
	private RemoteService m_service;

	public AssistantProxy(RemoteService p_service){
		m_service = p_service;
	}

	/// <summary>
	/// Gets the activitys.
	/// </summary>
	/// <returns>The activitys.</returns>
	/// <param name="p_postData">P_post data.</param>
	public virtual HttpRequest getActivitys(System.Collections.Hashtable p_postData, Boo.Lang.ICallable p_callback)
	{
		// Type 0, so an error report for this call carries no parameters.
		string sCallURL = Environment.getServiceURL () + GameServerPath.GET_ACTIVITYS;
		HttpRequest request = new HttpRequest(m_service, sCallURL, p_postData, p_callback, 0);
		m_service.addCall(request);
		return request;
	}

	/// <summary>
	/// Receives the reward.离线奖励接口
	/// </summary>
	/// <returns>The reward.</returns>
	/// <param name="p_postData">P_post data.</param>
	/// <param name="p_callback">P_callback.</param>
	public virtual HttpRequest receiveReward(Hashtable p_postData, Boo.Lang.ICallable p_callback)
	{
		// Type 1, so an error report for this call includes the post data as JSON.
		string sCallURL = Environment.getServiceURL () + GameServerPath.RECEIVE_REWARD;
		HttpRequest request = new HttpRequest(m_service, sCallURL, p_postData, p_callback, 1);
		m_service.addCall(request);
		return request;
	}

	/// <summary>
	/// Scouts the search.搜索足球卡
	/// </summary>
	/// <returns>The search.</returns>
	/// <param name="p_postData">P_post data.</param>
	/// <param name="p_callback">P_callback.</param>
	public virtual HttpRequest scoutSearch(System.Collections.Hashtable p_postData, Boo.Lang.ICallable p_callback)
	{
		string sCallURL = Environment.getServiceURL () + GameServerPath.SCOUT_SEARCH;
		HttpRequest request = new HttpRequest(m_service, sCallURL, p_postData, p_callback, 1);
		m_service.addCall(request);
		return request;
	}

	/// <summary>
	/// Signings the card.签约足球卡
	/// </summary>
	/// <returns>The card.</returns>
	/// <param name="p_postData">P_post data.</param>
	/// <param name="p_callback">P_callback.</param>
	public virtual HttpRequest signingCard(System.Collections.Hashtable p_postData, Boo.Lang.ICallable p_callback)
	{
		string sCallURL = Environment.getServiceURL () + GameServerPath.SIGNING_CARD;
		HttpRequest request = new HttpRequest(m_service, sCallURL, p_postData, p_callback, 1);
		m_service.addCall(request);
		return request;
	}

	/// <summary>
	/// Drops the card.放弃现有足球卡
	/// </summary>
	/// <returns>The card.</returns>
	/// <param name="p_postData">P_post data.</param>
	/// <param name="p_callback">P_callback.</param>
	public virtual HttpRequest dropCard(System.Collections.Hashtable p_postData, Boo.Lang.ICallable p_callback)
	{
		string sCallURL = Environment.getServiceURL () + GameServerPath.DROP_CARD;
		HttpRequest request = new HttpRequest(m_service, sCallURL, p_postData, p_callback, 1);
		m_service.addCall(request);
		return request;
	}

	/// <summary>
	/// Gets the scout.充值界面点赞信息
	/// </summary>
	/// <returns>The scout.</returns>
	/// <param name="p_postData">P_post data.</param>
	/// <param name="p_callback">P_callback.</param>
	public virtual HttpRequest getScout(Hashtable p_postData, Boo.Lang.ICallable p_callback)
	{
		// Type 0 like getActivitys, so its parameters are left out of error reports.
		string sCallURL = Environment.getServiceURL () + GameServerPath.GET_SCOUT;
		HttpRequest request = new HttpRequest(m_service, sCallURL, p_postData, p_callback, 0);
		m_service.addCall(request);
		return request;
	}

	/// <summary>
	/// Gets the user task reward.领取每日工资任务奖励
	/// </summary>
	/// <returns>The user task reward.</returns>
	/// <param name="p_postData">P_post data.</param>
	/// <param name="p_callback">P_callback.</param>
	public virtual HttpRequest getUserTaskReward(Hashtable p_postData, Boo.Lang.ICallable p_callback)
	{
		// Also type 0, so the post data never reaches an error report.
		string sCallURL = Environment.getServiceURL () + GameServerPath.GET_TASK_REWARD;
		HttpRequest request = new HttpRequest(m_service, sCallURL, p_postData, p_callback, 0);
		m_service.addCall(request);
		return request;
	}
}
