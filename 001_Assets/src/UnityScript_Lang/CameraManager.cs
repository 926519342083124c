/*
 * Builds the fixed set of match cameras and switches between them, keeping exactly one active.
 * init creates six cameras, initialises each with the game, and activates index 0. update forwards
 * the frame to the active camera, and selectCamera deactivates the old one before activating the
 * new one. Since every camera drives the same tagged main camera, only the active one's settings
 * last.
 */
using System;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;
[System.Serializable()]
public class CameraManager
{
    public virtual  void init(GameMain p_game)
    {
        this.m_game = p_game;
        this.m_cameras = new UnityScript.Lang.Array();
        SimCamera camera = null;
        // Index 0: explicit-mode static camera at (274, 501, 0) rotated (37, 270, 0), field of
        // view 34, clip planes 500 to 2000.
        camera = (SimCamera)(new StaticCamera(new Vector3(274f, 501f, (float)(((int)0))), new Vector3(37f, 270f, (float)(((int)0))), 34, 500, 2000));
        ((SimCamera)camera).init(this.m_game);
        this.m_cameras.Push(camera);
        // Index 1: TelevisionCamera's init calls its own activate, so it moves the main camera
        // during init, before selectCamera(0) overrides it.
        camera = (SimCamera)(new TelevisionCamera());
        ((SimCamera)camera).init(this.m_game);
        this.m_cameras.Push(camera);
        // Index 2: look-at static camera at (0, 350, -400) aimed at (-400, 0, -35).
        camera = (SimCamera)(new StaticCamera(new Vector3((float)(((int)0)), 350f, (float)(((int)(-400)))), new Vector3((float)(((int)(-400))), (float)(((int)0)), (float)(((int)(-35))))));
        ((SimCamera)camera).init(this.m_game);
        this.m_cameras.Push(camera);
        // Index 3 repeats index 0's settings; index 4 sits slightly lower and tilts further, and
        // index 5 is a distant narrow view with field of view 17.
        camera = (SimCamera)(new StaticCamera(new Vector3(274f, 501f, (float)(((int)0))), new Vector3(37f, 270f, (float)(((int)0))), 34, 500, 2000));
        ((SimCamera)camera).init(this.m_game);
        this.m_cameras.Push(camera);
        camera = (SimCamera)(new StaticCamera(new Vector3(240f, 510f, (float)(((int)0))), new Vector3(40.2f, 270f, (float)(((int)0))), 34, 500, 2000));
        ((SimCamera)camera).init(this.m_game);
        this.m_cameras.Push(camera);
        camera = (SimCamera)(new StaticCamera(new Vector3(448f, 997f, (float)(((int)(-900)))), new Vector3(39f, 317f, 354f), 17, 500, 2000));
        ((SimCamera)camera).init(this.m_game);
        this.m_cameras.Push(camera);
        // Selecting index 0 last sets m_currentCamera, which update needs.
        selectCamera(0);
    }

    public virtual  void update(float p_alpha)
    {
        // The float argument picks SimCamera's update(float) overload, the one TelevisionCamera
        // overrides; calling before init leaves m_currentCamera null.
        this.m_currentCamera.update(p_alpha);
    }

    public virtual  void selectCamera(int p_index)
    {
        // Out-of-range indices are ignored, so the current camera stays active.
        if ((p_index >= 0) && (p_index < this.m_cameras.length))
        {
            if (null != this.m_currentCamera)
                ((SimCamera)this.m_currentCamera).deactivate();
            this.m_currentCamera = this.m_cameras[p_index] as SimCamera;
            ((SimCamera)this.m_currentCamera).activate();
        }
    }

    public virtual  void resetCurrentCamera()
    {
        if (RuntimeServices.EqualityOperator(null, this.m_currentCamera))
            return ;
        ((SimCamera)this.m_currentCamera).reset();
    }

    private SimCamera m_currentCamera;
    private GameMain m_game;
    private UnityScript.Lang.Array m_cameras;
}
