/*
 * Follows play like a broadcast camera: each update eases a tracked court point toward the ball or
 * the attacking team's center of mass, then derives yaw, pitch, sideways offset and field of view
 * from that point. Each quantity moves a fraction of the way to its target per call, scaled by
 * p_alpha, so motion is smoothed over frames. reset puts state back to defaults and sets a flag so
 * the next update snaps to the ball; activate places the camera at its start pose and calls reset.
 * init must run first to cache the transform and Camera component.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
[System.Serializable()]
public class TelevisionCamera : SimCamera
{
    public TelevisionCamera(): base()
    {
        // m_pos is the smoothed court point the camera follows; m_curPos is the target it eases
        // toward.
        this.m_pos = new Vector2D(47f, 25f);
        this.m_curPos = new Vector2D();
    }

    public override  void init(GameMain p_game)
    {
        base.init(p_game);
        this.m_ball = GameObject.FindGameObjectWithTag("Basketball");
        this.m_cameraTransform = this.m_camera.transform;
        this.m_cameraObject = this.m_camera.GetComponent<Camera>();
        // reset runs before activate, and activate resets again, so the first update always snaps
        // to the ball.
        this.reset();
        this.activate();
    }

    public override  void update(float p_alpha)
    {
        Ball ball = this.match.ball;
        float direction = 0;
        bool specialRotation = false;
        double distToBasket = 0;
        double rotationPct = ROTATION_PCT;
        // A loose ball or a shot in flight makes the camera follow the ball directly with no
        // offense direction, so yaw then depends on position alone.
        if ((null == ball.owner) || ball.isShooting())
        {
            if ((null != ball.owner) && (ball.owner.distanceToGoal() > (Court.COURT_WIDTH * 0.5f)))
                p_alpha *= 3;
            this.m_curPos.x = ball.location.x;
            this.m_curPos.y = ball.location.y;
            // Easing step: with m_pos.x 47, target 57 and p_alpha 1, x becomes 47 + 10 × 0.18 =
            // 48.8.
            this.m_pos.x = ((float)(this.m_pos.x + ((this.m_curPos.x - this.m_pos.x) * (MOVEMENT_PCT * p_alpha))));
            this.m_pos.y = ((float)(this.m_pos.y + ((this.m_curPos.y - this.m_pos.y) * (MOVEMENT_PCT * p_alpha))));
            distToBasket = (((float)(((int)0))));
            rotationPct = ROTATION_PCT;
        }
        else if (this.m_match.homeTeam.onOffense())
        {
            // Follows the home team's center of mass, given CENTER_OF_MASS_BALL_SHARES as its
            // ball-weight argument, and measures x distance to the away basket; direction 1 later
            // turns yaw one way.
            this.m_match.homeTeam.centerOfMass(this.m_curPos, CENTER_OF_MASS_BALL_SHARES);
            this.m_pos.x = ((float)(this.m_pos.x + ((this.m_curPos.x - this.m_pos.x) * (MOVEMENT_PCT * p_alpha))));
            this.m_pos.y = ((float)(this.m_pos.y + ((this.m_curPos.y - this.m_pos.y) * (MOVEMENT_PCT * p_alpha))));
            distToBasket = Mathf.Abs(this.m_match.awayTeam.teamBasket.location.x - this.m_pos.x);
            direction = 1f;
        }
        else if (this.m_match.awayTeam.onOffense())
        {
            // The away team's case mirrors the home team's, with the home basket and direction -1.
            this.m_match.awayTeam.centerOfMass(this.m_curPos, CENTER_OF_MASS_BALL_SHARES);
            this.m_pos.x = ((float)(this.m_pos.x + ((this.m_curPos.x - this.m_pos.x) * (MOVEMENT_PCT * p_alpha))));
            this.m_pos.y = ((float)(this.m_pos.y + ((this.m_curPos.y - this.m_pos.y) * (MOVEMENT_PCT * p_alpha))));
            distToBasket = Mathf.Abs(this.m_pos.x - this.m_match.homeTeam.teamBasket.location.x);
            direction = -1f;
        }
        else
        {
            this.m_curPos.x = ball.location.x;
            this.m_curPos.y = ball.location.y;
            this.m_pos.x = ((float)(this.m_pos.x + ((this.m_curPos.x - this.m_pos.x) * (MOVEMENT_PCT * p_alpha))));
            this.m_pos.y = ((float)(this.m_pos.y + ((this.m_curPos.y - this.m_pos.y) * (MOVEMENT_PCT * p_alpha))));
            distToBasket = (((float)(((int)0))));
            rotationPct = ROTATION_PCT;
        }
        // After reset, the camera jumps to the ball and zeroes yaw, and rotationPct of 1 makes
        // this frame's yaw and pitch steps move by p_alpha of the full gap.
        if (this.m_reset)
        {
            this.m_curPos.x = ball.location.x;
            this.m_curPos.y = ball.location.y;
            this.m_pos.x = this.m_curPos.x;
            this.m_pos.y = this.m_curPos.y;
            this.m_rotationY = (((float)(((int)0))));
            rotationPct = 1f;
            this.m_reset = false;
        }
        // A dunk or alley-oop switches to the larger yaw limit and the special zoom and pitch.
        if ((null != ball.owner) && ((((Player)ball.owner).isDunking() || ball.isAlleyOop())))
            specialRotation = true;
        bool specialZoom = ((specialRotation) ? true : false);
        double cameraZoom = (((float)(((int)0))));
        double cameraRot = MAX_CAMERA_ROTATION_DEFAULT;
        if (specialRotation)
        {
            cameraZoom = MAX_CAMERA_ROTATION_SPECIAL;
            cameraRot = cameraZoom;
        }
        // Yaw toward the basket applies only within 74 units of it: at distance 50 the target is
        // ±12.25, or ±32 in a special move, and beyond 74 it is 0.
        if (!(distToBasket > CAMERA_ROTATION_THRESHOLD))
            cameraZoom = cameraRot;
        else
            cameraZoom = (((float)(((int)0))));
        cameraZoom *= direction;
        float halfCourtWidth = Court.COURT_WIDTH * 0.5f;
        float halfCourtHeight = Court.COURT_HEIGHT * 0.5f;
        // Position from court center is scaled by 1/20 and clamped to ±1, so 20 units off center
        // already gives full sideways offset and yaw.
        double normalizedCamPosX = (this.m_pos.x - halfCourtWidth) / 20;
        if (normalizedCamPosX < -1f)
            normalizedCamPosX = -1f;
        else if (normalizedCamPosX > 1f)
            normalizedCamPosX = 1f;
        // With a team on offense, yaw eases toward the signed target; otherwise it eases toward
        // the limit times normalizedCamPosX, for example 12.25 × 0.5 ≈ 6.1.
        if (direction != 0)
            this.m_rotationY += (cameraZoom - this.m_rotationY) * rotationPct * p_alpha;
        else
            this.m_rotationY += (cameraRot * normalizedCamPosX - this.m_rotationY) * rotationPct * p_alpha;
        if ((null != this.m_cameraTransform))
        {
            // The camera slides sideways up to ±160 units in local x, following normalizedCamPosX.
            double temp1 = MAX_CAMERA_OFFSET * normalizedCamPosX;
            Vector3 temp2 = this.m_cameraTransform.localPosition;
            temp2.x = (float) temp1;
            this.m_cameraTransform.localPosition = temp2;
            double temp3 = this.m_rotationY;
            Quaternion temp4 = this.m_cameraTransform.localRotation;
            Vector3 temp5 = temp4.eulerAngles;
            temp5.y = (float) temp3;
            temp4.eulerAngles = temp5;
            this.m_cameraTransform.localRotation = temp4;
        }
        // relativeX and relativeY are clamped to ±1 and then made positive, so the zoom below is
        // symmetric about court center on both axes.
        double relativeX = (this.m_pos.x - halfCourtWidth) / halfCourtWidth;
        if (relativeX < -1f)
            relativeX = -1f;
        else if (relativeX > 1f)
            relativeX = 1f;
        double relativeY = (this.m_pos.y - halfCourtHeight) / halfCourtHeight;
        if (relativeY < -1f)
            relativeY = -1f;
        else if (relativeY > 1f)
            relativeY = 1f;
        if ((relativeX < (((float)(((int)0))))))
            relativeX *= -1f;
        if ((relativeY < (((float)(((int)0))))))
            relativeY *= -1f;
        // Zoom grows toward the ends of the court and shrinks toward the sides: relX 1 and relY 0
        // give 6.4 + 1.25 = 7.65, and relY 1 gives 6.4.
        double desiredZoom = DEFAULT_ZOOM + (1.25f * relativeX * (1f - relativeY));
        double desiredRotX = CAMERA_ROTATION_X_DEFAULT;
        if (specialZoom)
        {
            desiredZoom = CAMERA_ZOOM_SPECIAL;
            desiredRotX = CAMERA_ROTATION_X_SPECIAL;
        }
        double pctHeight = 9f;
        // Only a ball height strictly between 9 and 30 lowers the pitch, by half the height:
        // height 20 turns target pitch 46 into 36.
        if (!((ball.height <= pctHeight) || (ball.height >= 30)))
            desiredRotX -= ball.height * 0.5f;
        this.m_rotationX += (desiredRotX - this.m_rotationX) * rotationPct * p_alpha;
        // Zoom eases at ZOOM_PCT, not rotationPct, so it is unaffected by the reset snap.
        this.m_zoom += (desiredZoom - this.m_zoom) * ZOOM_PCT * p_alpha;
        if ((null != this.m_cameraObject))
        {
            double fov = 0;
            // Field of view falls as zoom rises: zoom 6.4 gives 60 / 2.112 ≈ 28.4, zoom 17 gives
            // 60 / 5.61 ≈ 10.7, and zoom 40 takes the double root branch, 60 / √2 ≈ 42.4. Zoom
            // below 3 gives 60.
            if (this.m_zoom > 20)
                fov = 60 / Mathf.Sqrt(Mathf.Sqrt((float)(this.m_zoom / 10)));
            else if (this.m_zoom < 3)
                fov = 60;
            else
                fov = 60 / (this.m_zoom * 0.33f);
            this.m_cameraObject.fov = ((float)fov);
            double temp7 = this.m_rotationX;
            // Pitch is written to the world rotation after yaw was written to the local one, and
            // then local roll is forced to 0.
            Quaternion temp8 = this.m_cameraTransform.rotation;
            Vector3 temp9 = temp8.eulerAngles;
            temp9.x = (float) temp7;
            temp8.eulerAngles = temp9;
            this.m_cameraTransform.rotation = temp8;
            int temp10 = 0;
            Quaternion temp11 = this.m_cameraTransform.localRotation;
            Vector3 temp12 = temp11.eulerAngles;
            temp12.z = (float) temp10;
            temp11.eulerAngles = temp12;
            this.m_cameraTransform.localRotation = temp11;
        }
    }

    /// <summary>
    /// Restores the default follow point, yaw 0, pitch 46 and zoom 6.4, and flags the next update
    /// to snap to the ball.
    /// </summary>
    public override  void reset()
    {
        this.m_pos.x = 47f;
        this.m_pos.y = 25f;
        this.m_curPos.x = this.m_pos.x;
        this.m_curPos.y = this.m_pos.y;
        this.m_rotationY = (((float)(((int)0))));
        this.m_rotationX = CAMERA_ROTATION_X_DEFAULT;
        this.m_zoom = DEFAULT_ZOOM;
        this.m_reset = true;
    }

    public override  void activate()
    {
        // Places the camera at (0, 700, -700) in world space; each axis is written through a copy
        // because Transform.position returns a struct.
        if ((null != this.m_cameraTransform))
        {
            float dir = 1;
            float camInitHeight = 700f;
            float camInitOffset = -700f;
            Vector3 temp1 = this.m_cameraTransform.position;
            temp1.x = (float) 0;
            this.m_cameraTransform.position = temp1;
            double temp2 = dir * camInitHeight;
            Vector3 temp3 = this.m_cameraTransform.position;
            temp3.y = (float) temp2;
            this.m_cameraTransform.position = temp3;
            float temp4 = camInitOffset;
            Vector3 temp5 = this.m_cameraTransform.position;
            temp5.z = (float) temp4;
            this.m_cameraTransform.position = temp5;
        }
        this.reset();
        if ((null != this.m_cameraObject))
        {
            this.m_cameraObject.fov = 60;
            // The start view uses field of view 60 and looks at (0, -30, 0) until updates take
            // over.
            this.m_cameraTransform.LookAt(new Vector3((float)(((int)0)), (float)(((int)(-30))), (float)(((int)0))));
        }
    }

    public GameObject m_ball;
    public Transform m_cameraTransform;
    public Camera m_cameraObject;
    private Vector2D m_pos;
    private Vector2D m_curPos;
    private double m_rotationY;
    private double m_rotationX;
    private double m_zoom;
    private bool m_reset;
    private bool m_dunkShock;
    public int m_direction = 1;
    private static double MAX_CAMERA_OFFSET = 160f;
    private static double MAX_CAMERA_ROTATION_DEFAULT = 12.25f;
    private static double MAX_CAMERA_ROTATION_SPECIAL = 32f;
    private static double ROTATION_PCT = 0.02f;
    private static double ROTATION_PCT_FAST = 0.3f;
    private static double DEFAULT_ZOOM = 6.4f;
    private static double ZOOM_PCT = 0.05f;
    private static double MOVEMENT_PCT = 0.18f;
    private static double MOVEMENT_PCT_FAST = 0.15f;
    private static double CAMERA_ZOOM_SPECIAL = 17f;
    private static double CAMERA_ROTATION_THRESHOLD = 74f;
    private static int CENTER_OF_MASS_BALL_SHARES = 8;
    private static double CAMERA_ROTATION_X_DEFAULT = 46f;
    private static double CAMERA_ROTATION_X_SPECIAL = 35.5f;
}
