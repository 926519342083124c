/*
 * Fetches the user's PvP group ranking and builds a MyGroup from it and the bundled rankingConfigs
 * resource. The group is stored on the user, and an open RankingScreen is asked to redraw its
 * team. The callback sets m_callFinished before parsing. update then changes to the state queued
 * after GET_MY_GROUP and disposes the loading screen.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class GetMyGroupState : GameAPIState
{
    private Game m_game;
    private HttpRequest m_call;
    private bool m_callFinished;
    public override void enter(GameController p_gameController)
    {
        base.enter(p_gameController);
        m_callFinished = false;
        m_game = p_gameController.game as Game;
        Hashtable parameters = new Hashtable();
        parameters["userId"] = m_game.user.userId;
        
        ServiceLayer.getService().getMyGroup(parameters,new StringCallback(onCallFinish));
    }
    public override void update(GameController p_gameController,int p_time)
    {
        base.update(p_gameController,p_time);
        if(m_callFinished)
        {
            string nextState = p_gameController.takeState(GameState.GET_MY_GROUP);
            if(null != nextState)
            {
                p_gameController.changeState(nextState);
            }
            if(null != m_loadScreen)
            {
                m_loadScreen.dispose();
            }
        }
    }
    public override void exit(GameController p_gameController)
    {
    	if(m_call != null) m_call.dispose();
        base.exit(p_gameController);
    }
    private void onCallFinish(string p_string){
        if(m_game != null)
        {
            this.m_callFinished = true;
            Hashtable json = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
             
            Hashtable jsonResponse = null != json ? json["jsonResponse"] as Hashtable : null;
            int statusCode = null != jsonResponse ? int.Parse(jsonResponse["statusCode"].ToString()) : 0;
            if(jsonResponse != null && statusCode == ServiceLayer.SERVER_SUCCESS)
            {
                Hashtable response = jsonResponse["response"] as Hashtable;
                int pvpGroup = int.Parse(response["pvpGroup"].ToString());
                MyGroup myGroup = null;
                // Only groups 1 to 12 get a MyGroup. Any other value leaves myGroup null, and that
                // null still replaces the user's previous group.
                if(pvpGroup>= 1 && pvpGroup<= 12){
                    UnityScript.Lang.Array rankings = (UnityScript.Lang.Array)(response["rankings"] as ArrayList).ToArray();
                    int leftDays = int.Parse(response["expiredDays"].ToString());
                    int leftHours = int.Parse(response["expiredHours"].ToString());
                    
                    //rewards
                    Hashtable rewardConfigs = MiniJSON.MiniJSON.jsonDecode((Resources.Load("Localization/rankingConfigs") as TextAsset).text) as Hashtable;
                    UnityScript.Lang.Array rewardItems = (UnityScript.Lang.Array)(rewardConfigs["items"] as ArrayList).ToArray();
                    Hashtable currRewards = (Hashtable)rewardItems[pvpGroup-1];
                    // Group 12 has no next tier, so nextRewards is null there; otherwise it is the
                    // item right after the current one.
                    Hashtable nextRewards = pvpGroup == 12 ? null : (Hashtable)rewardItems[pvpGroup];
                    UnityScript.Lang.Array arr = new UnityScript.Lang.Array();
                    // The loop walks item indices from pvpGroup-2 down to pvpGroup-4, clamped at
                    // 0. For pvpGroup 5 that is indices 3, 2, 1. For 12 it is 10, 9, 8. For 1 the
                    // start is -1, so arr stays empty.
                    int maxIndex = Math.Max(pvpGroup-3-1,0);
                    int minIndex = pvpGroup-1-1;
                    for(int index= minIndex;index>=maxIndex;index--){
                      arr.Add(rewardItems[index]);
                    }
                    myGroup = new MyGroup(pvpGroup,leftDays,leftHours,currRewards,nextRewards,arr,rankings);
                }
                //调用玩家类
                m_game.user.myGroup = myGroup; 
                //再调用UI渲染逻辑
                UILayer layer = m_game.getUI();
                UIContainer container = layer.currentLayer;
                RankingScreen rankingScreen = container.getChildBy("rankingScreen") as RankingScreen;
                // Only a ranking screen already open on the current layer is refreshed.
                if(null != rankingScreen){//此时只会在排行界面渲染队伍
                    rankingScreen.renderMyGroupTeam();
                }
            }
        }
    }
}
