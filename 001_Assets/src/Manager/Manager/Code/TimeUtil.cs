/*
 * Keeps a shared server clock in SERVERTIME, which is set from a server reply and advanced by
 * update(), and formats times against it. DateTime conversions use milliseconds since the Unix
 * epoch, and the .NET tick of 100 ns gives the factor of 10000.
 */
using UnityEngine;
using System;
using System.Collections;
using MiniJSON;

[System.Serializable]
public class TimeUtil{
	[System.NonSerialized]
	public static long SERVERTIME; 
	// 服务器心跳
	public static void update( int p_alpha )
	{
		SERVERTIME += p_alpha;
	}
	
	public static bool isInActivity( long p_starTime, long p_endTime )
	{
		bool result = false;
		// A zero start or end means no activity; both bounds are inclusive.
		if ( p_starTime != 0 && p_endTime != 0 &&
			SERVERTIME >= p_starTime && SERVERTIME <= p_endTime ) {
			result = true;
		}
		return result;
	}
	
	// 获取服务器时间
	public static void getServerTime()
	{
		Hashtable hash = new Hashtable();
		ServiceLayer.getService().getServerTime( hash, new StringCallback(onCallFinish) );
	}

	private static void onCallFinish(string p_string)
	{
		Hashtable jsonHashtable = MiniJSON.MiniJSON.jsonDecode ( p_string ) as Hashtable;
		Hashtable newResponse = jsonHashtable["jsonResponse"] as Hashtable;
		
		// Only a status equal to SERVER_SUCCESS replaces SERVERTIME; on any other status the clock
		// keeps its old value.
		long serverTime = Convert.ToInt64( newResponse["response"] );		
		int serverStatusCode = int.Parse(newResponse["statusCode"].ToString());
		
		if ( serverStatusCode == ServiceLayer.SERVER_SUCCESS )
		{
			SERVERTIME = serverTime;
		}
	}
	
	public static DateTime convertLong2DateTime( long p_timeStamp )
	{
		DateTime dt = new DateTime( 1970, 1, 1 );
		
		string ticksString = p_timeStamp + "0000"; // WARNING: HACKING
		// Appending four zeros multiplies by 10000, turning milliseconds into ticks: 1500 becomes
		// 15000000 ticks, which is 1.5 seconds.
		long longString = long.Parse( ticksString );
		
		TimeSpan toNow = new TimeSpan( longString );
		return TimeZone.CurrentTimeZone.ToLocalTime( dt.Add( toNow ) );
	}
	
	public static long convertDateTime2long( DateTime p_time )
	{
		long timeStamp = ( TimeZone.CurrentTimeZone.ToUniversalTime( p_time ).Ticks - new DateTime( 1970, 1, 1 ).Ticks ) / 10000;
		return timeStamp;
	}
	
	public static long convertTimeSpan2Unix( TimeSpan p_timeSpan )
	{
		return p_timeSpan.Ticks / 10000;
	}
	
	public static string showSpanTime( DateTime p_time )
	{
		long timeStamp = convertDateTime2long( p_time );
		
		long longString = ( timeStamp - SERVERTIME ) * 10000;
		TimeSpan toNow = new TimeSpan( longString );
		// Minutes are rounded up: 90 seconds left gives 1.5, shown as 2.
		return "< " + System.Math.Ceiling( toNow.TotalMinutes ) + Localization.getString( "TXT_LABEL_MIN" );
	}
	public static string showLongTime( long p_endTime )
	{
		long longString = ( p_endTime - SERVERTIME ) * 10000;
		TimeSpan toNow = new TimeSpan( longString );
		
		// Hours are not wrapped into days and parts are not zero-padded, so 26 h 5 min 3 s shows
		// as 26:5:3.
		return (long)toNow.TotalHours + ":" + toNow.Minutes + ":" + toNow.Seconds;
	}
	public static string showLongTime( long p_endTime, string p_format )
	{
		DateTime date = convertLong2DateTime(p_endTime);
		return date.ToString( p_format );
	}
}
