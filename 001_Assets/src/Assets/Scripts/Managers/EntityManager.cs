/*
 * Keeps one process-wide registry of game entities keyed by id. getInstance creates it on first
 * use, and releaseInstance clears it, so the next getInstance starts with an empty map.
 * MessageDispatcher looks receivers up here, so an entity gets messages only while it is
 * registered.
 */
using System; 
using System.Collections; 
using UnityEngine;

[System.Serializable]
public class EntityManager
{

	static private EntityManager s_entityManager = null;
	
	public EntityManager()                          { m_map = new Hashtable(); }
  	static public EntityManager getInstance()      
  	{ 

		if ( s_entityManager == null )
                s_entityManager = new EntityManager();
        return s_entityManager; 
	}
	
  	static public void releaseInstance()                     
  	{ 
  		if ( s_entityManager != null )
  		{
  			s_entityManager.release();
	        s_entityManager = null;
  		}	     
	}
	
	// NON STATIC B-START  
	public virtual void release()
	{
		m_map.Clear();
	    m_map = null;     
	}

	public virtual void registerEntity( GameEntity p_entity )
	{ 
		// Registering a second entity with the same id replaces the first.
		if( null != p_entity )
			m_map[ p_entity.id ] = p_entity; 
	}
	
	public virtual void removeEntity( GameEntity p_entity )
	{ 
		if( null == p_entity )
			return; 
		m_map.Remove( p_entity.id ); 
	}
	
	public virtual GameEntity getEntityByID( int p_id )    
	{ 
		return m_map[ p_id ] as GameEntity;   
	} 
	
	// p_iterator is used delegate a method the page of executing an algorithm by iterating over
	// all the game entities.
	public virtual void iterateEntities( EntityIterator p_iterator )
	{
		// This enumerates the live Hashtable in no set order, so the callback must not register or
		// remove entities; iteration stops as soon as onEntity returns false.
		foreach( object l in m_map.Values )
		{
			GameEntity lEntity = l as GameEntity;
			if( !p_iterator.onEntity( lEntity ) )
			{
				return;
			}
		}
	}
	
	public virtual Hashtable getEntities()
	{
		return m_map;
	}
	
	
	private Hashtable m_map;  // id(integer)->GameEntity.
};
