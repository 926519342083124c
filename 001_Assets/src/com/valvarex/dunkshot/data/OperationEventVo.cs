/*
 * Reads an operation event from a decoded hashtable: its type, name, description and start and end
 * dates. Each key that is absent or null leaves its field unchanged, so a fresh object keeps 0 or
 * null there.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;

[Serializable]
public class OperationEventVo
{
	private int m_type;
	private string m_eventName;
	private string m_description;
	private long m_startDate;
	private long m_endDate;

	public virtual void deserialize(Hashtable p_event)
	{
		if (!RuntimeServices.EqualityOperator(null, p_event["type"]))
			m_type = int.Parse(p_event["type"].ToString());
		if (!RuntimeServices.EqualityOperator(null, p_event["eventName"]))
			m_eventName = p_event["eventName"].ToString();
		if (!RuntimeServices.EqualityOperator(null, p_event["description"]))
			m_description = p_event["description"].ToString();
		// The dates stay raw longs; nothing in this class converts them to DateTime.
		if (!RuntimeServices.EqualityOperator(null, p_event["startDate"]))
			m_startDate = Convert.ToInt64(p_event["startDate"]);
		if (!RuntimeServices.EqualityOperator(null, p_event["endDate"]))
			m_endDate = Convert.ToInt64(p_event["endDate"]);
	}

	public virtual int type { get { return m_type; } }
	public virtual string eventName { get { return m_eventName; } }
	public virtual string description { get { return m_description; } }
	public virtual long startDate { get { return m_startDate; } }
	public virtual long endDate { get { return m_endDate; } }
}
