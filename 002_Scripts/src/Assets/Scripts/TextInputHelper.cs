/*
 * Opens an Android text input through a Java helper and collects what was entered, keyed by a
 * token string. openTextInput gives each request a token from a counter, and setContent later
 * stores text under a token and raises a shared flag. getContent reads it back and clears the
 * flag. The flag is shared by all tokens, so it only says that some content arrived.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class TextInputHelper : MonoBehaviour {
    
    [NonSerialized]
    public static Hashtable contentTable = new Hashtable();
    
    [NonSerialized]
    public static bool getNewContent;
    
    [NonSerialized]
    public static AndroidJavaObject jo;
    
    [NonSerialized]
    public static string gameObjectName;
    
    [NonSerialized]
    public static string callbackName;
    
    [NonSerialized]
    public static int counting;
    
    public static void setGameObject(string value) {
        TextInputHelper.gameObjectName = value;
    }
    
    public static void setCallback(string value) {
        TextInputHelper.callbackName = value;
    }
    
    /// <summary>
    /// The counter starts at zero, so the first call returns "1", the second "2", and so on; a new
    /// Java object is created on every call.
    /// </summary>
    public static string openTextInput(string content, int maxLength) {
        TextInputHelper.jo = new AndroidJavaObject("com.velnevia.basketball.MyTextInputHelper");
        TextInputHelper.jo.Call("setGameObjectName", new object[] {
                    TextInputHelper.gameObjectName});
        TextInputHelper.jo.Call("setCallbackFunc", new object[] {
                    TextInputHelper.callbackName});
        TextInputHelper.counting++;
        string token = TextInputHelper.counting.ToString();
        TextInputHelper.jo.Call("openTextInput", new object[] {
                    token,
                    content,
                    maxLength});
        return token;
    }
    
    public static void setContent(string token, string content) {
        // Overwrites any text already stored for the same token, and entries are never removed.
        TextInputHelper.contentTable[token] = content;
        TextInputHelper.getNewContent = true;
    }
    
    public static string getContent(string token) {
        TextInputHelper.getNewContent = false;
        // Hashtable returns null for a missing key, so an unknown or unanswered token gives null
        // here.
        string content = null;
        if (!(null == TextInputHelper.contentTable[token])) {
            content = TextInputHelper.contentTable[token].ToString();
        }
        return content;
    }
}
