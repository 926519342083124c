/// <summary>
/// Lets the player pick a team logo from a swipe list of twelve logo ids, remembers the choice and
/// reports it to a caller. The constructor builds id/position tables and fills and draws the list.
/// The list's drawTeamLogo callback sets each cell's image and marks the cell whose id equals the
/// static m_selectedLogo. The constructor then attaches selectTeamLogo to every cell button.
/// Selecting a cell stores the id in m_selectedLogo and EditUser, passes it to the callback given
/// to addCloseCallback, and disposes the window.
/// </summary>
[System.Serializable]
public class ChooseTeamLogoPopup : UIWindow
{
    private GameMain m_game;
    private UISwipeList m_pageTable;
    private UIButton m_screenBG;
    private Boo.Lang.ICallable m_closeCallback;
    private System.Collections.Generic.List<int> m_indexToLogo;
    private System.Collections.Hashtable m_logoToIndex;
    [System.NonSerialized]
    public static int m_selectedLogo;
    /// <summary>
    /// The one button currently shown as selected; swapping it keeps at most one radio button on.
    /// </summary>
    private UIRadioButton m_preLogoBtn;

    public ChooseTeamLogoPopup(GameMain p_game)
    {
        m_game = p_game;
        this.parseFile("UIData/ChooseTeamLogoPopup");
        this.name = "chooseTeamLogoPopup";
        this._initLogoTranslation();
        this._setupLocal();
        _addListener();
    }

    private void _setupLocal()
    {
        m_pageTable = this.getView("teamLogoList") as UISwipeList;
        m_screenBG = this.getView("screenBG") as UIButton;
        m_pageTable.callback = new CallbackAdapter(drawTeamLogo);
        // Setting data and then calling draw makes the list run drawTeamLogo for its cells with
        // these ids as the data.
        m_pageTable.data = new int[] {36, 4, 23, 28, 24, 31, 1, 2, 3, 41, 5, 6};
        m_pageTable.draw();
    }

    private void _initLogoTranslation()
    {
        m_indexToLogo = new System.Collections.Generic.List<int>();
        // Position 0 holds a filler value, so the twelve ids sit at positions 1 to 12 and match
        // the values in m_logoToIndex. For example, id 36 is at position 1 and m_logoToIndex[36] =
        // 1.
        m_indexToLogo.Add(9999999);
        m_indexToLogo.Add(36);
        m_indexToLogo.Add(4);
        m_indexToLogo.Add(23);
        m_indexToLogo.Add(28);
        m_indexToLogo.Add(24);
        m_indexToLogo.Add(31);
        m_indexToLogo.Add(1);
        m_indexToLogo.Add(2);
        m_indexToLogo.Add(3);
        m_indexToLogo.Add(41);
        m_indexToLogo.Add(5);
        m_indexToLogo.Add(6);
        m_logoToIndex = new System.Collections.Hashtable();
        m_logoToIndex[36] = 1;
        m_logoToIndex[4] = 2;
        m_logoToIndex[23] = 3;
        m_logoToIndex[28] = 4;
        m_logoToIndex[24] = 5;
        m_logoToIndex[31] = 6;
        m_logoToIndex[1] = 7;
        m_logoToIndex[2] = 8;
        m_logoToIndex[3] = 9;
        m_logoToIndex[41] = 10;
        m_logoToIndex[5] = 11;
        m_logoToIndex[6] = 12;
    }

    protected virtual void _addListener()
    {
        var i = 0;
        // Cell buttons are named "logoBtnBackground.i,j" for hit target i and item j, and every
        // pair gets the selection handler.
        while (i < m_pageTable.numHitTargets)
        {
            var j = 0;
            while (j < m_pageTable.numItems)
            {
                var _temp_logoBtn = m_pageTable.getView("logoBtnBackground." + i + "," + j) as UIRadioButton;
                _temp_logoBtn.addClickCallback(new ActionCallable<UIRadioButton>(selectTeamLogo));
                {
                    ++j;
                }
            }
            {
                ++i;
            }
        }
    }

    private void drawTeamLogo(object p_data, int p_set, int p_point)
    {
        var _temp_originLogoId = int.Parse(p_data.ToString());
        var _temp_teamLogoImg = m_pageTable.getView("teamIcon." + p_set + "," + p_point) as UIImage;
        var _temp_teamLogoSelImg = m_pageTable.getView("select." + p_set + "," + p_point) as UIImage;
        var _temp_teamBtnBG = m_pageTable.getView("logoBtnBackground." + p_set + "," + p_point) as UIRadioButton;
        // The image path is the id appended to "Logo/a", so id 36 loads "Logo/a36".
        var _temp_logoImage = (("Logo/a") + _temp_originLogoId);
        _temp_teamLogoImg.image = _temp_logoImage;
        var _temp_isSel = _temp_originLogoId == m_selectedLogo;
        _temp_teamBtnBG.selected = _temp_isSel;
        if (_temp_isSel)
        {
            if (null != m_preLogoBtn && m_preLogoBtn != _temp_teamBtnBG)
            {
                m_preLogoBtn.selected = false;
                _temp_teamLogoSelImg.visible = true;
            }
            _temp_teamBtnBG.selected = true;
            m_preLogoBtn = _temp_teamBtnBG;
        }
        else
        {
            _temp_teamLogoSelImg.visible = false;
        }
    }

    private void selectTeamLogo(UIRadioButton p_button)
    {
        if (null != m_preLogoBtn)
        {
            m_preLogoBtn.selected = false;
        }
        p_button.selected = true;
        m_preLogoBtn = p_button;
        // The id comes from the list's data at the button's index, not from the tables built in
        // _initLogoTranslation.
        var _temp_i = m_pageTable.getIndex(p_button);
        var _temp_logoId = int.Parse(m_pageTable.getDataByIndex(_temp_i).ToString());
        m_selectedLogo = _temp_logoId;
        EditUser.getInstance().logoId = _temp_logoId;
        if (null != m_closeCallback)
        {
            // The callback receives the chosen id as its only argument, and the window is disposed
            // after it returns.
            m_closeCallback.Call(new object[] { m_selectedLogo });
        }
        this.dispose();
    }

    public virtual void addCloseCallback(Boo.Lang.ICallable p_function)
    {
        m_closeCallback = p_function;
    }

    public override void dispose()
    {
        // References are nulled after the base dispose so this object no longer holds the released
        // list, background button or callback.
        base.dispose(true, true);
        m_closeCallback = null;
        m_pageTable = null;
        m_screenBG = null;
    }
}
