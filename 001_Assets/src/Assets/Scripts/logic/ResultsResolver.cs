/*
 * Holds one candidate outcome of an action: its id and name, its weight, its cumulative upper
 * threshold on the roll, and a success flag.
 */
using System;

[System.SerializableAttribute]
public class ResultData {
	public int id;
	public string name;
	public bool success;
	public double percentage;
	public double normalizedPercentage;
	public bool used = false;
	
	public ResultData() {
		
	}
	
	public virtual string toString() {
		return " " + id + ":" + name + "-weight:" + percentage.ToString("F2") + "-top roll:" + normalizedPercentage.ToString("F2");		
	}
}
