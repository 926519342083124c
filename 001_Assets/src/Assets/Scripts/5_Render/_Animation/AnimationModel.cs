/*
 * Tracks one named animation's progress in alpha units and fires queued AnimationCommands once
 * that progress reaches each command's fraction. update adds alpha and divides by the clip's total
 * alpha from GameSettings. It then executes and releases every due command at the queue front.
 * defineAnimation swaps in a new clip and queue, and release empties the queue.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class AnimationModel {
	private String m_name;
	private bool m_loop;
	private double m_totalAlpha;
	private bool m_attached;
	private bool m_fixed;
	private double m_elapsedPercent;
	private double m_elapsedAlpha;
	private PriorityQueue m_commands;
	
	public AnimationModel(String p_name, bool p_loop, PriorityQueue p_commands) {
		defineAnimation(p_name, p_loop, p_commands);
	}
	
	public virtual string name{
		get{return m_name;}
	}
	
	public virtual void release() {
		releaseCommands();
	}
		
    //    Commands
	public virtual void releaseCommands(){
		if(null != m_commands) {
			while(m_commands.size() > 0) m_commands.dequeue();
		}
		m_commands = null;
	}
	
	public virtual void defineAnimation(String p_name, bool p_loop, PriorityQueue p_commands) {
		defineAnimation(p_name, p_loop, p_commands, false, false);
	}
	
	public virtual void defineAnimation(String p_name, bool p_loop, PriorityQueue p_commands, bool p_attached) {
		defineAnimation(p_name, p_loop, p_commands, p_attached, false);
	}
	
	public virtual void defineAnimation(String p_name, bool p_loop, PriorityQueue p_commands, bool p_attached, bool p_fixed) {
		// Redefining with the current name does nothing: time keeps running and p_commands is not
		// stored. A null name in the constructor also returns here, since m_name starts null.
		if(p_name == m_name) return;
		// Pending commands of the old clip are dequeued without being executed or released.
		releaseCommands();
		
		zeroTime();
		m_name = p_name;
		m_loop = p_loop;
		m_commands = p_commands;
		m_attached = p_attached;
		m_fixed = p_fixed;
		m_totalAlpha = alphaForAnimation(p_name);		
	}
	private double alphaForAnimation(string p_name){
		GameSettings settings = GameSettings.instance();
		return settings.alphaForAnimation(p_name);
	}
	
	public virtual void update(double p_alpha) {
		updateTime(p_alpha);
		sendCallbacks();
	}
	
	private void zeroTime() {
		m_elapsedAlpha = 0f;
		m_elapsedPercent = 0f;
	}
	
	private void updateTime(double p_alpha) {
		m_elapsedAlpha += p_alpha;
		// Example: a total of 2.0 after three updates of 0.5 gives 0.75. Only non-looping clips
		// are clamped at 1.
		m_elapsedPercent = m_elapsedAlpha/m_totalAlpha;
		if(!m_loop && m_elapsedPercent > 1f) {
			m_elapsedPercent = 1f;
			m_elapsedAlpha = m_totalAlpha;
		}
	}
	
	private void sendCallbacks() {
		while (canExecuteCommand()) {			
			AnimationCommand command = m_commands.dequeue() as AnimationCommand;
			command.execute();
			command.release();
		}
	}
	
	
	public virtual bool isAttached() {
		return m_attached;
	}
	
	public virtual void setAttached(bool p_value) {
		m_attached = p_value;
	}
	
	public virtual bool @fixed{
		get{				
			return m_fixed;
		}
	}
	
	public virtual double percentageComplete{
		get{
			// A looping clip at 2.3 reports 0.3, and a non-looping clip clamped at 1 reports 0.
			return m_elapsedPercent % 1;
		}
	}
			
	private bool canExecuteCommand() {
		bool canExecute = false;
		// Only the front command is checked, so a due command behind one that is not yet due has
		// to wait.
		if(null != m_commands && m_commands.size() > 0) {
			AnimationCommand command = m_commands.front() as AnimationCommand;
			canExecute = (this.canExecute(command));
		}
		return canExecute;
	}
	
	private bool canExecute(AnimationCommand p_command) {
		bool canExecute = false;
		if (p_command.percentage <= m_elapsedPercent) {
			canExecute = true;
		}
		return canExecute;
	}
}
