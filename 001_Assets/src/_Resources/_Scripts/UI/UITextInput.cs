/*
 * Turns a button into a text field: a click asks TextInputHelper to open an input session, and the
 * returned text is mirrored into a child label. fromJSON builds the label from the "label" table,
 * stores its text as the raw value, and registers openKeyBoard through the ClickCallback wrapper.
 * On each render while a session token exists and new content is reported, the text is cut to
 * m_maxLength, optionally uppercased, and shown either as it is or masked with asterisks.
 */
using UnityEngine;
using Boo.Lang;
using System.Collections;

[System.Serializable]
public class UITextInput : UIButton
{

    private TouchScreenKeyboard m_keyboard;

    private TouchScreenKeyboardType m_type;

    private UILabel m_label;

    /// <summary>
    /// Defaults to 10, both in the constructor and in fromJSON when maxLength is absent.
    /// </summary>
    private int m_maxLength;
    #region Object ReWriter Static Variable
    [System.NonSerialized] private static bool s_init = false;
    #endregion
    private bool m_isUpperCase;

    private bool m_needHideText;

    /// <summary>
    /// Holds the unmasked text; when hideText is set, the label shows asterisks instead.
    /// </summary>
    private string m_rawText;

    private bool m_typing;
	
	private string m_token;
		
	//Constructor
	public UITextInput():base(){
        _init(); // Object Rewriter (Ver5.0)
		m_maxLength = 10;
	}

    #region Object ReWriter Init
    private void _init(){
        if(s_init) return;
        s_init = true;
    }
    #endregion

	
	/// <summary>
	/// 【オーバーライド】JSONデータから初期化を行うメソッド
	/// </summary>
	/// <param name='p_obj'>JSONオブジェクト</param>
	/// <param name='p_isChild'>作成されたUIButtonが、他要素の子要素になるかどうかを指定(true:子要素になる)</param>
	public override void fromJSON(Hashtable p_obj, bool p_isChild){
		
		base.fromJSON(p_obj,p_isChild);
		
		if (p_obj["maxLength"] != null)
		{
			// Convert.ToInt32 accepts any numeric value the JSON parser yields, and also numeric
			// strings; other strings throw FormatException.
			m_maxLength = System.Convert.ToInt32(p_obj["maxLength"]);
		}
		else
		{
			m_maxLength = 10;
		}

        if (p_obj["hideText"] != null)
        {
            m_needHideText = System.Convert.ToBoolean(p_obj["hideText"]);
        }
        else
        {
            m_needHideText = false;
        }

		// The label table is used twice: createUI builds the element, and fromJSON then applies
		// the same settings to it before it is added as a child.
		m_label = createUI(p_obj["label"] as Hashtable, true,m_preservePosition) as UILabel;
		
		m_label.fromJSON(p_obj["label"] as Hashtable,true);
        m_rawText = m_label.text;
		
        addElement(m_label);
		
		// ClickCallback adapts openKeyBoard to ICallable so the base button's callback list can
		// invoke it.
		addClickCallback(new ClickCallback(openKeyBoard));
	}
	
	private void openKeyBoard (UIButton p_button)
	{
        // The token identifies the session that render polls each frame; opening the field again
        // replaces it.
        m_token = TextInputHelper.openTextInput(m_rawText, m_maxLength);
	}
	
	/// <summary>
	/// 【オーバーライド】更新メソッド
	/// </summary>
	public override void render(){

		bool t = true; // Object Rewriter (Ver5.0)
		UITextInput l0  = this; // Object Rewriter (Ver5.0)
		if(visible)
		{
            base.render();
			if (m_token != null){
                // Example: content "abcdefghijkl" with maxLength 10 becomes "abcdefghij", and with
                // hideText set the label shows ten asterisks.
                if (TextInputHelper.getNewContent == t){
                    m_rawText = TextInputHelper.getContent(m_token);
                    if(m_rawText.Length > m_maxLength)
                        m_rawText = m_rawText.Substring(0,m_maxLength);
                    if(m_isUpperCase) 
                        m_rawText = m_rawText.ToUpper();
                    string l_shown = m_rawText;
                    if (m_needHideText)
                        l_shown = l0.hidePassword(m_rawText);
                    
                    Debug.Log("textInput: " + (m_needHideText ? l_shown : TextInputHelper.getContent(m_token)) + ", " + l_shown);
					
                    m_label.text = l_shown;
                }
			}
		}
	}

    public new virtual string text{
        get { 
			return m_rawText; 
		} 
        set { 
			m_rawText = value;  
			m_label.text = value;
		}
    }

    /// <summary>
    /// Converts the value with Convert.ToBoolean for later input, but uppercases the current label
    /// and raw text whatever the value is.
    /// </summary>
    public virtual new  object toUpper{
        set {
			m_isUpperCase = System.Convert.ToBoolean(value);
            m_label.text = m_label.text.ToUpper();
            m_rawText = m_label.text.ToUpper();
        }
    }

	/// <summary>
	/// Both dispose overloads deactivate any keyboard and deep-dispose the label before the base
	/// cleanup, so fromJSON must have created the label first.
	/// </summary>
	public override void dispose(bool p_deep)
	{
		if(m_keyboard != null)
			m_keyboard.active = false;

        m_label.dispose(true);

        base.dispose(p_deep);
    }

    public override void dispose()
    {
        if(m_keyboard != null)
            m_keyboard.active = false;

        m_label.dispose(true);

        base.dispose();
    }

    public virtual void setType(TouchScreenKeyboardType p_type)
    {
        m_type = p_type;
    }

    // パスワードを伏字にする
    private string hidePassword(string l_pwd)
    {
        // Builds one asterisk per character: "abc" gives "***", and an empty string gives an empty
        // string.
        int l_pwd_cnt = l_pwd.Length;
        string l_pwd_wk = string.Empty;
        while (0 != l_pwd_cnt)
        {
            l_pwd_wk += "*";
            l_pwd_cnt--;
        }

        return l_pwd_wk;
    }

    // クリック時のメソッドをICallableとして渡すためのラッパー
    private class ClickCallback : ICallable
    {
        private System.Action<UIButton> m_action;

        public ClickCallback(System.Action<UIButton> p_action)
        {
            m_action = p_action;
        }

        /// <summary>
        /// Passes the first argument, cast to UIButton, to the wrapped action and returns null;
        /// p_args must hold at least one element.
        /// </summary>
        public object Call(object[] p_args)
        {
            m_action(p_args[0] as UIButton);
            return null;
        }
    }
    
}
