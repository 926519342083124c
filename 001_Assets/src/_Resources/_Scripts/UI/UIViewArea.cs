/*
 * A clipping container: update and render wrap the base pass in GUI.BeginGroup and GUI.EndGroup on
 * its rect, so children are laid out relative to that rect and clipped by it. The constructor adds
 * an inner pane. Once JSON sets "zero" to true, newly added elements go into the pane, and the
 * first render calls zeroCoords to offset the pane by the negative of the area's own position.
 */
using UnityEngine;
using System.Collections;

//--------------------------------------------------------------
// スクロールを容易に行えると期待したビューエリア
//--------------------------------------------------------------

/// <summary>
/// ビューエリアクラス
/// </summary>
[System.Serializable]
public class UIViewArea : UIContainer
{

    //初期位置
    protected float m_originalY;
    protected float m_originalX;

    // ペイン作成
    protected UIContainer m_pane;
    
    /// <summary>
    /// Set from the JSON "zero" flag; it routes addElement to the pane and allows zeroCoords to
    /// run.
    /// </summary>
    protected bool m_zero;
    
    /// <summary>
    /// Set by zeroCoords so that render zeroes the pane only once.
    /// </summary>
    protected bool m_firstZero;
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
    public UIViewArea() : base(true)
    {
        // ペイン
        m_pane = new UIContainer(true);
        // m_zero is still false here, so the pane itself is added to this container rather than to
        // itself.
        addElement( m_pane );
    }

    // 更新処理
    public override void update()
    {
        // ビューエリア初期化
        GUI.BeginGroup(rect);

        // Begin and end must stay paired around the base pass, or Unity's GUI group stack is left
        // unbalanced.
        base.update();

        GUI.EndGroup();
    }

    // 描画処理
    public override void render()
    {

        // zeroCoords runs on the first render after zeroing is enabled, then m_firstZero stops
        // further calls.
        if (m_zero && false == m_firstZero)
        {
            zeroCoords();
        }

        //ビューエリア初期化
        GUI.BeginGroup(rect);

        //描画
        base.render();

        //グループ終了
        GUI.EndGroup();
    }

    // ペインの座標をゼロ基準に合わせる
    public virtual void zeroCoords()
    {
        if (!m_zero)
            return;

        refreshPosition();

        // Example: a rect x of 200 with XFactor 2 puts the pane at x -100; the y offset uses
        // s_realScreenYFactor instead.
        m_pane.x = -m_rect.x / XFactor;
        m_pane.y = -m_rect.y / s_realScreenYFactor;
        m_pane.width = width;
        m_pane.height = height;

        m_originalX = m_pane.x;
        m_originalY = m_pane.y;

        // The first refresh updates m_rect before it is read; this second one applies the pane's
        // new coordinates.
        refreshPosition();

        m_firstZero = true;
    }

    //要素を新しく追加する時
    public override void addElement(UIElement p_element)
    {
        if (!m_zero)
        {
            base.addElement(p_element);
        }
        else
        {
            m_pane.addElement(p_element);
        }
    }

    //JSONから読み込みする時
    public override void fromJSON(Hashtable p_obj, bool p_isChild)
    {
        if (p_obj["zero"] != null)
        {
            if (bool.Parse(p_obj["zero"].ToString()))
            {
                m_zero = true;
            }
            else
            {
                Debug.LogWarning("ViewArea is not zeroed! Add \"zero\":true to params. Unzeroed viewareas are only allowed for backwards compatibility.");
            }
        }
        else
        {
            Debug.LogWarning("ViewArea is not zeroed! Add \"zero\":true to params. Unzeroed viewareas are only allowed for backwards compatibility.");
        }

        // m_zero is decided before base parsing, so any elements added through addElement during
        // that parsing already go to the pane.
        base.fromJSON(p_obj, p_isChild);
    }

    private void zeroChildren(UIContainer p_container)
    {
        UIContainer child;
        for (int i = 0; i < p_container.numChildren; i++)
        {
            child = p_container.getChildAt(i) as UIContainer;

            zeroChildren(child);
        }
    }

    // 破棄
    public override void dispose(bool p_deep)
    {
        // The base disposal runs before the pane reference is dropped.
        base.dispose(p_deep);

        m_pane = null;
    }

    // ペイン
    public virtual UIContainer pane
    {
        get { return m_pane; }
    }

    // 初始位置X
    public virtual float originalX
    {
        // The pane position recorded by zeroCoords; it stays 0 until zeroCoords runs.
        get { return m_originalX; }
    }

    // 初始位置Y
    public virtual float originalY
    {
        get { return m_originalY; }
    }
}
