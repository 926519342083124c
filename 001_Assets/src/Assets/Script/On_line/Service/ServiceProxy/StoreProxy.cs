/*
 * Sends store requests for item lists, purchase checks, purchases, purchase transactions,
 * unfinished invoices and energy through the RemoteService given at construction. Each method
 * builds an address from Environment.getServiceURL(), wraps it with the caller's post data and
 * callback in an HttpRequest, hands it to addCall and returns it. Only buyItem chooses its path at
 * run time, from the post data's type entry and the channel type.
 */
using System;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class StoreProxy
{
	private RemoteService m_service;

	public StoreProxy(RemoteService p_service)
	{
		m_service = p_service;
	}

	public virtual HttpRequest getItems(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.GET_ITEMS;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback, 0);
		m_service.addCall(httpRequest);
		return httpRequest;
	}

	public virtual HttpRequest checkBuyItem(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.CHECK_BUY_ITEM;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback);
		m_service.addCall(httpRequest);
		return httpRequest;
	}

	/// <summary>
	/// When the post data's "type" entry equals "server", the endpoint depends on
	/// Environment.getChannelType(): "cps" selects BUY_ITEM_FROM_ALI and "lianyun" selects
	/// BUY_ITEM_FROM_PAYAUG. Any other type value goes to BUY_ITEM, including a missing key, which
	/// the Hashtable indexer reads as null.
	/// </summary>
	public virtual HttpRequest buyItem(Hashtable p_postData, ICallable p_callback)
	{
		string url = null;
		// Boo's runtime equality compares by value; the Hashtable entry is typed object, so a
		// plain == against the literal would only compare references.
		if (RuntimeServices.EqualityOperator(p_postData["type"], "server"))
		{
			if (Environment.getChannelType() == "cps")
			{
				url = Environment.getServiceURL() + GameServerPath.BUY_ITEM_FROM_ALI;
			}
			else if (Environment.getChannelType() == "lianyun")
			{
				url = Environment.getServiceURL() + GameServerPath.BUY_ITEM_FROM_PAYAUG;
			}
		}
		else
		{
			url = Environment.getServiceURL() + GameServerPath.BUY_ITEM;
		}
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback);
		m_service.addCall(httpRequest);
		return httpRequest;
	}

	public virtual HttpRequest openTransactionForPurchaseItem(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.PURCHASE_ITEM_OPEN_TRANSACTION;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback);
		m_service.addCall(httpRequest);
		return httpRequest;
	}

	public virtual HttpRequest getUnfinishedInvoiceId(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.GET_UNFINISHED_INVOICE;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback);
		m_service.addCall(httpRequest);
		return httpRequest;
	}

	public virtual HttpRequest buyEnergy(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.BUY_ENERGY;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback);
		m_service.addCall(httpRequest);
		return httpRequest;
	}
}
