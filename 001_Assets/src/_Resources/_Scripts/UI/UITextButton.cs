/*
 * Shows a GUI button whose child label changes color, font size and stroke color between a normal
 * state and a pressed state, all set up from JSON. fromJSON reads the three state tables and takes
 * the first child as the label, so it must run before update, render or the text setters touch
 * m_label. Each frame, update restyles the label from the mouse buttons and the current GUI event.
 * render draws the empty button body, renders the children through the base class, then runs any
 * click or hold callbacks whose flags are set and clears those flags.
 */
using UnityEngine;
using MiniJSON;
using Boo.Lang;
using System;
using System.Collections;

//--------------------------------------------------------------
// UIButtonはボタンを提供するクラスです
// UIContainerはこのクラスが子要素を持つことを可能にするクラスです
//--------------------------------------------------------------
/// <summary>
/// UIButtonクラス
/// </summary>
[System.Serializable]
public class UITextButton : UIButton
{
    //UIButtonが持つ各変数
    private Color m_normalTextColor = new Color( );

    private Color m_downTextColor = new Color( );

    private Color m_overTextColor = new Color( );

    /// <summary>
    /// Font sizes are kept unscaled, as read from JSON; update multiplies them by s_screenXFactor
    /// and truncates to int whenever it applies one.
    /// </summary>
    private int m_normalTextSize;

    private int m_downTextSize;

    private int m_overTextSize;

    /// <summary>
    /// Stroke colors stay hex strings and are converted with ColorUtility.HexToRGB each time they
    /// are applied; a null field means that branch leaves the label's stroke color unchanged.
    /// </summary>
    private string m_normalStrokeColor;

    private string m_downStrokeColor;

    private string m_overStrokeColor;

    // ラベルを格納
    private UILabel m_label;
	
	/// <summary>
	/// UIButtonコンストラクタ
	/// </summary>
    // UIButtonコンストラクタ始まり
	public UITextButton() : base(){
	}

	/// <summary>
	/// 【オーバーライド】更新メソッド
	/// </summary>
	public override void update(){
		
		//親クラスの更新処理をスーパーコール
		base.update();
		
		//自分が不可視状態の際は処理を行わない　ことでボタン自体は表示されない
		if( visible ){
			// Event.current is null outside a Unity GUI event pass, so the method returns early
			// there and the label keeps its last style.
			Event e = Event.current;
			if(null==e)return;
			Vector2 mPos = e.mousePosition;
            // The condition is false only on the frame the left button goes down. On every other
            // frame, including later frames of a hold, the label is first reset to normal styling,
            // and the branches below may then restyle it.
            if(!Input.GetMouseButtonDown(0) || !Input.GetMouseButton(0))
            {
                m_label.color = m_normalTextColor;
                // Example: a normal size of 20 with s_screenXFactor 1.33 gives 26.6, which
                // truncates to 26.
                m_label.size = (int)((float)m_normalTextSize * s_screenXFactor);
                if(m_overStrokeColor != null)
                    m_label.strokeColor = ColorUtility.HexToRGB(m_overStrokeColor);
            }
            // マウスの位置がボタンの範囲内に収まっているか
            if (rect.Contains(mPos))
            {
                // 押下中、状態遷移
                if (Input.GetMouseButtonDown(0) || Input.GetMouseButton(0))
                {
					// The pressed style applies only when this button equals s_currButton, so
					// holding the mouse over a button that is not the current one leaves it in the
					// normal style.
					if(Equals(s_currButton)){
                        m_label.color = m_downTextColor;
                        m_label.size = (int)((float)m_downTextSize * s_screenXFactor);
                        if(m_downStrokeColor != null)
                            m_label.strokeColor = ColorUtility.HexToRGB(m_downStrokeColor);
                    }
				}
				
                // MouseDown sets the pressed color without changing the size. MouseUp switches to
                // the over color, but only for the current button.
                if (e.isMouse)
                {
                    
                    if (e.type == EventType.MouseDown)//状態遷移
                    {
                        m_label.color = m_downTextColor;
                        if(m_downStrokeColor != null)
                            m_label.strokeColor = ColorUtility.HexToRGB(m_downStrokeColor);
                    }
                    else if (e.type == EventType.MouseUp)//リリース時
                    {
                        if(Equals(s_currButton)){
                            m_label.color = m_overTextColor;
                            if(m_downStrokeColor != null)
                                m_label.strokeColor = ColorUtility.HexToRGB(m_downStrokeColor);
                        }
                        

                    }
                }
				

            }

		}
	}
	
	/// <summary>
	/// 【オーバーライド】表示メソッド
	/// </summary>
	public override void render(){
		if( visible ){
			
			//---------------------------------------
			// ボタン描画
			//---------------------------------------
			m_drawColor.a = alpha;
			// The tint's alpha follows the element's alpha, so the button body fades along with
			// it.
			GUI.color = m_drawColor;
			
            // The button text is empty, so this call draws only the styled body; any caption comes
            // from the children that base.render draws.
            GUI.Button( rect, string.Empty, m_style );
			
			// GUI.color tints everything drawn after it, so it is set back to white before the
			// children render.
			GUI.color = Color.white;
			//---------------------------------------
			
			
			base.render();
			
			int size,i;
			
			// Each entry in m_callbacks is called with this button as its only argument. Clearing
			// m_clicked afterwards keeps one click from firing the callbacks again on the next
			// frame.
			if(m_clicked){
				size = m_callbacks.length;
				for(i=0; i<size; i++){
					if( m_callbacks != null )
					{
						ICallable func = m_callbacks[i] as ICallable;
						func.Call(new object[]{ this });
					}
				}
                m_clicked = false;
			}
			
			// Each hold callback also receives this button. Afterwards s_currButton and m_hold are
			// cleared, so no button keeps the pressed style or fires the hold callbacks again.
			if(m_hold)
			{
				size = m_holdCallbacks.length;
				for(i=0; i<size; i++){
					if( m_holdCallbacks != null )
					{
						ICallable func = m_holdCallbacks[i] as ICallable;
						func.Call(new object[]{ this });
						m_time = 0;
					}
				}
				s_currButton = null;
				m_hold = false;
			}
		}
	}
	
	/// <summary>
	/// 【オーバーライド】JSONデータから初期化を行うメソッド
	/// </summary>
	/// <param name='p_obj'>JSONオブジェクト</param>
	/// <param name='p_isChild'>作成されたUIButtonが、他要素の子要素になるかどうかを指定(true:子要素になる)</param>
	public override void fromJSON(Hashtable p_obj, bool p_isChild){
		
		// Base initialization runs first; the label is fetched from child 0 only after it.
		base.fromJSON(p_obj,p_isChild);
		
		// All three state tables must be present and each must carry fontColor and fontSize; a
		// missing key yields null from the Hashtable and the ToString call throws.
		Hashtable normalState = p_obj["normalState"] as Hashtable,
				  overState = p_obj["overState"] as Hashtable,
				  downState = p_obj["downState"] as Hashtable;
		
		m_normalTextColor = ColorUtility.HexToRGB(normalState["fontColor"].ToString());
		m_overTextColor = ColorUtility.HexToRGB(overState["fontColor"].ToString());
		m_downTextColor = ColorUtility.HexToRGB(downState["fontColor"].ToString());
		
		m_normalTextSize = UnityScript.Lang.UnityBuiltins.parseInt(normalState["fontSize"].ToString());
		m_overTextSize = UnityScript.Lang.UnityBuiltins.parseInt(overState["fontSize"].ToString());
		m_downTextSize = UnityScript.Lang.UnityBuiltins.parseInt(downState["fontSize"].ToString());

        // strokeColor is optional in every state; when it is absent the matching field stays null.
        if(normalState["strokeColor"] != null)
            m_normalStrokeColor = normalState["strokeColor"].ToString();
        if(overState["strokeColor"] != null)
		    m_downStrokeColor = overState["strokeColor"].ToString();
        if(downState["strokeColor"] != null)
		    m_overStrokeColor = downState["strokeColor"].ToString();
		
		//ラベルゲット
		m_label = getChildAt( 0 ) as UILabel;
	}
	
	/// <summary>
	/// Write-only: the value goes straight to the label, and a non-string value becomes null
	/// through the as cast.
	/// </summary>
	public virtual new object text{
		set{
			m_label.text = value as string;
		}
	}
	
	/// <summary>
	/// Takes a hex string and changes only the normal color; the new color shows the next time
	/// update resets the label to normal styling.
	/// </summary>
	public virtual new object textColor{
		set{
			m_normalTextColor = ColorUtility.HexToRGB( value as string );
		}
	}
}
