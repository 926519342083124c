using UnityEngine;
using System;

[System.Serializable]
public class Clock {
	public Clock() : this( 0, 0 ) {
	}

	public Clock( int p_minutes, int p_seconds ) : this( p_minutes, p_seconds, p_minutes, p_seconds ) {
	}

	public Clock( int p_minutes, int p_seconds, int p_minutesDisplay, int p_secondsDisplay ) {
		setTime( p_minutes, p_seconds, p_minutesDisplay, p_secondsDisplay );
		reset();
		m_running = false;
	}

	public virtual void setTime( int p_minutes, int p_seconds, int p_minutesDisplay, int p_secondsDisplay ) {
		m_duration = ( p_minutes * 60 + p_seconds ) * 1000.0;
		m_durationSim = ( p_minutesDisplay * 60 + p_secondsDisplay ) * 1000.0;
	}

	// Back to the full length.
	public virtual void reset() {
		m_remaining = m_duration;
	}

	public virtual void start() {
		m_running = true;
	}

	public virtual void stop() {
		m_running = false;
	}

	// Runs the clock out.
	public virtual void end() {
		m_remaining = 0;
	}

	public virtual bool isExpired() {
		return m_remaining <= 0;
	}

	// Counts p_realTime milliseconds off the clock if it runs; returns the part that did not count
	// (all of it while stopped, the overshoot when the clock runs out).
	public virtual double update( double p_realTime ) {
		if ( !m_running || m_remaining <= 0 ) {
			return p_realTime;
		}
		double counted = Math.Min( p_realTime, m_remaining );
		m_remaining -= counted;
		return p_realTime - counted;
	}

	// p_isFilling: the time bar fills; the caller has already slowed p_realTime for it.
	public virtual double update( double p_realTime, bool p_isFilling ) {
		return update( p_realTime );
	}

	// Simulated game time (ms) for p_realTime real milliseconds.
	public virtual double simTime( double p_realTime ) {
		return p_realTime * ratio;
	}

	// Minutes of simulated time left (as the scoreboard shows them).
	public virtual int minutesSim {
		get { return secondsLeftSim() / 60; }
	}

	// Seconds past the minute of simulated time left.
	public virtual int secondsSim {
		get { return secondsLeftSim() % 60; }
	}

	private double ratio {
		get { return m_duration > 0 ? m_durationSim / m_duration : 1; }
	}

	private int secondsLeftSim() {
		return (int)Math.Ceiling( m_remaining * ratio / 1000.0 );
	}

	private double m_duration;
	private double m_durationSim;
	private double m_remaining;
	private bool m_running;
}
