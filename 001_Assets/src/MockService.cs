/*
 * Stands in for BaseService by answering calls with JSON text assets loaded from Resources,
 * without any network. Each override maps its call to an asset name, and generateResponse loads
 * that asset and invokes the callback synchronously. It then returns an HttpRequest already marked
 * finished. The instance is shared lazily through getInstance.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class MockService : BaseService
{
    [System.NonSerialized] public static MockService s_instance;

    /// <summary>
    /// Every asset path is this prefix plus a call name. Changing it redirects all mock responses.
    /// </summary>
    [System.NonSerialized] public static string prefix = "SIM/MockAPI/";

    /// <summary>
    /// The accessor is ignored.
    /// </summary>
    public MockService(Accessor p_accessor)
    {
    }


    private TextAsset loadJSONFile(string url)
    {
        return Resources.Load(url) as TextAsset;
    }

    /// <summary>
    /// For example, "login" loads "SIM/MockAPI/login". A missing asset makes Resources.Load return
    /// null, and reading its text then throws. The callback runs before this method returns, and
    /// the returned request has no server or URL; its status is set to 1 after the callback.
    /// </summary>
    private HttpRequest generateResponse(string url, Boo.Lang.ICallable callback)
    {
        var jsonFileUrl = prefix + url;
        var text = loadJSONFile(jsonFileUrl).text;
        var httpRequest = new HttpRequest(null, null, null, null);
        callback.Call(new object[]{text});
        httpRequest.status = 1;
        return httpRequest;
    }

    public override HttpRequest login(Hashtable l_hash, Boo.Lang.ICallable callback)
    {
        return generateResponse("login", callback);
    }


    public override HttpRequest getCards(Hashtable l_hash, Boo.Lang.ICallable callback)
    {
        // A null hash falls through to the default card list. Otherwise "cardState" must be
        // present, since its ToString is parsed, and a value of 1 selects the lineup data.
        if (l_hash != null)
        {
            var cardState = int.Parse(l_hash["cardState"].ToString());
            if (1 == cardState)
            {
                return generateResponse("FTELineupData", callback);
            }
        }
        return generateResponse("getCards", callback);
    }

    public override HttpRequest createTeam(Hashtable l_hash, Boo.Lang.ICallable callback)
    {
        return generateResponse("createTeam", callback);
    }

    public override HttpRequest startLeagueMatch(Hashtable l_hash, Boo.Lang.ICallable callback)
    {
        return generateResponse("startLeagueMatch", callback);
    }

    public override HttpRequest endLeagueMatch(Hashtable l_hash, Boo.Lang.ICallable callback)
    {
        return generateResponse("endLeagueMatch", callback);
    }

    /// <summary>
    /// The training calls return null without ever invoking the callback.
    /// </summary>
    public override HttpRequest startTraining(Hashtable p_hash, Boo.Lang.ICallable p_callback)
    {
        return null;
    }

    public override HttpRequest endTraining(Hashtable p_hash, Boo.Lang.ICallable p_callback)
    {
        return null;
    }


    /// <summary>
    /// The instance is created on first call and reused afterwards.
    /// </summary>
    public static MockService getInstance()
    {
        if (null == s_instance) s_instance = new MockService(new Accessor());
        return s_instance;
    }

    public override HttpRequest getPersonalInfo(Hashtable l_hash, Boo.Lang.ICallable callback)
    {
        return generateResponse("personalInfo", callback);
    }


    public override HttpRequest getActivitys(Hashtable l_hash, Boo.Lang.ICallable callback)
    {
        return generateResponse("activitys", callback);
    }

    public override HttpRequest receiveReward(Hashtable l_hash, Boo.Lang.ICallable callback)
    {
        return generateResponse("assistantReward", callback);
    }

    public override HttpRequest scoutSearch(Hashtable l_hash, Boo.Lang.ICallable callback)
    {
        return generateResponse("scoutSearch", callback);
    }

    public override HttpRequest signingCard(Hashtable l_hash, Boo.Lang.ICallable callback)
    {
        return generateResponse("signingCard", callback);
    }

    public override HttpRequest dropCard(Hashtable l_hash, Boo.Lang.ICallable callback)
    {
        return generateResponse("dropCard", callback);
    }

    public override HttpRequest getLeagueInfo(Hashtable l_hash, Boo.Lang.ICallable callback)
    {
        return generateResponse("leagueInfo", callback);
    }

    public override HttpRequest getMessageList(Hashtable l_hash, Boo.Lang.ICallable callback)
    {
        return generateResponse("messageList", callback);
    }

    public override HttpRequest getBattleReportList(Hashtable l_hash, Boo.Lang.ICallable callback)
    {
        // The unboxing cast needs "type" to hold a boxed int. A type of 0 selects the offense
        // list, and any other value selects the defense list.
        var type = (int) l_hash["type"];
        return type == 0 ? generateResponse("battleReportOffenseList", callback) : generateResponse("battleReportDefenseList", callback);
    }

    public override HttpRequest getMessageDetailInfo(Hashtable l_hash, Boo.Lang.ICallable callback)
    {
        return generateResponse("messageDetail", callback);
    }

    public override HttpRequest getMyGroup(Hashtable l_hash, Boo.Lang.ICallable callback)
    {
        return generateResponse("myGroup", callback);
    }

    public override HttpRequest getTopPlayerList(Hashtable l_hash, Boo.Lang.ICallable callback)
    {
        return generateResponse("topPlayerList", callback);
    }

    public override HttpRequest getTopTeamList(Hashtable l_hash, Boo.Lang.ICallable callback)
    {
        return generateResponse("topTeamList", callback);
    }

    public override HttpRequest playOffProgress(Hashtable l_hash, Boo.Lang.ICallable callback)
    {
        return generateResponse("playoffProgress", callback);
    }

    public override HttpRequest getNotice(Hashtable l_hash, Boo.Lang.ICallable callback)
    {
        return generateResponse("notice", callback);
    }
    
    public override HttpRequest getLeagueNpcInfo(Hashtable l_hash, Boo.Lang.ICallable callback)
    {
        // This call is answered with the first-match asset, not one named after the league.
        return generateResponse("FTEFirstMatch", callback);
    }

    public override HttpRequest leagueMap(Hashtable l_hash, Boo.Lang.ICallable callback)
    {
        return generateResponse("leagueMap", callback);
    }
}
