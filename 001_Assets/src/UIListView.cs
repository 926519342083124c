/*
 * A scrolling list that builds one container per data item from a JSON prototype, stacks the
 * containers vertically by tile height and scrolls when the user drags with the left mouse button.
 * fromJSON stores the prototype before the base parse. Setting data disposes the previous item
 * containers, spawns new ones and then calls the callback once per item with the item and its
 * index. render draws the scroll view only after both data and callback have been set.
 */
using UnityEngine;
using System.Collections;
using MiniJSON;
using Boo.Lang.Runtime;

[System.Serializable]
public class UIListView : UIContainer
{
    [System.NonSerialized]
    public static GUIStyle s_style = new GUIStyle();

    Rect m_tileRect ;
    Hashtable m_prototype;
    Boo.Lang.ICallable m_callback;

    UnityScript.Lang.Array m_data;

    bool m_selected;

    Rect m_viewRect ;

    Vector2 m_scrollPos;

    public UIListView()
        : base(true)
    {
        m_scrollPos = Vector2.zero;
    }

    #region override methods

    public override void render()
    {
        if (visible)
        {
            // The content area is 80% of the control's width, and its height is the m_viewRect
            // height set in spawnContainers.
            if ( null != m_data &&
                null != m_callback )  m_scrollPos = drawScrollView(rect, m_scrollPos, new Rect(rect.x, rect.y, rect.width * 0.8f, m_viewRect.height * 1), this);
        }
    }

    public override void update()
    {
        base.update();
        Event evt = Event.current;
        Vector2 mousePos = evt.mousePosition;
        // A left-button press inside the rect starts a drag, and a release anywhere ends it.
        if (rect.Contains(mousePos) && evt.button == 0 && (evt.isMouse) && EventType.MouseDown == evt.type ) m_selected = true;
        if (evt.isMouse && EventType.MouseUp == evt.type) m_selected = false;
        // The content follows the pointer: dragging down by 10 pixels lowers the scroll position
        // by 10.
        if (evt.isMouse && EventType.MouseDrag == evt.type && m_selected) m_scrollPos.y -= evt.delta.y;
    }

    #endregion

    public override void fromJSON( Hashtable p_obj, bool p_isChild ){
        m_viewRect = new Rect(0,0,0,0);
        m_prototype = RuntimeServices.Coerce( p_obj["prototype"], typeof(Hashtable) ) as Hashtable ;
        
        base.fromJSON( p_obj, p_isChild );
    }
    
    #region properties

    public virtual object data
    {
        set
        {
            // Removes the last child once for each old item, which relies on the item containers
            // being the most recently added children.
            if ( null != m_data ) for (int i = 0; i < m_data.length; i++) getChildAt(numChildren - 1).dispose(true);
            m_data = RuntimeServices.Coerce( value, typeof(UnityScript.Lang.Array) ) as UnityScript.Lang.Array;
            spawnContainers();
            draw();
        }
    }

    public virtual object callback
    {
        set
        {
            m_callback = RuntimeServices.Coerce( value, typeof(Boo.Lang.ICallable) ) as Boo.Lang.ICallable;
            draw();
        }
    }

    private void spawnContainers(){
        int numItems = m_data.length;
        m_tileRect = new Rect();
        _findTileRect( m_prototype, 0 );
        // With a tile height of 50 and 4 items, the height is 200 times YFactor, raised to
        // realHeight if smaller so the scroll area at least fills the control.
        m_viewRect.height = m_tileRect.height * numItems * YFactor;
        if( m_viewRect.height < realHeight ) m_viewRect.height = realHeight;
        for (int i = 0; i < m_data.length; i++)
        {
            UIContainer cont = UIContainer.createUI(m_prototype, false, true);
            // Items sit at 0, one tile height, two tile heights and so on.
            cont.y = m_tileRect.height * i;
            // Each name in the copy gets the delimiter and the item index appended, so every
            // item's elements have distinct names.
            renameChildren( cont, i );
            addElement(cont);
            cont.update();
            cont.refreshPosition();
        }
        //needs re-collect the subViews.
        collectSubViews( null, null );
    }

    public virtual void draw(){
        if (RuntimeServices.EqualityOperator(null, m_data)) return;
        if (RuntimeServices.EqualityOperator(null, m_callback)) return;
        for (int i = 0; i < m_data.length; i++)
        {
            m_callback.Call(new object[] { m_data[i], i });
        }
    }

    #endregion

    #region calculation

    /// <summary>
    /// Finds the lowest bottom edge in the prototype tree, with each child offset by its ancestors'
    /// y. For a root with y 0 and height 40 that holds a child with y 10 and height 50, the tile
    /// height is 60.
    /// </summary>
    void _findTileRect( Hashtable p_object, float p_currY ){
        float px = RuntimeServices.UnboxSingle( p_object["y"] );
        float ph = RuntimeServices.UnboxSingle( p_object["height"] );
      
        float currH = px + ph + p_currY;
        if (currH > m_tileRect.height) m_tileRect.height = currH;

        p_currY += px;
        UnityScript.Lang.Array children = RuntimeServices.Coerce( p_object["children"], typeof(UnityScript.Lang.Array) ) as UnityScript.Lang.Array ;
        if(null != children)
            for(int i=0; i<children.length; i++)
                _findTileRect( RuntimeServices.Coerce( children[i], typeof(Hashtable) ) as Hashtable, p_currY );
    }

    /// <summary>
    /// Takes the same maximum over live elements and casts every element to UIContainer.
    /// </summary>
    void _findViewRect( UIElement p_element, float p_currY ){
        float currH = p_element.y + p_element.height + p_currY;
        if (currH > m_viewRect.height) m_viewRect.height = currH;

        p_currY += p_element.y;
        int count = (p_element as UIContainer).numChildren;
        for( int i=0; i<count; i++ )
            _findViewRect( (p_element as UIContainer).getChildAt(i), p_currY );
    }

    #endregion

    #region utils

    /// <summary>
    /// Makes a deep copy by encoding the table to JSON and decoding it again.
    /// </summary>
    protected virtual Hashtable cloneObject( Hashtable p_object ){
        string jsonStr = MiniJSON.MiniJSON.jsonEncode( p_object );
        return RuntimeServices.Coerce(MiniJSON.MiniJSON.jsonDecode(jsonStr), typeof(Hashtable)) as Hashtable;
    }

    private void renameChildren( UIContainer p_object, int p_mod ){
        string name = p_object.name;
        p_object.name = name + UIPageTable.DELIMITER + p_mod;
        for (int i = 0; i < p_object.numChildren; i++)
        {
            UIContainer child = p_object.getChildAt(i);
            renameChildren(child, p_mod);
        }
    }

    #endregion

    #region memory

    public override void dispose()
    {
        dispose(false);
    }

    /// <summary>
    /// Clears the references after the base disposal, so render and draw do nothing until new data
    /// and a new callback are set.
    /// </summary>
    public override void dispose( bool p_deep )
    {
        base.dispose( p_deep );
        m_prototype = null;
        m_callback = null;
        m_data = null;
        
    }

    #endregion
}
