/*
 * Turns a guest account into a normal one through a web view. Entry opens the portal login, and
 * update watches two flags on the game object. When the view closes or the platform reports no
 * upgrade, it moves to the pending next state. When a web login is reported, it reads the stored
 * account and sends an upgrade request, and upgradeCallback records the result and switches to
 * GOTO_STRATEGY.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class PromptUpgradeState : GameState
{
  private GameController m_gameController;
  private string userId;
  private string userName;
  private bool m_finished;
  public PromptUpgradeState()
  {
  }

  public override void enter(GameController p_gameController)
  {
    base.enter(p_gameController);
    m_finished = false;
    m_gameController = p_gameController;
    m_gameController.game.webViewIsClosed = false;
    WebViewHelper.LoginGamePortal();
  }

  public override void update(GameController p_gameController, int p_time)
  {
    bool flag = true;
    base.update(p_gameController, p_time);
    string nextState = null;
    if (m_finished || m_gameController.game.webViewIsClosed == flag)
    {
      Debug.Log("webViewIsClosed is true!");
      m_gameController.game.webViewIsClosed = false;
      // Leaves only if a next state is pending for this key; otherwise the flag is already cleared
      // and the state stays.
      nextState = p_gameController.takeState(GameState.PROMPT_UPGRADE);
      if ((string)null != nextState)
        p_gameController.changeState(nextState);
    }
    if (m_gameController.game.loginWithWebView == flag)
    {
      // Cleared first so the request is sent once per login report.
      m_gameController.game.loginWithWebView = false;
      Hashtable account = MiniJSON.MiniJSON.jsonDecode(File.ReadAllText(m_gameController.game.account_file_path)) as Hashtable;
      object storedUserId = account["userId"];
      if (!(storedUserId is string))
        storedUserId = RuntimeServices.Coerce(storedUserId, typeof(string));
      // userId and userName are read as base64-encoded UTF-8 text. The file must exist and hold
      // valid base64, since File.ReadAllText and Convert.FromBase64String throw otherwise.
      userId = Encoding.UTF8.GetString(Convert.FromBase64String((string)storedUserId));
      object storedUserName = account["userName"];
      if (!(storedUserName is string))
        storedUserName = RuntimeServices.Coerce(storedUserName, typeof(string));
      userName = Encoding.UTF8.GetString(Convert.FromBase64String((string)storedUserName));
      Debug.Log((object)RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(" -- upgrade --", ((BaseUser)m_gameController.game.user).socialId), ", "), userId), ", "), userName));
      Hashtable upgradeData = new Hashtable();
      upgradeData["guestAccountId"] = m_gameController.game.platform.platformUser.uid;
      upgradeData["normalAccountId"] = userId;
      upgradeData["normalAccountName"] = userName;
      // The request pairs the platform guest uid with the decoded normal account. The platform
      // answers through one of the two callbacks.
      p_gameController.game.platform.upgradeAccount(new StringCallback(((PromptUpgradeState)this).upgradeCallback), new ActionCallback(((PromptUpgradeState)this).noUpgradeCallback), upgradeData);
    }
  }

  public virtual void upgradeCallback(string jsonString)
  {
    bool flag = true;
    WebViewHelper.RemoveWebView();
    Debug.Log((object)RuntimeServices.op_Addition(" -- upgrade callback -- ", jsonString));
    Hashtable response = MiniJSON.MiniJSON.jsonDecode(jsonString) as Hashtable;
    Hashtable jsonResponse = response["jsonResponse"] as Hashtable;
    bool succeeded = RuntimeServices.UnboxBoolean(jsonResponse["response"]);
    string message = null;
    // On success the user takes the new social id and name and stops being a guest; on failure the
    // stored account file is deleted.
    if (succeeded == flag)
    {
      ((BaseUser)m_gameController.game.user).socialId = userId;
      ((BaseUser)m_gameController.game.user).socialName = userName;
      ((User)m_gameController.game.user).isGuest = false;
      message = "TXT_LABEL_UPGRADESUCCESS";
    }
    else
    {
      message = "TXT_LABEL_UPGRADEFAIL";
      File.Delete(m_gameController.game.account_file_path);
    }
    StrategyScreen.s_defaultIndex = StrategyScreen.ACCOUNT_INFO_INDEX;
    m_gameController.changeState(GameState.GOTO_STRATEGY);
  }

  public virtual void noUpgradeCallback()
  {
    m_finished = true;
  }
}
