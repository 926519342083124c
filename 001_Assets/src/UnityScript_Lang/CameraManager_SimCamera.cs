/*
 * Base type for match cameras with empty hooks for activate, deactivate, reset and update. init
 * stores the game and match and finds the main camera by tag, so every subclass instance controls
 * the same GameObject. Subclasses override only the hooks they need; the rest do nothing.
 */
using System;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;
[System.Serializable()]
public class SimCamera
{
    public SimCamera(): base()
    {
        // enumerative starts true on every camera; nothing here reads it.
        m_enumerative = true;
    }

    public virtual  Match match
    {
        get { return m_match; }
        set { this.m_match = value as Match; }
    }

    public virtual  void activate()
    {
    }

    public virtual  void deactivate()
    {
    }

    public virtual  void reset()
    {
    }

    /// <summary>
    /// There are two update overloads; a float argument binds to update(float), while a double
    /// binds to this one.
    /// </summary>
    public virtual  void update(double p_alpha)
    {
    }

    public virtual  bool enumerative
    {
        get { return m_enumerative; }
        set { this.m_enumerative = value; }
    }

    public virtual  void init(GameMain p_game)
    {
        this.m_game = p_game;
        this.m_match = p_game.getMatch();
        // Each camera finds the main camera by tag in its own init, so the tag must exist before
        // CameraManager.init runs.
        this.m_camera = GameObject.FindGameObjectWithTag("MainCamera");
    }

    public virtual  int lookingAt()
    {
        // The base returns 0.
        return 0;
    }

    public virtual  void update(float p_alpha)
    {
    }

    public GameObject m_camera;
    public GameMain m_game;
    protected Match m_match;
    protected bool m_enumerative;
}
