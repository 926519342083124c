using UnityEngine;
using System;

/// <summary>
/// The basketball basket object and related (possiby non-visual) structures
/// </summary>
#pragma warning disable 312
[System.Serializable]
public class Basket : ScriptableObject
{
	/// <summary>
	/// The location of the rim in XY space
	/// @see Vector2D
	/// </summary>
	private Vector2D m_location;
	/// <summary>
	/// The score
	/// </summary>
	private int m_score;
	/// <summary>
	/// The orientation = 1 for Left Rim, 2 for Right Rim
	/// </summary>
	private int m_orientation;
	/// <summary>
	/// The height of the rim
	/// </summary>
	private double m_height;

	/// <summary>
	/// Constructs the specified p_location.
	/// </summary>
	/// <param name="p_location">The p_location.</param>
	/// <param name="p_orientation">The p_orientation.</param>
	public virtual void construct(Vector2D p_location, int p_orientation)
	{
		// Basket is a ScriptableObject, so setup happens here instead of a constructor. Each call
		// resets the total to 0 and the rim height to 10.
		m_orientation = p_orientation;
		m_location = p_location;
		m_score = 0;
		m_height = 10;
	}

	/// <summary>
	/// Gets the points.
	///	The total number of points scored throughout the game.
	/// </summary>
	public virtual int points
	{
		get { return m_score; }
	}

	/// <summary>
	/// Scores the specified score.
	/// To be called when a shot has gone through the rim, added to the total points.
	/// </summary>
	/// <param name="p_location">The p_location.</param>
	/// <param name="p_isHomeTeam">Whether is home team</param>
	/// <returns>
	/// Return the incremental score value, which will be added to the total. it's the default scoring system
	/// </returns>
	public virtual int score(Vector2D p_location, bool p_isHomeTeam)
	{
		// The increment comes from GameSettings for the shot location and team; it is added to the
		// running total and also returned, so a caller can show this shot's points alone.
		GameSettings gameSettings = GameSettings.instance();
		int value = gameSettings.scoreForLocation(p_location, p_isHomeTeam);
		m_score += value;
		return value;
	}

	/// <summary>
	/// Gets the height.
	/// </summary>
	/// <returns>the rim's height</returns>
	public virtual double height
	{
		get { return m_height; }
	}

	/// <summary>
	/// Gets the location of the rim.
	/// </summary>
	public virtual Vector2D location
	{
		get { return m_location; }
	}
}
#pragma warning restore 312
