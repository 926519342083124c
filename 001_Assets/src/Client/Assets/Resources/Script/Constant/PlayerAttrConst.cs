/*
 * Integer codes 0 to 6 for the ranking categories: rating, points, rebounds, assists, steals,
 * blocks and three-point shots.
 */
using System;

[Serializable]
public class PlayerAttrConst {
	
	public static int RANKING_RATING = 0;
	public static int RANKING_POINTS = 1;
	public static int RANKING_REBOUNDS = 2;
	public static int RANKING_ASSISTS = 3;
	public static int RANKING_STEALS = 4;
	public static int RANKING_BLOCKS = 5;
	public static int RANKING_SHOOT3P = 6;
}
