/*
 * Delivers messages to registered entities, either at once or after a delay measured on a clock
 * that the caller advances. dipatch looks the receiver up in EntityManager and handles a
 * non-positive delay immediately. Otherwise it queues a GameMessage stamped with clock plus delay,
 * and dispatchDelayedMessages advances the clock and then delivers every message that has come
 * due.
 */
using UnityEngine;
using System;

[System.Serializable]
public class MessageDispatcher
{

    public MessageDispatcher()                       { m_queue = new PriorityQueue( PriorityQueue.PRIORITY_QUEUE_ORDER_ASCENDING ); }
	
	static private MessageDispatcher s_instance = null;
	/// <summary>
	/// Clock shared by all dispatch calls; it is reset to 0 only when getInstance creates a new
	/// instance.
	/// </summary>
	static private double s_time;
  	static 	public MessageDispatcher getInstance()      
  	{  
  	  	if ( s_instance == null ) 
	  	{
  	  		s_instance = new MessageDispatcher();
			s_time = 0;
  		}
        return s_instance; 
	}
	
	static public void releaseInstance()                     
	{ 
	
		if ( s_instance != null )
  		{
  			s_instance.release();
	        s_instance = null;
  		}	 
	}
	
	private void release()
	{
		if( m_queue != null )
		{
			while( m_queue.size() > 0 )
			{
				m_queue.dequeue();
			}
		  m_queue = null;
		}
	}  
	
	public virtual void dipatch( double p_delay, int p_sender, int p_receiver, int p_type, object p_extra )
	{
		GameEntity lReceiver = null;
		
		// Find the Receiver in the Entity Manager(singleton for entity storage).
		lReceiver = EntityManager.getInstance().getEntityByID( p_receiver );
		
		if ( null == lReceiver )
		{
			Debug.Log( "Warning: MessageDispatcher could not dispatch message to entity with id '" + p_receiver + "'" );
			return;
		}

		// Create Message
		GameMessage lMsg = null;

	    if ( p_delay <= 0 )
		{
			lMsg = new GameMessage(0, p_sender, p_receiver, p_type, p_extra );
			// Dispatch Message Immediately.
			this.process( lReceiver, lMsg );
		}
	    else
		{
			
			// Loop Curr Time
			double lCurrTime = s_time;

	        // With s_time at 10 and a delay of 2.5, the message is due at 12.5 and goes out on the
	        // first update whose accumulated clock reaches 12.5.
	        lMsg = new GameMessage( lCurrTime + p_delay, p_sender, p_receiver, p_type, p_extra );
	        m_queue.enqueue( lMsg );
		}
	}
	
	public virtual void dispatchDelayedMessages( double p_alpha )
	{
		// Add the time spend since the last time, since last time is when this class was updates. Make sense..
		s_time += p_alpha;
       
       	GameMessage lMsg = m_queue.front() as GameMessage;
       
		while( lMsg != null )
		{
        	// The loop stops at the first message not yet due, so it depends on the ascending
        	// queue keeping the earliest time at the front; a front message with a non-positive
        	// time also halts it.
        	if( lMsg.dispatchTime <= s_time && lMsg.dispatchTime > 0 )
			{
				// The receiver is looked up again at delivery; if it was removed in the meantime,
				// process skips it but the message is still dequeued.
				GameEntity lEntity = EntityManager.getInstance().getEntityByID( lMsg.receiver );
				this.process(lEntity, lMsg);
				m_queue.dequeue();
			}
			else
			{
				break;
			}
			lMsg = m_queue.front() as GameMessage;
		}
	}
	
	private void process( GameEntity p_receiver, GameMessage p_msg ) 
	{
		if( null == p_receiver )
		{
			return;
		}
		
		p_receiver.handleMessage( p_msg );
	}


	private PriorityQueue m_queue;
};
