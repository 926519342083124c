/*
 * Sends the shared BaseService.apiData table unchanged to the service's createTeam call. It hands
 * the raw reply string to the screen named "createTeamScreen" to interpret, then leaves for the
 * state queued under CREATE_TEAM. update polls m_callFinished, which only the callback sets.
 */
using UnityEngine;
using MiniJSON;

[System.Serializable]
public class CreateTeamState : GameAPIState
{
	private Game m_game;
	private int m_status;

    private bool m_callFinished = false;
	
    public CreateTeamState()
    {
    }

    public override void enter(GameController p_gameController)
    {
        base.enter(p_gameController);

        this.m_game = p_gameController.game;
        System.Collections.Hashtable hashData = BaseService.apiData;
        System.Collections.Hashtable custom = new System.Collections.Hashtable();
        custom["userId"] = m_game.user.userId;
        m_status = 1000000000;
        ServiceLayer.getService().createTeam(hashData, new StringCallback(onCallFinish));
    }

    public override void update(GameController p_gameController, int p_time)
    {
        base.update(p_gameController, p_time);

        if (m_callFinished)
        {
            string nextState = p_gameController.takeState(GameState.CREATE_TEAM);

            // With no queued next state, the state calls its own exit, which runs the GameAPIState
            // cleanup of the loading screen.
            if (null != nextState)
                p_gameController.changeState(nextState);
            else
                this.exit(p_gameController);
        }
    }
    public override void exit(GameController p_gameController)
    {
        base.exit(p_gameController);
    }
    
	private void onCallFinish(string p_string)
	{
		UILayer ui = this.m_game.getUI();
		// The lookup result is used without a null check, so the screen must be open under this
		// name when the reply arrives.
		CreateTeamScreen createTeamScreen = ui.findScreenByName("createTeamScreen") as CreateTeamScreen;
		createTeamScreen.onFinish(p_string);
		this.m_callFinished = true;

	}
    
}
