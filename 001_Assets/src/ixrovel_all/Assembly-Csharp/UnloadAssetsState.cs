/*
 * Game state that runs Unity's unused-asset unload and waits for it to finish before moving to the
 * next linked state.
 */
using System;
using Boo.Lang.Runtime;

[Serializable]
public class UnloadAssetsState : GameState
{
	private UnityEngine.AsyncOperation m_unloadOperation;
	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);
		// Clearing the operation makes each entry start a fresh unload on its first update.
		m_unloadOperation = null;
	}

	public override void update(GameController p_gameController, int p_time)
	{
		UnloadAssetsState self = this;
		base.update(p_gameController, p_time);
		self.waitForUnload(p_gameController);
		return;
	}

	private object waitForUnload(GameController p_gameController)
	{
		// On the first update the unload starts. Later updates only check whether it is done, and
		// the result is always null.
		if ( RuntimeServices.EqualityOperator( null, this.m_unloadOperation ) )
		{
			this.m_unloadOperation = UnityEngine.Resources.UnloadUnusedAssets();
		}
		else if (this.m_unloadOperation.isDone)
		{
			string text = p_gameController.takeState(GameState.UNLOADASSETS_STATE);
			if (null != text)
			{
				p_gameController.changeState(text);
			}
		}
		return null;
	}
}
