/*
 * Callback handed each GameEntity by a caller; its bool goes back to that caller.
 */
using UnityEngine;

public interface EntityIterator
{
	bool onEntity(GameEntity p_entity);
}
