/*
 * Keeps one lazily created, shared record of editable team settings: getInstance builds it on the
 * first call and returns the same object afterwards, and the constructor's accessor argument is
 * not used.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class EditUser {

	[NonSerialized]private static EditUser s_instance ;

	public string teamName ;
	public int logoId;
	public int secondaryColorId ;
	public int userId ;
	public int jerseyId;
	public int primaryColorId ;

	///<summary>Do not directly reference the constructor. Use getInstance instead.</summary>
	public EditUser ( Accessor p_accessor )
	{
	}

	public static EditUser getInstance ()
	{
		if (RuntimeServices.EqualityOperator(null, s_instance))
			s_instance = new EditUser(new Accessor()) ;
		return s_instance ;
	}
}
