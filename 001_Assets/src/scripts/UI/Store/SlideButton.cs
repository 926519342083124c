/*
 * Wraps a two-position slider as an on/off switch: a snap to index 0 or 1 runs the matching
 * callback, snaps the slider there and swaps its image. update keeps the separately parsed
 * aggressionSlider button between x 0 and 49.
 */
using System;
using Boo.Lang;
using UnityEngine;

/// <summary>
/// simple on/off slider switch
/// </summary>
[Serializable()]
public class SlideButton : UIWindow
{
    
    [NonSerialized()]
    public static int OFF_INDEX = 0;
    
    [NonSerialized()]
    public static int ON_INDEX = 1;

    private Game m_game;
    private UISliderBar m_slider;

    private ICallable m_onCallback;
    private ICallable m_offCallback;
    
    private UIButton m_aggressionSlider;

    public SlideButton(Game p_game, bool p_isOff, string p_name, ICallable p_onCallback, ICallable p_offCallback)
    {
    
        parseFile("UIData/SlideButton");
		name = p_name;

        m_game = p_game;

        m_onCallback = p_onCallback;
        m_offCallback = p_offCallback;

        _setup(p_isOff);
    }

    private void _setup(bool p_isOff)
    {
        m_slider = getView("switchSlider") as UISliderBar;
        m_slider.addSnapCallback(new ActionCallable<UISliderBar>(changeAggression));
        // Starting position and image follow p_isOff, so a switch built as off starts at index 0
        // with the off image.
        m_slider.snapToDrawPoint(!p_isOff ? SlideButton.ON_INDEX : SlideButton.OFF_INDEX);
        m_slider.image = (!p_isOff ? "HUD/V2/Switch_On" : "HUD/V2/Switch_Off");
        refreshPosition();
        
        m_aggressionSlider = getView("aggressionSlider") as UIButton;
    }

    private void turnOn()
    {
        // The caller's callback runs before the slider snaps and its image changes.
        m_onCallback.Call(new object[0]);
        m_slider.snapToDrawPoint(SlideButton.ON_INDEX);
        m_slider.image = "HUD/V2/Switch_On";
    }

    private void turnOff()
    {

        m_offCallback.Call(new object[0]);
        m_slider.snapToDrawPoint(SlideButton.OFF_INDEX);
        m_slider.image = "HUD/V2/Switch_Off";
    }

    private void changeAggression(UISliderBar p_slider)
    {
        int index = p_slider.currIndex;

        // Snap indexes other than 0 and 1 are ignored.
        if (index == SlideButton.OFF_INDEX) turnOff(); else
        if (index == SlideButton.ON_INDEX)
            turnOn();
    }

    public override void update()
    {
        base.update();
        
        // Clamps the knob each frame, e.g. x 60 becomes 49 and x -5 becomes 0.
        float newX = m_aggressionSlider.x;

        newX = newX >= 0 ? newX : 0;
        newX = newX <= 49 ? newX : 49;
        
        m_aggressionSlider.x = newX;
    }

    public override void dispose()
    {
        base.dispose();

        m_game = null;
    }
}
