/*
 * Holds JSON-decoded tables and formats time values. DataTable.parse decodes a JSON object whose
 * values are arrays and stores each array as a row under its key. getRow and the getValue
 * overloads then read those rows back, with getValue converting a cell to double. DateConverter is
 * a lazily created singleton whose constructor fills TIME_SCALE with seconds per unit and
 * TIME_STRINGS with a localized label at the same index. convertToStringScaled relies on that
 * pairing, and the labels are fixed at the first call to instance().
 */
using System;
using System.Collections;
using UnityEngine; 
using MiniJSON;
using Array = UnityScript.Lang.Array;

[System.Serializable]
public class DataTable
{
	/// <summary>
	/// Maps each row key to an Array of cell values; the keys are the strings from the JSON object.
	/// </summary>
	private Hashtable m_hashtable;
	/// <summary>
	/// Row keys in the order parse met them, which is the Hashtable's enumeration order rather than
	/// the order in the text; parsing the same key twice lists it twice while its row is replaced.
	/// </summary>
	private Array m_keys;
	
	public DataTable()         
	{ 
		m_hashtable = new Hashtable();
		m_keys = new Array();
	}
	
	public virtual Array getRow( string p_row )    
	{ 
		return m_hashtable[ p_row ] as Array; 
	}
	
	public virtual double getValue( int p_row, int p_column )    
	{ 
		// The int row is turned into its string key, so row 3 reads the entry under "3"; a
		// non-numeric cell makes double.Parse throw, unlike the string overload below.
		string lData = ( m_hashtable[ String.Empty + p_row ] as Array )[ p_column ].ToString();
		return double.Parse( lData ); 
	}
	
	public virtual double getValue( string p_row, int p_column )    
	{ 
		double lData = 0;
		// TryParse leaves lData at 0 when the cell is not a number.
		double.TryParse( ( m_hashtable[ p_row ] as Array )[ p_column ].ToString(), out lData );
		return lData;
	}
	
	public virtual bool parse( string p_data )       
	{ 
		// Get all the rows in the data table
		Hashtable jsonData = MiniJSON.MiniJSON.jsonDecode( p_data ) as Hashtable;
		
		foreach( object k in jsonData.Keys )
		{
			string key = k as string;
			
			// Create the array.
			ArrayList rowData = jsonData[ key ] as ArrayList;
			
			// Insert into the data table ( hash map )
			Array entriesInRow = new Array();
			// Each key gets a fresh Array, so a row already present from an earlier parse is
			// replaced, not merged.
			m_hashtable[ key ] = entriesInRow;
			
			// Insert key to key array.
			m_keys.push( key );
			
			// Loop through the row data and insert it into the hash table.
			for( int i = 0; i < rowData.Count; ++i )		{ 	entriesInRow.push( rowData[ i ] ); 	}
		}
		
		return true;
	}
	
	public virtual Array keys
	{
		get { return m_keys; }
	}
};

[System.Serializable]
public class DateConverter
{
	private DateConverter() 
	{ 
		TIME_SEC = 1;
		TIME_MIN = 60;
		TIME_HOUR = 3600;
		TIME_DAY = 86400;
		TIME_WEEK = 604800;

		// Each label sits at the same index as its unit in TIME_SCALE below.
		TIME_STRINGS = new Array( Localization.getString( "TXT_LABEL_SEC" ), Localization.getString( "TXT_LABEL_MIN" ), Localization.getString( "TXT_LABEL_HOUR" ), Localization.getString( "TXT_LABEL_DAY" ), Localization.getString( "TXT_LABEL_WEEK" ) );

		TIME_SCALE = new int[5];
		TIME_SCALE[ 0 ] = TIME_SEC;
		TIME_SCALE[ 1 ] = TIME_MIN;
		TIME_SCALE[ 2 ] = TIME_HOUR;
		TIME_SCALE[ 3 ] = TIME_DAY;
		TIME_SCALE[ 4 ] = TIME_WEEK;		

	}
	
	static private DateConverter s_instance = null;
	
	static public DateConverter instance()
	{
		if( s_instance == null )
			s_instance = new DateConverter();
		return s_instance;
	}
	
	public virtual DateTime convertServerToUnityDate( double p_date )
	{
		// Conver to milisec.
		DateTime lResult = new DateTime();
		lResult = new DateTime( 1970, 1, 1, 0, 0, 0, 0 );
		lResult = lResult.AddMilliseconds( p_date );
		
		return lResult;
	}
	
	public virtual string convertToTicker( TimeSpan p_timeSpan )
	{
		string lResult = String.Empty;
		
		int lHours = p_timeSpan.Hours;
		int lMinutes = p_timeSpan.Minutes;
		int lSeconds = p_timeSpan.Seconds;
		
		// Hours is only the hours component (0-23), so whole days are dropped and hours are not
		// padded: 1h 5m 9s gives "1:05:09".
		lResult += lHours + ":";
		
		lResult += ( lMinutes >= 10 ? lMinutes.ToString() : ( "0" + lMinutes) ) + ":";
		
		lResult += ( lSeconds >= 10 ? lSeconds.ToString() : ( "0" + lSeconds ) );
		
		return lResult;
	}

	public virtual string convertToTickerWithoutHour( TimeSpan p_timeSpan )
	{
		// Hours are never shown; 5m 9s gives "00:05:09".
		string lResult = "00:";
		
		int lMinutes = p_timeSpan.Minutes;
		int lSeconds = p_timeSpan.Seconds;
		
		lResult += ( lMinutes >= 10 ? lMinutes.ToString() : ( "0" + lMinutes) ) + ":";
		
		lResult += ( lSeconds >= 10 ? lSeconds.ToString() : ( "0" + lSeconds ) );
		
		return lResult;
	}
	
	public virtual string convertToStringScaled( TimeSpan p_timeSpan )
	{
		int lSeconds = (int)p_timeSpan.TotalSeconds;

		// The sign is dropped, so past and future spans format alike.
		if( lSeconds < 0 )
			lSeconds *= -1;

		string lResult = String.Empty;
		int lCount;

		int i = 0;
		for( ; i < TIME_STRINGS.length - 1; ++i )
		{
			// Picks the unit whose range holds the value: 7200 s falls in 3600 <= 7200 < 86400,
			// giving 2 with the hour label, plus "s" when the count is above 1 and the language is
			// not CN.
			if( lSeconds >= TIME_SCALE[ i ] && lSeconds < TIME_SCALE[ i + 1 ] )
			{
				lCount = lSeconds / TIME_SCALE[ i ];
				return ( lResult = lCount + " " + TIME_STRINGS[ i ] + ( lCount > 1 && Localization.getCurrLanguage() != "CN" ? "s" : "" ) );
			}
		}

		// Reached when no range matched; the loop leaves i at 4, so this uses days: 700000 s gives
		// 8 days, and 0 s gives 0 days.
		lCount = lSeconds / TIME_SCALE[ i - 1 ];
		return ( lResult = lCount + " " + TIME_STRINGS[ i - 1 ] + ( lCount > 1 && Localization.getCurrLanguage() != "CN" ? "s" : "" ) );
	}
	
	public virtual DateTime convertToDateTime( long p_timestamp )
	{
		DateTime dtDateTime = DateTime.MinValue;
		dtDateTime = new DateTime( 1970, 1, 1, 0, 0, 0, 0 );
		dtDateTime = dtDateTime.AddMilliseconds( p_timestamp );
		// The millisecond timestamp is counted from the 1970 epoch and then shifted into the
		// device's time zone, unlike convertServerToUnityDate, which returns the unshifted value.
		dtDateTime = TimeZone.CurrentTimeZone.ToLocalTime( dtDateTime );

		return dtDateTime;
	}
	
	public virtual TimeSpan convertToTimeSpanInterval( long p_secondsInterval )
	{
		DateTime lTimeNow;
		lTimeNow = DateTime.Now;
		
		DateTime lTimeFuture;
		lTimeFuture = lTimeNow.AddSeconds( p_secondsInterval );
		
		// The difference equals p_secondsInterval seconds; for example, 90 gives 00:01:30.
		return lTimeFuture - lTimeNow;
	}
	
	public int TIME_SEC;
	public int TIME_MIN;
	public int TIME_HOUR;	
	public int TIME_DAY;	
	public int TIME_WEEK;
	public Array TIME_STRINGS;
	public int[] TIME_SCALE;

	
};
