/*
 * Shows a popup built from the ChampionPopup layout whose text is set through setContent. A click
 * anywhere on its background runs the one stored callback, if any, with the clicked button, then
 * disposes the popup.
 */
using Boo.Lang;

public class ChampionPopup : UIWindow {
    protected ICallable m_callback;
    
    protected GameMain m_game;
    protected UILabel m_contentLabel;
    
//==============================================================================
// LIFECYCLE
//==============================================================================

    public ChampionPopup(GameMain p_game) {
        m_game = p_game;

        parseFile("UIData/ChampionPopup");        
        _setupLocal();
    }

    protected virtual void _setupLocal() {
        (getView("background") as UIButton).addClickCallback(new ScriptCallback(onClick));
        m_contentLabel = getView("label") as UILabel;
    }

    public virtual void setContent(string p_string) {
        m_contentLabel.text = p_string;
    }

    public virtual void fixPos() {
        // Adds the offset instead of assigning it, so each call shifts the popup again.
        x += UIElement.s_fixedX / UIElement.s_screenXFactor;
    }

    public virtual void addCallback(ICallable p_callback) {
        m_callback = p_callback;
    }
//==============================================================================
// CALLBACK
//==============================================================================

    public virtual void onClick(UIButton p_button) {
        if(null != m_callback)
            m_callback.Call(new object[] { p_button });
        
        // Disposal follows every click, with or without a callback, so the popup closes after one
        // tap.
        dispose();
    }

//==============================================================================
// DISPOSE
//==============================================================================

    public override void dispose() {
        base.dispose(true, true);
        
        m_game = null;
        m_contentLabel = null;
    }
}
