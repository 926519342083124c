/*
 * Base command that sends an animation message to a target once its animation reaches a set
 * completion fraction.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimationCommand : IPriorityQueueElement {
	protected double m_executionPercentage;
	protected int m_message;
	protected int m_target;
	
	public AnimationCommand(int p_target, int p_message, double p_executionPercentage) {
		m_executionPercentage = p_executionPercentage;
		m_target = p_target;
		m_message = p_message;
		// Earlier fractions get higher priority: 0.25 gives 75, and 1 gives 0.
		priority = (int)((100 - m_executionPercentage*100));
	}
	
	public virtual void execute() {
		MessageDispatcher dispatcher = MessageDispatcher.getInstance();
		dispatcher.dipatch(0, m_target, m_target, m_message, null);
	}
	public virtual double percentage {
		get {return m_executionPercentage;}
		
	}
	
	public virtual void release() {}
}
