/*
 * Bridges Unity to an Android Java helper object that supplies four values: channel, channel type,
 * version and server name. Callers first store a receiving GameObject name and four callback names
 * through the static setters, then call init, which creates the Java object and hands it those
 * names. The Get methods only ask the Java object to act and return nothing to C#. All state is
 * static and shared by every caller.
 */
using System;
using UnityEngine;

[Serializable]
public class GetResourcesHelper : MonoBehaviour {
    
    
    [NonSerialized]
    public static string gameObjectName;
    
    [NonSerialized]
    public static string channelCallback;
    
    [NonSerialized]
    public static string channelTypeCallback;
    
    [NonSerialized]
    public static string versionCallback;
    
    [NonSerialized]
    public static string serverNameCallback;
    
    [NonSerialized]
    public static AndroidJavaObject jo;
    
    /// <summary>
    /// Reads the five name fields at call time, so setters called after init have no effect until
    /// init runs again; each call builds a new Java object and replaces the previous one.
    /// </summary>
    public static void init() {
        GetResourcesHelper.jo = new AndroidJavaObject("com.velnevia.basketball.GetResourceHelper");
        GetResourcesHelper.jo.Call("setGameObjectName", new object[] {
                    GetResourcesHelper.gameObjectName});
        GetResourcesHelper.jo.Call("setChannelCallbackFunc", new object[] {
                    GetResourcesHelper.channelCallback});
        GetResourcesHelper.jo.Call("setChannelTypeCallbackFunc", new object[] {
                    GetResourcesHelper.channelTypeCallback});
        GetResourcesHelper.jo.Call("setVersionCallbackFunc", new object[] {
                    GetResourcesHelper.versionCallback});
        GetResourcesHelper.jo.Call("setServerNameCallbackFunc", new object[] {
                    GetResourcesHelper.serverNameCallback});
    }
    
    /// <summary>
    /// Uses jo without a null check, so calling this or any Get method before init throws a
    /// NullReferenceException.
    /// </summary>
    public static void GetChannel() {
        Debug.Log(("GetChannel invoked! " + ""));
        // The Java method is called with a single empty string as its argument.
        GetResourcesHelper.jo.Call("getChannel", new object[] {
                    ""});
    }
    
    public static void GetChannelType() {
        Debug.Log(("GetChannelType invoked! " + ""));
        GetResourcesHelper.jo.Call("getChannelType", new object[] {
                    ""});
    }
    
    public static void GetVersion() {
        Debug.Log(("GetVersion invoked! " + ""));
        GetResourcesHelper.jo.Call("getVersion", new object[] {
                    ""});
    }
    
    public static void GetServerName() {
        Debug.Log(("GetServerName invoked! " + ""));
        GetResourcesHelper.jo.Call("getServerName", new object[] {
                    ""});
    }
    
    /// <summary>
    /// These setters only update the static fields and do not touch jo, so they must run before
    /// init to be passed to Java.
    /// </summary>
    public static void setGameObject(string value) {
        GetResourcesHelper.gameObjectName = value;
    }
    
    public static void setChannelCallback(string value) {
        GetResourcesHelper.channelCallback = value;
    }
    
    public static void setChannelTypeCallback(string value) {
        GetResourcesHelper.channelTypeCallback = value;
    }
    
    public static void setVersionCallback(string value) {
        GetResourcesHelper.versionCallback = value;
    }
    
    public static void setServerNameCallback(string value) {
        GetResourcesHelper.serverNameCallback = value;
    }
}
