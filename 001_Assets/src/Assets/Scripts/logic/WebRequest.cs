/*
 * Wraps one HTTP call to the game server. The constructor starts it, and update, called
 * repeatedly, waits for it to finish before handing the response text to the callback.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class WebRequest
{
	private Server m_server;
	private Boo.Lang.ICallable m_callback;
	private WWW m_www;

	public WebRequest(Server p_server, string p_call, Hashtable p_postData, Boo.Lang.ICallable p_callback)
	{
		m_server = p_server;
		m_callback = p_callback;
		// With post data, every entry becomes a form field and the request is a POST; without it,
		// the URL alone is fetched.
		if (null != p_postData)
		{
			WWWForm form = new WWWForm();
			foreach (DictionaryEntry field in p_postData)
				form.AddField(field.Key.ToString(), field.Value.ToString());
			m_www = new WWW(Server.MAIN_URL + p_call, form.data, form.headers);
		}
		else
			m_www = new WWW(Server.MAIN_URL + p_call);
	}

	public virtual void update(float p_time)
	{
		// Nothing happens until the request is done. The request leaves the server's list before
		// its callback runs, and the WWW is disposed only after the callback has been given its
		// text.
		if (m_www.isDone)
		{
			m_server.removeCall(this);
			if (null != m_callback)
				m_callback.Call(new object[] { m_www.text });
			m_www.Dispose();
		}
	}
}
