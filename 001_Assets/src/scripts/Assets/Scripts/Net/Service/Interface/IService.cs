/*
 * Server calls the game makes: each takes a Hashtable of parameters and an ICallable callback and
 * returns an HttpRequest, except purchaseItem, which takes strings and returns nothing.
 */
using System.Collections;
using Boo.Lang;

public interface IService 
{
	HttpRequest login (Hashtable l_hash, ICallable callback);
	
	HttpRequest getCards (Hashtable l_hash, ICallable callback);
	
	HttpRequest useCard (Hashtable l_hash, ICallable callback);
	
	HttpRequest createTeam (Hashtable l_hash, ICallable callback);
	
	HttpRequest startLeagueMatch(Hashtable l_hash, ICallable callback);
	
	HttpRequest endLeagueMatch (Hashtable l_hash, ICallable callback);
	
	HttpRequest startTraining (Hashtable p_hash, ICallable p_callback);
	
	HttpRequest endTraining (Hashtable p_hash, ICallable p_callback);
	
	void purchaseItem(string itemNumber, ICallable callback, string userId);
	
	
}
