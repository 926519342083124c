/*
 * Builds, updates and draws a tree of UI elements described by JSON text resources. loadFile
 * decodes a resource once and caches the table by path. fromJSON reads position, size, stretch and
 * dock settings, then builds each child through createUI, which picks a subclass from the
 * lowercased "type" key. Only a top-level build indexes named descendants, computes bounds,
 * applies docking and refreshes positions down the tree. Each frame, update runs the children in
 * reverse and then advances the tweens; alpha, scale, visibility, enabled and position changes are
 * pushed down to every descendant.
 */
using UnityEngine;
using System;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public class UIContainer : UIElement
{
	// ALIGNMENT CONSTANTS
	[NonSerialized]
	private const string TOP_LEFT      = "TL";
	[NonSerialized]
	private const string TOP_CENTER    = "TC";
	[NonSerialized]
	private const string TOP_RIGHT     = "TR";
	
	[NonSerialized]
	private const string CENTER_LEFT   = "CL";
	[NonSerialized]
	private const string CENTER_RIGHT  = "CR";
	
	[NonSerialized]
	private const string BOTTOM_LEFT   = "BL";
	[NonSerialized]
	private const string BOTTOM_CENTER = "BC";
	[NonSerialized]
	private const string BOTTOM_RIGHT  = "BR";
	
	[NonSerialized]
	private const string TOP           = "T";
	[NonSerialized]
	private const string BOTTOM        = "B";
	[NonSerialized]
	private const string LEFT          = "L";
	[NonSerialized]
	private const string CENTER        = "C";
	[NonSerialized]
	private const string RIGHT         = "R";
	[NonSerialized]
	private const string CENTER_X      = "CX";
	[NonSerialized]
	private const string CENTER_Y      = "CY";
	/// <summary>
	/// Only the branch of setDock for an element that has a parent handles this code; a top-level
	/// element ignores it.
	/// </summary>
	[NonSerialized]
	private const string CENTER_STRETCHY = "CYS";
	
	/// <summary>
	/// Maps a resource path to its decoded table and is shared by all instances, so a repeated load
	/// returns the same Hashtable object.
	/// </summary>
	[NonSerialized]
	private static Hashtable s_parsedFiles = new Hashtable();
	
	// ASSET REMOVAL MANAGEMENT
	[NonSerialized]
	protected static Hashtable s_unloadResources = new Hashtable();
	
	/// <summary>
	/// The values are textures that a top-level dispose destroys.
	/// </summary>
	[NonSerialized]
	protected static Hashtable s_loadedURLImage = new Hashtable();
	
	/// <summary>
	/// Becomes null on dispose, which makes tweenTo a no-op and stops the tween loop in update.
	/// </summary>
	private UnityScript.Lang.Array m_tweens;
	/// <summary>
	/// m_baseAlpha is this element's own alpha, and m_alpha is the effective value, which is the
	/// base times the parent's effective alpha. For example, a base of 0.5 under an effective 0.4
	/// gives 0.2.
	/// </summary>
	private float m_alpha;
	private float m_baseAlpha;

	/// <summary>
	/// The getter for visible needs both flags: the explicit flag comes from this element's own
	/// setter, and the implicit flag is pushed down from ancestors.
	/// </summary>
	private bool m_explicitVisible;
	private bool m_implicitVisible;
	
	/// <summary>
	/// Maps names to descendant containers and is filled only by a top-level fromJSON through
	/// collectSubViews.
	/// </summary>
	protected Hashtable m_subViews;
	protected float m_rotation;
	
	protected internal UnityScript.Lang.Array m_children;
	protected string m_dock;
	/// <summary>
	/// Time of the last update, which is used to measure the elapsed time handed to tweens.
	/// </summary>
	private double m_now;
	
	public UIContainer(bool p_init) : base(p_init)
	{
		m_explicitVisible = true;
		m_implicitVisible = true;
		
		m_children = new UnityScript.Lang.Array();
		m_alpha = 1;
		m_baseAlpha = 1;
		
		m_scale = 1;
		
		m_tweens = new UnityScript.Lang.Array();
		
		// Seeding with the construction time makes the first update measure from creation and not
		// from zero.
		m_now = Time.time;
	}
	
	public override void init()
	{
		base.init();
		
		// Runs after base.init, and children are initialised in list order.
		foreach (UIElement element in m_children)
		{
			element.init();
		}
	}
	
	public override void update()
	{
		base.update();
		
		if (null != m_children && m_children.length > 0)
		{
			// Children are updated from last to first.
			for (int i = m_children.length - 1; i >= 0; i--)
			{	
				// hacky, hacky fix
				// prevents update from running on elements no longer desired, when clear and element removing occurs.
				UIElement element = m_children[i] as UIElement;
				element.update();
				if ((i - 1) >= m_children.length ) {
					break;
				}
			}
		}
		
		// Time.time is in seconds, so this holds seconds: updates at 2.00 and 2.05 give 0.05.
		float ms = (float)(Time.time - m_now);
		
		if (null != m_tweens)
		{
			for (int i = 0; i < m_tweens.length; ++i)
			{
				UITween item = (UITween)m_tweens[i];
				if (item.update(ms))
				{
					// item wipes the m_tweens when the view is disposed
					if (null == m_tweens)
					{
						// Returning here also skips the m_now reset below.
						return;
					}
					
					// if not 0, remove item
					if (m_tweens.length > 0)
					{
						m_tweens.RemoveAt(i);
					}
					
					// we removed our current item,
					// decrease back to previous index so that we don't skip an index
					i--;
				}
			}
		}
		
		// Reset after the tweens so the next frame's elapsed value covers one frame only.
		m_now = Time.time;
	}
	
	public override void render()
	{
		if (null != m_children && m_children.length > 0)
		{
			// Children are drawn in list order, so addElementFront and flipChildren change the
			// drawing order.
			for (int i = 0; i < m_children.length; i++)
			{
				UIElement element = m_children[i] as UIElement;
				element.render();
			}
		}
	}
	
	/// <summary>
	/// Appends the child, makes this container its parent and passes down this container's
	/// effective alpha when the child's alpha differs. The child is read as a UIContainer for the
	/// alpha check.
	/// </summary>
	public virtual void addElement(UIElement p_element)
	{
		m_children.Push(p_element);
		p_element.parent = this;

		UIContainer self = (p_element) as UIContainer;
		if (self.alpha != m_alpha)
		{
			self.setChildAlpha(m_alpha);
		}
	}

	/// <summary>
	/// Inserts at index 0 and sets the parent; unlike addElement, it does not pass alpha down.
	/// </summary>
	public virtual void addElementFront(UIElement p_element)
	{
		m_children.Unshift(p_element);
		p_element.parent = this;
	}
	
	/// <summary>
	/// Removes the element from the child list only; m_subViews still holds any name entry made for
	/// it.
	/// </summary>
	public virtual void removeElement(UIElement p_element)
	{
		m_children.Remove(p_element);
	}

	public virtual void clearChildren()
	{
		m_children.Clear();
	}

	/// <summary>
	/// The first call for a path loads it as a TextAsset through Resources.Load and decodes it with
	/// MiniJSON. Later calls return the cached table, so any edits to that table are seen by every
	/// later load of the same path.
	/// </summary>
	public static Hashtable loadFile(string p_file)
	{
		Hashtable obj = null;

		if (null != s_parsedFiles[p_file])
		{
			// if we have already loaded and parsed this file, we'll need to initialize the UI with new data, so simply return the loaded file.
			obj = (Hashtable)s_parsedFiles[p_file];
		}
		else
		{
			TextAsset asset = Resources.Load(p_file) as TextAsset;
			string jsonString = asset.text;
			obj = MiniJSON.MiniJSON.jsonDecode(jsonString) as Hashtable;
			s_parsedFiles[p_file] = obj;
		}

		return obj;
	}
	
	/// <summary>
	/// Builds this container as a top level (p_isChild false), so the subview index, bounds, dock
	/// and positions are all set up.
	/// </summary>
	public virtual void parseFile(string p_file)
	{
		// if we have not initialized our parsed files, initialize it.
		if (null == s_parsedFiles)
		{
			s_parsedFiles = new Hashtable();
		}
		
		Hashtable obj = null;
		
		obj = loadFile(p_file);
		
		fromJSON(obj, false);
	}
	
	/// <summary>
	/// Reads the element's settings from p_obj and builds its children. p_isChild tells whether the
	/// top-level pass of subview index, bounds, dock and position refresh runs.
	/// </summary>
	public virtual void fromJSON(Hashtable p_obj, bool p_isChild)
	{
		// grab global properties
		string name = (string)p_obj["name"];
		float x = RuntimeServices.UnboxSingle(p_obj["x"]);
		float y = RuntimeServices.UnboxSingle(p_obj["y"]);
		float width = RuntimeServices.UnboxSingle(p_obj["width"]);
		float height = RuntimeServices.UnboxSingle(p_obj["height"]);
		if (null != p_obj["preservePos"])
		{
			m_preservePosition = bool.Parse(p_obj["preservePos"].ToString());
		}
		if (null != p_obj["preserveSelf"])
		{
            m_preserveSelfPos = bool.Parse(p_obj["preserveSelf"].ToString());

        }
        // When already attached, the parent's preservePos replaces any value read from the JSON,
        // so children follow their parent.
        if (null != parent)
		{
			m_preservePosition = ((UIElement)parent).preservePos;
		}

		if (null != p_obj["stretch"])
		{
			m_stretch = bool.Parse(p_obj["stretch"].ToString());
		}
		if (null != p_obj["stretchX"])
		{
			m_stretchX = bool.Parse(p_obj["stretchX"].ToString());
		}

		// stretchXPos is a property that defines that the element if its parent is stretching in the x-axis, as well
		// as the element itself, the element's x, i.e. position; will be adjusted and placed back immediately 
		// to compensate for stretching.
		if (null != p_obj["stretchXPos"])
		{
			m_stretchXPos = bool.Parse(p_obj["stretchXPos"].ToString());
		}

		// stretchXPosCenter is a property that defines that the element will be placed in the center of its parent
		// if parent is stretching, in the x axis. 
		if (null != p_obj["stretchXPosCenter"])
		{
			m_stretchXPosCenter = bool.Parse(p_obj["stretchXPosCenter"].ToString());
		}

		// Size is assigned before position. The x and y setters call refreshPosition at once.
		this.width = width;
		this.height = height;
		this.x = x;
		this.y = y;
		
		this.name = name;
		
		// The starting size is recorded, and the scale setters later size the element as
		// m_baseSize times the scale.
		m_baseSize.x = this.width;
		m_baseSize.y = this.height;
		
		if (null != p_obj["dock"])
		{
			m_dock = p_obj["dock"].ToString();
		}
		
		if (null != p_obj["children"])
		{
			UnityScript.Lang.Array children = (UnityScript.Lang.Array)(ArrayList)p_obj["children"];
			for (int i = 0; i < children.length; ++i)
			{
				Hashtable child = (Hashtable)children[i];
				// Children inherit this container's preserve setting. resetStretch and resetDock
				// run after addElement, so the child's parent is set and it docks inside this
				// container rather than on the screen.
				UIContainer item = UIContainer.createUI(child, true, m_preservePosition);
				addElement(item as UIElement);
				item.resetStretch();
				item.resetDock();
			}
		}
		
		if (!p_isChild)
		{
			// The top-level pass reads the dock code stored from the JSON and applies it through
			// the dock setter. It then recomputes absolute rects down the whole tree.
			collectSubViews(null, null);
			Rect parentRect = new Rect(this.x, this.y, 0.0f, 0.0f);
			Vector2 block = new Vector2(this.x, this.y);
			calculateBounds(this, parentRect, block, true);
			dock = m_dock;
			refreshPosition();
		}
		
		// Read last, after the children exist, so toggleImplicitVisibility reaches all of them.
		if (null != p_obj["visible"])
		{
			visible = bool.Parse(p_obj["visible"].ToString());
		}
	}
	
	/// <summary>
	/// Computes the element's extent as its position plus size plus the accumulated offset p_pos. A
	/// top-level call with x=10, width=100 and p_pos.x=10 gives a width of 120. The offset passed
	/// to children adds this element's position, and only the top-level call stores the result in
	/// m_rect.
	/// </summary>
	virtual protected void calculateBounds(UIElement p_element, Rect p_rect, Vector2 p_pos, bool p_isTop)
	{
		if (null == p_rect || null == p_pos)
		{
			p_rect = new Rect(p_element.x, p_element.y, 0.0f, 0.0f);
			p_pos = new Vector2(p_element.x, p_element.y);
		}
		
		// next, see if we should adjust the width to account for children outside the bounds of p_element
		float newWidth = (p_element.x) + p_element.width + (p_pos.x);
		float newHeight = (p_element.y) + p_element.height + (p_pos.y);

		if (newWidth > p_rect.width)
		{
			p_rect.width = newWidth;
		}

		if (newHeight > p_rect.height)
		{
			p_rect.height = newHeight;
		}

		// now add the x/y position of the current element so that it's passed to my children
		// and makes the handling of repositioning and such take place correctly.
		p_pos = new Vector2(p_element.x + p_pos.x, p_element.y + p_pos.y);
		
		// recursively call calculateBounds on children
		int numChildren = (p_element as UIContainer).numChildren;
		
		for (int i = 0; i < numChildren; i++)
		{
			UIElement item = (p_element as UIContainer).getChildAt(0);
			calculateBounds(item, p_rect, p_pos, false);
		}

		if (p_isTop)
		{
			m_rect = p_rect;
		}
	}
	
	/// <summary>
	/// Called with nulls, it resets m_subViews and starts from this container. It walks depth first
	/// and stores every descendant whose name is neither null nor the text "null". A parent is
	/// stored before its own descendants, so a same-named deeper element, or a later one,
	/// overwrites the earlier entry.
	/// </summary>
	virtual protected void collectSubViews(Hashtable p_dictionary, UIContainer p_container)
	{
		int i = 0;
		UIContainer child = null;
		
		if (null == p_dictionary || null == p_container)
		{
			m_subViews = new Hashtable();
			p_dictionary = m_subViews;
			p_container = this;
		}
		
		for (i = 0; i < p_container.numChildren; ++i)
		{
			child = p_container.getChildAt(i) as UIContainer;
			if (child.name != "null" && child.name != null)
			{
				p_dictionary[child.name] = child;
			}
			collectSubViews(p_dictionary, child);
		}
	}
	
	/// <summary>
	/// The type is lowercased, so "Label" and "LABEL" both match. A missing, empty or unknown type
	/// gives a plain UIContainer. preservePos is set before fromJSON so it is in place while the
	/// element and its children are built, though a "preservePos" key may still replace it.
	/// </summary>
	public static UIContainer createUI(Hashtable p_obj, bool p_isChild, bool p_preserve)
	{
		UIContainer view = null;
		string type = (string)p_obj["type"];
		
		if (false == string.IsNullOrEmpty(type))
		{
			type = type.ToLower();
		}
		
		switch (type)
		{
		case "label":
			view = new UILabel(true);
			break;
		case "labelbmf":
			view = new UILabelBMF();
			break;
		case "image":
			view = new UIImage();
			break;
		case "shaderimage":
			view = new UIShaderImage();
			break;
		case "button":
			view = new UIButton();
			break;
		case "textbutton":
			view = new UITextButton();
			break;
		case "colorimage":
			view = new UIColorImage();
			break;
		case "radiobuttonlist":
			view = new UIRadioButtonList();
			break;
		case "radiobutton":
			view = new UIRadioButton();
			break;
		case "meterfill":
			view = new UIMeterFill();
			break;
		case "scrollview":
			view = new UIScrollView();
			break;
		case "pagetable":
			view = new UIPageTable();
			break;
		case "listview":
			view = new UIListView();
			break;
		case "dropgroup":
			view = new UIDropGroup();
			break;
		case "swipelist":
			view = new UISwipeList();
			break;
		case "swipelistvertical":
		case "verticalswipelist":
			view = new UISwipeListVertical();
			break;
		case "textinput":
			view = new UITextInput();
			break;
		case "swipearea":
			view = new UISwipeArea();
			break;
		case "slider":
			view = new UISliderBar();
			break;
		case "viewarea":
			view = new UIViewArea();
			break;
		case "usercardanimation":
			view = new UserCardAnimation();
			break;
		case "sprite":
			view = new UISprite();
			break;
		case "cardflip":
			view = new CardFlip();
			break;
		case "flash":
			view = new CardFlash();
			break;
		case "swipepane":
			view = new UISwipePane();
			break;
		case "rotator":
			view = new UIRotateContainer();
			break;
		case "cardv2":
			view = new UICardV2();
			break;
		case "gameactivityrotator":
			view = new GameActivityRotatorTile();
			break;
		case "visualbutton":
			view = new VisualButton(true);
			break;
		case "shinerect":
			view = new UIShineRect();
			break;
		case "promorotator":
			view = new PromoRotatorTile();
			break;
		case "spinner":
			view = new UISpinner();
			break;
		case "resizelabel":
			view = new UIResizeLabel();
			break;
		case "scrollbarvertical":
			view = new UIScrollBarVertical();
			break;
		case "rewardcard":
			view = new UIRewardCard();
			break;
		case "tileimage":
			view = new UIImageWithTile();
			break;
		case "gridimage":
			view = new UIImageWithGrid();
			break;
		case "rotator2":
			view = new UIRotateContainerV2();
			break;
		case "imagelabel":
			view = new UIImageLabel(true);
			break;
		case "textinput2":
			view = new UITextInputV2();
			break;
		case "loopswipelist":
			view = new UILoopSwipeList();
			break;
		default:
			view = new UIContainer(true);
			break;
		}
		
		view.preservePos = p_preserve;
		view.fromJSON(p_obj, p_isChild);
		
		return view;
	}
	
	/// <summary>
	/// Builds with preserve set to false.
	/// </summary>
	public static UIContainer createUI(Hashtable p_obj, bool p_isChild)
	{
		return createUI(p_obj, p_isChild, false);
	}
	
	/// <summary>
	/// Returns null before a top-level build, after dispose, or when the name is absent or maps to
	/// a non-container.
	/// </summary>
	public virtual UIContainer getView(string p_name)
	{
		return (m_subViews != null) ? m_subViews[p_name] as UIContainer : null;
	}
	
	public virtual int numChildren
	{
		get
		{
			return m_children.length;
		}
	}
	
	public virtual UnityScript.Lang.Array children
	{
		get
		{
			return m_children;
		}
	}
	
	/// <summary>
	/// Returns null when the child at that index is not a UIContainer.
	/// </summary>
	public virtual UIContainer getChildAt(int p_index)
	{
		return m_children[p_index] as UIContainer;
	}
	
	/// <summary>
	/// Searches only direct children and returns the first one in list order with that name.
	/// </summary>
	public virtual UIContainer getChildBy(string p_name)
	{
		foreach (UIContainer container in m_children)
		{
			if (container.name == p_name)
			{
				return container;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Breadth-first search. All direct children are checked before any grandchild, so the
	/// shallowest match wins, and among equals the earliest in list order. Concat builds a new
	/// queue array each time children are added.
	/// </summary>
	public virtual UIContainer findChildBy(string p_name)
	{
		UIContainer container = null;
		UnityScript.Lang.Array queue = new UnityScript.Lang.Array();
		
		foreach (UIContainer item in m_children)
		{
			if (item.name == p_name)
			{
				container = item;
				return container;
			}
			else if (null != item.children && item.children.length > 0)
			{
				queue = queue.Concat(item.children);
			}
		}
		
		while (queue.length > 0)
		{
			UIContainer item = (UIContainer)queue.Shift();
			if (null != item && item.name == p_name)
			{
				container = item;
				return container;
			}
			else if (null != item.children && item.children.length > 0)
			{
				queue = queue.Concat(item.children);
			}
		}
		
		return container;
	}
	
	/// <summary>
	/// A shallow, non-top-level dispose, which leaves the shared static resources alone.
	/// </summary>
	override public void dispose()
	{
		dispose(false);
	}
	
	/// <summary>
	/// Clears the subview index, disposes children and drops the tweens. Children are disposed with
	/// p_isTop false, so the shared texture cleanup runs only once, for the caller that passes
	/// true.
	/// </summary>
	virtual public void dispose(bool p_deep, bool p_isTop)
	{
		base.dispose();
		
		if (null != m_subViews)
		{
			m_subViews.Clear();
			m_subViews = null;
		}
		
		// The loop always takes index 0, so it ends only once each disposed child has left
		// m_children.
		while (numChildren > 0)
		{
			UIContainer item = getChildAt(0);
			item.dispose(p_deep);
		}
		
		if (null != m_tweens)
		{
			m_tweens.Clear();
			m_tweens = null;
		}
		
		// if we are top level dispose
		if (p_isTop)
		{
			// cleanup resources that need to be removed on dispose
			foreach(Texture2D asset in s_unloadResources.Keys)
			{
				Resources.UnloadAsset(asset);
			}
			
			s_unloadResources.Clear();
			
			foreach(string url in s_loadedURLImage.Keys)
			{
				Texture2D asset = s_loadedURLImage[url] as Texture2D;
				UnityEngine.Object.Destroy(asset);
			}
		}
	}
	
	virtual public void dispose(bool p_deep)
	{
		dispose(p_deep, false);
	}
	
	/// <summary>
	/// The getter is true only when both flags are set. The setter also pushes the value down as
	/// the implicit flag of every descendant. A child set to false stays hidden after its parent is
	/// hidden and shown again, because its explicit flag is still false.
	/// </summary>
	public virtual bool visible
	{
		get
		{
			return (m_explicitVisible && m_implicitVisible) ? true : false;
		}
		set
		{
			m_explicitVisible = value;
			toggleImplicitVisibility(value);
		}
	}
	
	public virtual float alpha
	{
		get
		{
			return m_alpha;
		}
		// Sets this element's own alpha as its base and effective value, then recomputes each
		// child's effective alpha from it.
		set
		{
			m_baseAlpha = value;
			m_alpha = value;
			
			for (int i = 0; i < m_children.length; ++i)
			{
				UIContainer child = m_children[i] as UIContainer;
				child.setChildAlpha(value);
			}
		}
	}
	
	/// <summary>
	/// Multiplies the base by the parent's effective alpha and passes the result down. A
	/// grandparent at 0.8 and a parent base of 0.5 give the parent 0.4, and a child base of 0.5
	/// then gives the child 0.2.
	/// </summary>
	public virtual void setChildAlpha(float value)
	{
		m_alpha = m_baseAlpha * value;
		
		for (int i = 0; i < m_children.length; ++i)
		{
			UIContainer child = m_children[i] as UIContainer;
			child.setChildAlpha(m_alpha);
		}
	}
	
	public virtual float scale
	{
		get
		{
			return m_scale;
		}
		// mod is the ratio of the new scale to the old one: going from 1 to 2 gives 2. This
		// element's size comes from m_baseSize, its own x and y stay put, and descendants'
		// positions are multiplied by mod.
		set
		{
			float mod = value / m_scale;
			m_scale = value;
			fontScale = value;
			setScaledWidth(m_baseSize.x * m_scale);
			setScaledHeight(m_baseSize.y * m_scale);
			
			for (int i = 0; i < m_children.length; ++i)
			{
				UIContainer child = m_children[i] as UIContainer;
				child.setChildrenScale(value, mod);
			}
		}
	}
	
	public virtual Vector2 baseSize
	{
		get
		{
			return m_baseSize;
		}
	}
	
	/// <summary>
	/// Size uses the absolute scale, while position uses the relative factor. A child at x=30
	/// scaled from 1 to 2 moves to 60 and keeps the ratio of positions.
	/// </summary>
	public virtual void setChildrenScale( float value, float p_mod )
	{
		m_scale = value;
		fontScale = value;
		setScaledWidth(m_baseSize.x * m_scale);
		setScaledHeight(m_baseSize.y * m_scale);
		x = x * p_mod;
		y = y * p_mod;
		
		for (int i = 0; i < m_children.length; ++i)
		{
			UIContainer child = m_children[i] as UIContainer;
			child.setChildrenScale(value, p_mod);
		}
	}
	
	/// <summary>
	/// Only forwards the value to each child; there is no getter.
	/// </summary>
	virtual public object fontScale
	{
		set
		{
			for (int i = 0; i < m_children.length; ++i)
			{
				UIContainer child = m_children[i] as UIContainer;
				child.fontScale = value;
			}
		}
	}
	
	/// <summary>
	/// Changing x or y recomputes this element's absolute rect and those of all its descendants.
	/// </summary>
	override public float x
    {
        set
        {
			base.x = value;
			refreshPosition();
		}
    }
    
    override public float y
    {
        set
        {
			base.y = value;
			refreshPosition();
		}
    }
    
    /// <summary>
    /// The absolute rect origin is the parent's rect origin plus this element's realX and realY.
    /// Without a parent, realX and realY are used as they are, and the recursion keeps children
    /// placed relative to the new origin.
    /// </summary>
    public virtual void refreshPosition()
    {
		if (null != parent)
		{
			m_rect.x = parent.rect.x + this.realX;
			m_rect.y = parent.rect.y + this.realY;
		}
		else
		{

			if (m_stretchX)
			{
				m_rect.x = this.realX;
			}
			else
			{
				m_rect.x = this.realX;
			}
			m_rect.y = this.realY;
		}
		
		for (int i = 0; i < m_children.length; ++i)
		{
			UIContainer child = m_children[i] as UIContainer;
			child.refreshPosition();
		}
	}
	
	/// <summary>
	/// Without a parent, positions are worked out against the simulated screen size; with one,
	/// against the parent's and this element's simulated sizes. With a parent 300 wide and this
	/// element 100 wide, "CX" gives x=(300-100)*0.5=100. Unknown or null codes change nothing.
	/// </summary>
	private void setDock(string value)
	{
		if (null == m_parent)
		{
			switch (value)
			{
			case TOP_LEFT:
                m_stretchXPosCenter = false;
				x = 0;
				y = 0;
				break;
			case TOP_RIGHT:
                m_stretchXPosCenter = false;

				x = simulatedScreenWidth - (this.width);
				y = 0;
				break;
			case TOP_CENTER:
				x = (simulatedScreenWidth - (this.width)) * 0.5f;
				y = 0;
				break;
			case BOTTOM_LEFT:
                m_stretchXPosCenter = false;

				x = 0;
				y = simulatedScreenHeight - (this.height);
				break;
			case BOTTOM_CENTER:
				x = (simulatedScreenWidth - (this.width)) * 0.5f;
				y = simulatedScreenHeight - (this.height);
				break;
			case BOTTOM_RIGHT:
                m_stretchXPosCenter = false;

				x = (simulatedScreenWidth - (this.width));
				y = simulatedScreenHeight - (this.height);
				break;
			case CENTER_LEFT:
                m_stretchXPosCenter = false;

				x = 0;
				y = (simulatedScreenHeight - (this.height)) * 0.5f;
				break;
			case CENTER_RIGHT:
                m_stretchXPosCenter = false;

				x = (simulatedScreenWidth - (this.width));
				y = (simulatedScreenHeight - (this.height)) * 0.5f;
				break;
			case CENTER:
				x = (simulatedScreenWidth - (this.width)) * 0.5f;
				y = (simulatedScreenHeight - (this.height)) * 0.5f;
				break;
			case TOP:
				y = 0;
				break;
			case BOTTOM:
				y = simulatedScreenHeight - (this.height);
				break;
			case LEFT:
                m_stretchXPosCenter = false;

				x = 0;
				break;
			case RIGHT:
                m_stretchXPosCenter = false;

				x = simulatedScreenWidth - (this.width);
				break;
			case CENTER_X:
				x = (simulatedScreenWidth - (this.width)) * 0.5f;
				break;
			case CENTER_Y:
				y = (simulatedScreenHeight - (this.height)) * 0.5f;
				break;
			}
		}
		else
		{
			// used to adjust the position of this element within its parent (docking to a parent)
			switch (value)
			{
			case TOP_LEFT:
                // Horizontal codes clear the stretch-position flags, and bottom or vertically
                // centred codes set m_preserveSelfPos. The x setter then runs refreshPosition.
                m_stretchXPosCenter = false;
                m_stretchXPos = false;
				x = 0;
				y = 0;
				break;
			case TOP_RIGHT:
                m_stretchXPosCenter = false;
                m_stretchXPos = false;

				x = ((UIElement)m_parent).simulatedWidth - ((UIElement)this).simulatedWidth;
				y = 0;
				break;
			case TOP_CENTER:
                m_stretchXPosCenter = false;
                m_stretchXPos = false;

				x = (((UIElement)m_parent).simulatedWidth - ((UIElement)this).simulatedWidth) * 0.5f;
				y = 0;
				break;
			case BOTTOM_LEFT:
                m_stretchXPosCenter = false;
                m_stretchXPos = false;
                m_preserveSelfPos = true;

                x = 0;
				y = ((UIElement)m_parent).simulatedHeight - ((UIElement)this).simulatedHeight;
				break;
			case BOTTOM_CENTER:
                m_stretchXPosCenter = false;
                m_stretchXPos = false;
                m_preserveSelfPos = true;

                x = (((UIElement)m_parent).simulatedWidth - ((UIElement)this).simulatedWidth) * 0.5f;
				y = ((UIElement)m_parent).simulatedHeight - ((UIElement)this).simulatedHeight;
				break;
			case BOTTOM_RIGHT:
                m_stretchXPosCenter = false;
                m_stretchXPos = false;
                m_preserveSelfPos = true;

                x = (((UIElement)m_parent).simulatedWidth - ((UIElement)this).simulatedWidth);
				y = ((UIElement)m_parent).simulatedHeight - ((UIElement)this).simulatedHeight;
				break;
			case CENTER_LEFT:
                m_stretchXPosCenter = false;
                m_stretchXPos = false;
                m_preserveSelfPos = true;

                x = 0;
				y = (((UIElement)m_parent).simulatedHeight - ((UIElement)this).simulatedHeight) * 0.5f;
				break;
			case CENTER_RIGHT:
                m_stretchXPosCenter = false;
                m_stretchXPos = false;
                m_preserveSelfPos = true;

                x = (((UIElement)m_parent).simulatedWidth - ((UIElement)this).simulatedWidth);
				y = (((UIElement)m_parent).simulatedHeight - ((UIElement)this).simulatedHeight) * 0.5f;
				break;
			case CENTER:
                m_stretchXPosCenter = false;
                m_stretchXPos = false;
                m_preserveSelfPos = true;

                x = (((UIElement)m_parent).simulatedWidth - ((UIElement)this).simulatedWidth)  * 0.5f;
				y = (((UIElement)m_parent).simulatedHeight - ((UIElement)this).simulatedHeight) * 0.5f;
				break;
			case TOP:
				y = 0;
				break;
			case BOTTOM:
                m_preserveSelfPos = true;
                y = ((UIElement)m_parent).simulatedHeight - ((UIElement)this).simulatedHeight;
                break;
			case LEFT:
                m_stretchXPosCenter = false;
                m_stretchXPos = false;
                x = 0;
				break;
			case RIGHT:
                m_stretchXPosCenter = false;
                m_stretchXPos = false;
                x = ((UIElement)m_parent).simulatedWidth - ((UIElement)this).simulatedWidth;
				break;
			case CENTER_X:
                m_stretchXPosCenter = false;
                m_stretchXPos = false;

                x = (((UIElement)m_parent).simulatedWidth - ((UIElement)this).simulatedWidth)  * 0.5f;
				break;
			case CENTER_Y:
                m_preserveSelfPos = true;
                y = (((UIElement)m_parent).simulatedHeight - ((UIElement)this).simulatedHeight) * 0.5f;
				break;
			case CENTER_STRETCHY:
                // Converts the parent's height with s_realScreenYFactor and s_screenYFactor, then
                // centres this element's simulated height inside that value.
                float parentHeight = (((UIElement)m_parent).height * s_realScreenYFactor) / s_screenYFactor;
                float thisHeight = ((UIElement)this).simulatedHeight;
			
                float offset = parentHeight - thisHeight;
			
                y = offset * 0.5f;
                break;
			}
		}
		
	}

	/// <summary>
	/// If the parent stretches in x, or this element already has stretchXPos, it sets the flag. It
	/// then writes x back to its own value so the x setter runs again with the flag set.
	/// </summary>
	public virtual void resetStretch()
    {
        if ((null != ((UIElement)this).parent && ((UIElement)this).parent.m_stretchX) || m_stretchXPos)
        {
            double x = ((UIElement)this).x;
            m_stretchXPos = true;
            this.x = (float)x;
        }
    }

    /// <summary>
    /// Applies the dock code again, using the parent that is now attached.
    /// </summary>
    public virtual void resetDock()
	{
        UIContainer self = this;
        self.setDock(this.dock);
	}
	
	public virtual string dock
	{
		get
		{
			return m_dock;
		}
		// Repositions the element without storing the value. The getter keeps returning m_dock,
		// which only fromJSON writes.
		set
		{
			UIContainer self = this;
			self.setDock(value);
		}
	}
	
	virtual protected void toggleImplicitVisibility(bool p_value)
	{
		m_implicitVisible = p_value;
		
		for (int i = 0; i < m_children.length; ++i)
		{
			UIContainer child = m_children[i] as UIContainer;
			child.toggleImplicitVisibility(p_value);
		}		
	}
	
	/// <summary>
	/// Queues a tween that update advances each frame. The overloads differ only by the style and
	/// callback passed to UITween. After dispose the call is ignored.
	/// </summary>
	public virtual void tweenTo(float p_duration, float p_delay, UnityScript.Lang.Array p_params)
	{
		if (null != m_tweens)
		{
			m_tweens.push(new UITween(this, p_duration, p_delay, p_params));
		}
	}
	
	public virtual void tweenTo(float p_duration, float p_delay, UnityScript.Lang.Array p_params, int p_style)
	{
		if (null != m_tweens)
		{
			m_tweens.push(new UITween(this, p_duration, p_delay, p_params, p_style));
		}
	}
	
	public virtual void tweenTo(float p_duration, float p_delay, UnityScript.Lang.Array p_params, ICallable p_function)
	{
		if (null != m_tweens)
		{
			m_tweens.push(new UITween(this, p_duration, p_delay, p_params, p_function));
		}
	}
	
	public virtual void tweenTo(float p_duration, float p_delay, UnityScript.Lang.Array p_params, ICallable p_function, int p_style)
	{
		if (null != m_tweens)
		{
			m_tweens.push(new UITween(this, p_duration, p_delay, p_params, p_function, p_style));
		}
	}
	
	/// <summary>
	/// Pops every queued tween, so none of them finish.
	/// </summary>
	public virtual void wipeTweens()
	{
		while (m_tweens.length > 0)
		{
			m_tweens.pop();
		}
	}
	
	/// <summary>
	/// Reverses the child order, which affects both update order and drawing order.
	/// </summary>
	public virtual void flipChildren()
	{
		m_children.Reverse();
	}
	
	override public object enabled
	{
		// Stores the unboxed flag and forwards the original boxed value to each child.
		set
		{
			m_enabled = RuntimeServices.UnboxBoolean(value);
			
			for (int i = 0; i < m_children.length; ++i)
			{
				UIElement child = m_children[i] as UIElement;
				child.enabled = value;
			}
		}
	}
	
	public virtual float realWidth
	{
		// method is for resizing an existing container. if you create a new UI, use scale to set the width.
		get
		{
			return m_size.x;
		}
		// Writes the size and rect width directly. The scale setters work from m_baseSize, so a
		// later scale change replaces this width.
		set
		{
			m_size.x = value;
			m_rect.width = value;
		}
	}
	
	public virtual float realHeight
	{
		get
		{
			return m_size.y;
		}
		set
		{
			// method is for resizing an existing container. if you create a new UI, use scale to set the height.
			m_size.y = value;

			m_rect.height = value;
		}
	}
	
	public virtual float rotation
	{
		get
		{
			return m_rotation;
		}
		// Only the stored value changes; nothing in this class applies it.
		set
		{
			m_rotation = value;
		}
	}
}
