using UnityEngine;
using System;

[System.Serializable]
public class GameMessage : IPriorityQueueElement
{
	// The message type of a state change that names no type.
	public const int NONE = 0;

	public GameMessage( double p_dispatchTime, int p_sender, int p_receiver, int p_type, object p_extraInfo )
	{
		m_dispatchTime = p_dispatchTime;
		m_sender = p_sender;
		m_receiver = p_receiver;
		m_type = p_type;
		m_extraInfo = p_extraInfo;
		
		// The dispatcher's queue is ascending: earliest dispatch time (in milliseconds) first.
		priority = (int)( p_dispatchTime * 1000 );
	}
	
	public virtual double dispatchTime
	{
		get { return m_dispatchTime; }
	}
	
	public virtual int receiver
	{
		get { return m_receiver; }
	}
	
	public virtual int type
	{
		get { return m_type; }
	}
	
	public virtual object extraInfo
	{
		get { return m_extraInfo; }
	}
	
	private double m_dispatchTime;
	private int m_sender;
	private int m_receiver;
	private int m_type;
	private object m_extraInfo;
};
