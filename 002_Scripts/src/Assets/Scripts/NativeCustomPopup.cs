/*
 * Opens an Android dialog that shows a web page at a given screen rectangle and lets callers load
 * other pages into it or close it. The receiving GameObject name and callback name are stored
 * first, and openNotice then creates a new Java dialog object, passes it both names and the
 * rectangle, and starts it on url. loadPage and removeWebView act on whichever dialog was opened
 * last.
 */
using System;
using UnityEngine;

[Serializable]
public class NativeCustomPopup {
    
    [NonSerialized]
    public static string url = "http://www.notice-portal.example/";
    
    [NonSerialized]
    public static string gameObjectName;
    
    [NonSerialized]
    public static string callbackName;
    
    [NonSerialized]
    public static AndroidJavaObject jo;
    
    public static void setGameObject(string value) {
        NativeCustomPopup.gameObjectName = value;
    }
    
    public static void setCallback(string value) {
        NativeCustomPopup.callbackName = value;
    }
    
    public static void loadPage(string urlString) {
        Debug.Log(("LoadPage invoked! url: " + urlString));
        // Does nothing if openNotice has not run yet.
        if (!(null == NativeCustomPopup.jo)) {
            NativeCustomPopup.jo.Call("loadUrl", new object[] {
                        urlString});
        }
    }
    
    public static void removeWebView() {
        Debug.Log("closeWindow invoked!");
        if (!(null == NativeCustomPopup.jo)) {
            NativeCustomPopup.jo.Call("closeWindow");
        }
    }
    
    /// <summary>
    /// Each call creates a new Java object and replaces jo. The four ints are passed to setSize in
    /// the order x, y, width, height.
    /// </summary>
    public static void openNotice(int p_x, int p_y, int p_widht, int p_heigth) {
        Debug.Log("openNotice invoked!");
        NativeCustomPopup.jo = new AndroidJavaObject("com.velnevia.basketball.MyDialog");
        NativeCustomPopup.jo.Call("setGameObjectName", new object[] {
                    NativeCustomPopup.gameObjectName});
        NativeCustomPopup.jo.Call("setCallbackFunc", new object[] {
                    NativeCustomPopup.callbackName});
        NativeCustomPopup.jo.Call("setSize", new object[] {
                    p_x,
                    p_y,
                    p_widht,
                    p_heigth});
        NativeCustomPopup.jo.Call("initWebView", new object[] {
                    NativeCustomPopup.url});
    }
}
