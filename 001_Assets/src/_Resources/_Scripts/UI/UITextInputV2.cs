/*
 * Drives the platform TouchScreenKeyboard directly from a window and reports the outcome through
 * done and cancel callbacks. showKeyBoard works as a toggle: it opens the keyboard with a hint
 * built from m_maxLength, or closes this window's keyboard when one is already visible. While
 * typing, render copies the keyboard text into m_rawText, trimmed to m_maxLength and optionally
 * uppercased. update watches the keyboard for cancel or done and fires each callback at most once
 * per opening; showKeyBoard resets the m_done and m_cancel flags each time it opens the keyboard.
 */
using UnityEngine;
using Boo.Lang;
using System.Collections;

[System.Serializable]
public class UITextInputV2 : UIWindow
{
    //Callback forDone
    public ICallable m_doneCallBack;

    //Callback forCancel
    public ICallable m_cancelCallback;


    //flag forDone
    private bool m_done;

    //flag forCancel
    private bool m_cancel;

    /// <summary>
    /// Null until showKeyBoard first opens a keyboard; update, render and dispose each check for
    /// null before using it.
    /// </summary>
    private TouchScreenKeyboard m_keyboard;

    //Keyboard type
    private TouchScreenKeyboardType m_type = TouchScreenKeyboardType.NamePhonePad;

    //The maximum character
    private int m_maxLength = 25;

    #region Object ReWriter Static Variable
    [System.NonSerialized] private static bool s_init = false;
    #endregion

    //Uppercase flag
    private bool m_isUpperCase;

    //Passworder flag
    private bool m_needHideText;

    /// <summary>
    /// Holds the text given to showKeyBoard, then the trimmed keyboard text while typing; callers
    /// read it through text.
    /// </summary>
    private string m_rawText;

    /// <summary>
    /// True from the moment the keyboard opens until render sees it inactive; render copies
    /// keyboard text only while this is true.
    /// </summary>
    private bool m_typing;
	
	private string m_token;

    #region Object ReWriter Init
    private bool isInit = false;
    #endregion

    
	/// <summary>
	/// UIButtonコンストラクタ
	/// </summary>
    //Constructor
	public UITextInputV2():base()
    {
        //初めてコンストラクタが作成されたメソッドの場合のみ行う
        if( !isInit )
        {
            //文字列長さを　２５　に設定
            m_maxLength = 25;
            
            isInit = true;
        }
        
        // Both flags start false so the first done or cancel seen by update fires its callback.
        m_done = false;
        m_cancel = false;
    }
    
    //Constructor
	public UITextInputV2(int p_maxLength):base()
    {
        //初めてコンストラクタが作成されたメソッドの場合のみ行う
        if( !isInit )
        {
            //文字列長さを　２５　に設定
            m_maxLength = 25;
            
            isInit = true;
        }
        
        m_done = false;
        m_cancel = false;
        // Replaces the 25 default. A value of 0 removes both the length limit in render and the
        // hint in showKeyBoard.
        m_maxLength = p_maxLength;
    }


    //Constructor
    public UITextInputV2(string p_defaultStr):base()
    {
        //初めてコンストラクタが作成されたメソッドの場合のみ行う
        if( !isInit )
        {
            //文字列長さを　２５　に設定
            m_maxLength = 25;
            
            isInit = true;
        }
        
        m_done = false;
        m_cancel = false;
        // The default string becomes the raw text, but opening through openKeyBoard replaces it
        // with that call's own string.
        m_rawText = p_defaultStr;
    }
    
    // コンストラクタ終わり
    
	

    /// <summary>
    /// 【オーバーライド】更新メソッド
    /// </summary>
    public override void update()
    {

        //親クラスの更新処理をスーパーコール
        base.update();

        // wasCanceled is checked first. When the keyboard has closed without done, that also
        // counts as a cancel; while it is still visible, only done is acted on. The flags stop a
        // callback from firing again on each later frame the keyboard stays in the same state.
        if( null != m_keyboard )
        {
            //キャンセル
            if( m_keyboard.wasCanceled )
            {
                if( !m_cancel )
                {
                    clickCancel();
                }
                m_cancel = true;
            }
            else
            {
                //改行
                if( !TouchScreenKeyboard.visible )
                {
                    if( m_keyboard.done )//OK
                    {
                        if( !m_done )
                        {
                            clickDone();
                        }
                        m_done = true;
                    }
                    else//Cancel
                    {
                        if( !m_cancel )
                        {
                            clickCancel();
                        }
                        m_cancel = true;
                    }

                }
                else
                {
                    //決定
                    if( m_keyboard.done )//OK
                    {
                        if( !m_done )
                        {
                            clickDone();
                        }
                        m_done = true;
                    }
                }
            }
        }


    }


    /// <summary>
    /// 【オーバーライド】JSONデータから初期化を行うメソッド
    /// </summary>
    /// <param name='p_obj'>JSONオブジェクト</param>
    /// <param name='p_isChild'>作成されたUIButtonが、他要素の子要素になるかどうかを指定(true:子要素になる)</param>
    public override void fromJSON(Hashtable p_obj, bool p_isChild)
    {

        base.fromJSON(p_obj, p_isChild);

        if (p_obj["maxLength"] != null)
        {
            // When maxLength is absent, 25 is set here, which replaces any length given to the int
            // constructor.
            m_maxLength = System.Convert.ToInt32(p_obj["maxLength"]);
        }
        else
        {
            m_maxLength = 25;
        }
        
    }

    /// <summary>
    /// keyboard表示処理
    /// </summary>
    public virtual void openKeyBoard(UIButton p_button){
        // Opens with empty initial text, which also clears m_rawText.
        showKeyBoard( p_button, string.Empty );
    }

    /// <summary>
    /// keyboard表示処理
    /// </summary>
    public virtual void openKeyBoard(UIButton p_button,string p_string){
        
        showKeyBoard( p_button , p_string );
    }

    private void showKeyBoard(UIButton p_button,string p_string){
        //キーボードが開いている場合は閉じる
        if (TouchScreenKeyboard.visible)
        {

            // If any keyboard is already visible, this call only deactivates this window's
            // keyboard and opens none, so a second call is needed to open one.
            if (null != m_keyboard)
                m_keyboard.active = false;
        }
        else
        {
            // hideInput false keeps the text field attached to the keyboard visible on platforms
            // that have one.
            TouchScreenKeyboard.hideInput = false;

            m_rawText = p_string;

            string l_title = string.Empty;

            // Example: with m_maxLength 25, the localized TXT_INPUT_TIPS string has {number}
            // replaced by "25"; with 0, the title stays empty.
            if (m_maxLength != 0)
                l_title = Localization.getString("TXT_INPUT_TIPS").Replace( "{number}" , m_maxLength + string.Empty );

            // Arguments in order: autocorrection off, single line, not secure, alert style on, and
            // the hint as placeholder text.
            m_keyboard = TouchScreenKeyboard.Open(m_rawText,
                                                  m_type,
                                                  false,
			                                      false,
            			                              false,
                                                  true,
                                                  l_title);
            // Resetting the flags here lets update fire the done or cancel callback again for this
            // new opening.
            m_typing = true;
            m_done = false;
            m_cancel = false;

        }
    }

    /// <summary>
    /// 【オーバーライド】更新メソッド
    /// </summary>
    public override void render()
    {
        bool t = true;
        base.render();
        if (null != m_keyboard)
        {
            // Once the keyboard is inactive, typing stops, and later frames no longer overwrite
            // m_rawText.
            if(true != m_keyboard.active) 
                m_typing = false;

            if (t == m_typing)
            {
                int l_cnt = m_keyboard.text.Length;
                int l_cnt2;
                
                // Example: 30 typed characters with m_maxLength 25 keep 25; 10 characters keep all
                // 10; m_maxLength 0 keeps all 30.
                l_cnt2 = (m_maxLength == 0 || m_maxLength > l_cnt) ? l_cnt : m_maxLength;
                
                string l_str = m_keyboard.text.Substring(0, l_cnt2);
                if (true == m_isUpperCase)
                    l_str = l_str.ToUpper();

                m_rawText = l_str;
            }
        }

    }
    
    /// <summary>
    /// 外部からTextの設定・取得ができるようにする
    /// </summary>
    public new virtual string text
    {
        // The setter changes only m_rawText; an open keyboard keeps its own text, and render
        // overwrites m_rawText with it while typing.
        get { return m_rawText; }
        set { m_rawText = value;  }
    }
    
    /// <summary>
    /// 外部から設定するとテキストの全ててが大文字になる
    /// </summary>
    public virtual new object toUpper
    {
        set {
			
			// Affects only text read by later render calls; the current m_rawText keeps its case.
			m_isUpperCase = System.Convert.ToBoolean(value);
        }
    }
    
    /// <summary>
    /// Both dispose overloads deactivate an open keyboard before the base cleanup runs.
    /// </summary>
    public override void dispose(bool p_deep)
    {
        if (null != m_keyboard)
            m_keyboard.active = false;
            
        base.dispose(p_deep);
    }

    public override void dispose()
    {
        if (null != m_keyboard)
            m_keyboard.active = false;

        base.dispose();
    }

    public virtual void setType(TouchScreenKeyboardType p_type)
    {
        m_type = p_type;
    }
    
    /// <summary>
    /// Assignment replaces the previous callback rather than adding one, and the same holds for the
    /// cancel callback.
    /// </summary>
    public virtual void addDoneCallback(ICallable p_callback)
    {
        m_doneCallBack = p_callback;
    }
    
    public virtual void addCancelCallback(ICallable p_callback)
    {
        m_cancelCallback = p_callback;
    }
    
    
    // パスワードを伏字にする
    private string hidePassword(string l_pwd)
    {
        int l_pwd_cnt = l_pwd.Length;
        string l_pwd_wk = string.Empty;
        while (0 != l_pwd_cnt)
        {
            l_pwd_wk += "*";
            l_pwd_cnt--;
        }

        return l_pwd_wk;
    }
    
    private void clickDone(){
        // Callbacks are called with an empty argument array, and an unset callback is skipped.
        if( m_doneCallBack != null )
        {
            m_doneCallBack.Call(new object[0]);
        }
    }
    
    private void clickCancel(){
        if( m_cancelCallback != null )
        {
            m_cancelCallback.Call(new object[0]);
        }
    }


}
