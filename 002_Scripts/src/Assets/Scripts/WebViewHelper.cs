/*
 * Opens a full-screen Android web view through a Java helper object, used both for arbitrary pages
 * and for a fixed login page. InitWithFullScreen creates the Java object, passes it the stored
 * GameObject and callback names plus a fixed login pattern, and loads the given URL. LoadPage and
 * RemoveWebView act on the last object created, and LoginGamePortal is InitWithFullScreen with
 * loginURL.
 */
using System;
using UnityEngine;

[Serializable]
public class WebViewHelper : MonoBehaviour {
    
    [NonSerialized]
    public static string loginURL = "https://www.game-portal.example/login-game?appkey=YOUR_APP_KEY&back-uri=info-for-game";
    
    [NonSerialized]
    public static string gameObjectName;
    
    [NonSerialized]
    public static string callbackName;
    
    [NonSerialized]
    public static AndroidJavaObject jo;
    
    public static void setGameObject(string value) {
        WebViewHelper.gameObjectName = value;
    }
    
    public static void setCallback(string value) {
        WebViewHelper.callbackName = value;
    }
    
    /// <summary>
    /// Creates a new Java object on every call and replaces jo, so the names must be set
    /// beforehand.
    /// </summary>
    public static void InitWithFullScreen(string urlString) {
        Debug.Log("InitWithFullScreen invoked!");
        WebViewHelper.jo = new AndroidJavaObject("com.velnevia.basketball.MyWebViewHelper");
        WebViewHelper.jo.Call("setGameObjectName", new object[] {
                    WebViewHelper.gameObjectName});
        WebViewHelper.jo.Call("setCallbackFunc", new object[] {
                    WebViewHelper.callbackName});
        WebViewHelper.jo.Call("setLoginPattern", new object[] {
                    "providergameinfo"});
        WebViewHelper.jo.Call("initWebView", new object[] {
                    urlString});
    }
    
    public static void LoadPage(string urlString) {
        Debug.Log(("LoadPage invoked! url: " + urlString));
        // Both LoadPage and RemoveWebView do nothing until InitWithFullScreen has run.
        if (!(null == WebViewHelper.jo)) {
            WebViewHelper.jo.Call("loadUrl", new object[] {
                        urlString});
        }
    }
    
    public static void RemoveWebView() {
        Debug.Log("RemoveWebView invoked!");
        if (!(null == WebViewHelper.jo)) {
            WebViewHelper.jo.Call("closeWebView");
        }
    }
    
    /// <summary>
    /// Only logs a message; the script string is not used and nothing reaches the web view.
    /// </summary>
    public static void ExecuteScript(string scriptString) {
        Debug.Log("do not support!");
    }
    
    public static void LoginGamePortal() {
        Debug.Log("LoginGamePortal invoked!");
        WebViewHelper.InitWithFullScreen(WebViewHelper.loginURL);
    }
}
