/*
 * Places the shared main camera at a fixed pose when activated, in one of two modes chosen by
 * constructor. The position and target form aims the camera with LookAt and uses set near and
 * field-of-view values. The position, Euler rotation and lens form applies a given rotation and
 * given clip planes and field of view.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
[System.Serializable()]
public class StaticCamera : SimCamera
{
    /// <summary>
    /// Look-at mode: m_type2 false makes activate aim at p_target rather than apply a rotation.
    /// </summary>
    public StaticCamera(UnityEngine.Vector3 p_position, Vector3 p_target): base()
    {
        this.m_position = p_position;
        this.m_target = p_target;
        this.m_type2 = false;
    }

    /// <summary>
    /// Explicit mode: the rotation is Euler degrees, and the double lens values are cast to float
    /// on activate.
    /// </summary>
    public StaticCamera(UnityEngine.Vector3 p_position, Vector3 p_rotation, double p_fov, double p_near, double p_far): base()
    {
        this.m_position = p_position;
        this.m_rotation = p_rotation;
        this.m_fov = p_fov;
        this.m_near = p_near;
        this.m_far = p_far;
        this.m_type2 = true;
    }

    public override  void activate()
    {
        Transform transform = null;
        Camera camera = null;
        if (this.m_type2)
        {
            transform = ((GameObject)this.m_camera).transform;
            transform.position = this.m_position;
            // The rotation is reset to identity first so Rotate applies p_rotation as an absolute
            // orientation, not on top of the previous camera's pose.
            transform.localRotation = Quaternion.identity;
            transform.Rotate(this.m_rotation);
            camera = this.m_camera.camera as Camera;
            camera.near = ((float)this.m_near);
            camera.far = ((float)this.m_far);
            camera.fieldOfView = ((float)this.m_fov);
        }
        else
        {
            transform = ((GameObject)this.m_camera).transform;
            transform.position = this.m_position;
            transform.LookAt(this.m_target);
            camera = this.m_camera.camera as Camera;
            // Look-at mode sets near to 500 and field of view to 60 but leaves far as the last
            // active camera left it.
            camera.near = 500;
            camera.fieldOfView = 60;
        }
    }

    private bool m_type2;
    private Vector3 m_position;
    private Vector3 m_rotation;
    private double m_fov;
    private double m_near;
    private double m_far;
    private Vector3 m_target;
}
