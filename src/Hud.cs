/*
 * Draws the pilot's heads-up display each GUI repaint, through the shared BB_GUI instance. OnGUI
 * marks every live target in GameMode.Targets, lets lock progress and highlight drive each marker,
 * then draws markers for motherships and their turrets and landing guidance for the first pad that
 * is free or already held by this vehicle. ProjectOn2D turns world positions into top-down GUI
 * coordinates and SetColor picks each tint. _damagedStatus is shared state that turns most tints
 * into a flashing red. The static DrawLine overloads all end in one routine that draws a rotated
 * textured strip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Needs Vehicle assigned and GameMode.instance and BB_GUI.instance present while OnGUI runs;
/// _drawTrue and SetDamageStatus switch drawing and the damage tint at run time.
/// </summary>
[AddComponentMenu("Black Bird/GUI/Falcon HUD")]
public class Hud : MonoBehaviour {
    /// <summary>
    /// Indexed by role in OnGUI: 0 turret weapons, 1 motherships, 2 landing waypoints and the idle
    /// end point, 3 the end point while landing, 4 the landing-zone entry, so it needs at least
    /// five entries.
    /// </summary>
    public List<UIMark> UIMarkList;
    /// <summary>
    /// Set in Awake, so with several Hud components the one whose Awake runs last is the one
    /// reached through this field.
    /// </summary>
    public static Hud instance = null;
    public VehShip Vehicle;
    public GameObject ShipGUIRoot;
    public GameObject ShipUIRoot;
    public Color defColor;
    private float _hitLightning;
    public GameObject KilledByPanel;
    public GameObject BackOrDiePanel;

    public Transform _target;

    public int curCentral = 0;

    public Texture mouseElement;
    public Texture curTargetElement;
    public Texture secTargetElement;

    public Texture ActionButton;
    private bool alertBounce;

    private Vector2 _targetPosition = Vector2.zero;
    private Vector2 _curTargetPosition;

    private Vector2[] _TargetPosition;
    private float _targetHLightning;

    public float _crosshairSpeed;
    private float _crosshairRef;
    /// <summary>
    /// Added after centring in the crosshair projections, shifting the computed crosshair position
    /// by a fixed pixel amount.
    /// </summary>
    public Vector2 _targetingPixelError;

    /// <summary>
    /// When false, OnGUI returns at once and draws nothing; SetEnableDraw writes it.
    /// </summary>
    public bool _drawTrue = true;
    public float _crosshailSmooth = 15.0f;

    /// <summary>
    /// While true, every SetColor call whose red argument is left true gives flashing red instead
    /// of the asked colour.
    /// </summary>
    public bool _damagedStatus = true;

    /// <summary>
    /// Must be a non-null list before Start runs, because Start only appends to it; motherships
    /// created after Start are not added.
    /// </summary>
    public List<Mothership> theMothership; 

    public float tx;
    public float ty;
    public float tz;

    void Awake()
    {
        instance = this;
    }
    
    void Start()
    {
        // Objects tagged Mothership that lack a Mothership component are dropped by the Where
        // filter instead of being added as null.
        var ships = GameObject.FindGameObjectsWithTag("Mothership");

        var myShips = ships.Select(ship => ship.GetComponent<Mothership>()).Where(shipComp => shipComp != null);

        foreach (var myShip in myShips)
        {
            theMothership.Add(myShip);
        }
    }

    void FixedUpdate()
    {
    }

    private void ProjectionCrosshair()
    {
        if (Vehicle != null)
        {
            Vector2 pos = new Vector2();
            Camera cam = Camera.main;
            if (cam != null)
            {
                // A positive z in camera-local space means the point lies in front of the camera;
                // behind it WorldToScreenPoint would give a mirrored position.
                if (cam.transform.InverseTransformPoint(Vehicle.Frontal.transform.position).z > 0)
                {
                    Vector3 pos3D = cam.WorldToScreenPoint(Vehicle.Frontal.transform.position);
                    // Gives an offset from the screen centre, with y flipped from bottom-up screen
                    // space to top-down GUI space; at 1920x1080, a screen point (1000, 600) with
                    // zero orient and error gives (40, -60).
                    pos = new Vector2(pos3D.x - Screen.width / 2 + Vehicle._controlOrientX / 2.0f,
                            (Screen.height - pos3D.y - Screen.height / 2)) + _targetingPixelError;
                    
                }
            }
        }
    }


    private void ProjectionSpecCrosshair()
    {
        if (Vehicle != null)
        {
            Vector2 pos = new Vector2();
            Camera cam = Camera.main;
            if (cam != null)
            {
                if (cam.transform.InverseTransformPoint(Vehicle.SpecFrontal.position).z > 0)
                {
                    Vector3 pos3D = cam.WorldToScreenPoint(Vehicle.SpecFrontal.position);
                    pos = new Vector2(pos3D.x - Screen.width / 2 + Vehicle._controlOrientX / 2.0f,
                            (Screen.height - pos3D.y - Screen.height / 2)) + _targetingPixelError;
                    
                }
            }
        }
    }



    public void EnableSpecCrosshair(bool state)
    {
    }

    void OnGUI()
    {
        // OnGUI runs for layout and input events as well, so drawing only on Repaint keeps markers
        // from being drawn more than once per frame.
        if (Event.current.type != EventType.Repaint)
            return;

        if (!_drawTrue)
            return;

        // A missing or dead vehicle hides the whole HUD, including the mothership and landing
        // parts below.
        if (Vehicle != null && !Vehicle.Vehicle_GetDeathStatus())
        {
            GameMode game = GameMode.instance;
            foreach (Targetable target in game.Targets)
            {
                if (target != null)
                {
                    // Targets count as enemies unless a team check or the ally flag below clears
                    // this.
                    bool isEnemy = true;
                    
                    PhotonView targetPhotonView = target.gameObject.GetPhotonView();
                    if (targetPhotonView != null)
                    {
                        VehShip ship = targetPhotonView.GetComponent<VehShip>();

                        if (ship != null)
                        {
                            // The local player's own ship is never marked.
                            if (ship._isGlobalPlayer)
                                continue;


                            if (!ship.CanDrawHud())
                                continue;

                            if (ship != null)
                            {
                                // A target owned by a network player is matched by its "team"
                                // custom property, which must hold a boxed int for the cast to
                                // succeed.
                                var tPlayer = PhotonPlayer.Find(targetPhotonView.ownerId);

                                if (tPlayer != null)
                                {
                                    if (Vehicle != null && Vehicle.Pilot != null)
                                        if (((int) tPlayer.customProperties["team"] == Vehicle.Pilot.Plyer_GetTeam()))
                                        {
                                            isEnemy = false;
                                        }
                                }
                                else
                                {
                                    // With no owning network player, the two pilots' teams decide
                                    // instead, and both pilots must exist for the target to become
                                    // friendly.
                                    if (ship.Pilot != null && Vehicle.Pilot != null && ship.Pilot.Plyer_GetTeam() == Vehicle.Pilot.Plyer_GetTeam())
                                        isEnemy = false;
                                }
                            }

                        }
                    }
                    
                    // This flag makes the target friendly whatever the team checks found.
                    if (target._isAllyForLocalPlayer)
                        isEnemy = false;

                    // With no main camera the point stays zero, so its z fails the depth test
                    // below and the target is not drawn.
                    var targetScreenPoint = Vector3.zero;

                    if (Camera.main != null)
                    {
                        targetScreenPoint = Camera.main.WorldToScreenPoint(target.transform.position);
                    }

                    // GUI space has y growing downward, so the screen y is flipped; z keeps the
                    // distance in front of the camera.
                    var pos = new Vector3(targetScreenPoint.x, Screen.height - targetScreenPoint.y, targetScreenPoint.z);

                    // Only targets more than 0.1 units in front of the camera are drawn.
                    if (pos.z > 0.1)
                    {
                        bool isActual = false;
                        float lockTime = 0f;
                        float highlight = 0f;

                        // Takes lock state, lock progress and highlight from the first entry in
                        // the vehicle's target list that refers to this target; targets not in the
                        // list keep all three at their zero values.
                        foreach (var t in Vehicle.VehicleTargets)
                        {
                            if (t.Target == target)
                            {
                                if (t.Locked)
                                    isActual = true;

                                lockTime = t.GetLockProcent();
                                highlight = t.GetTargetHighlight();
                                break;
                            }
                        }

                        if (isEnemy)
                        {
                            if (lockTime > 0 && !isActual)
                            {
                                SetColor(1, 0, 0);
                                // The lock marker is drawn at the target plus its offset from the
                                // screen centre, scaled by one minus lock progress, so it closes
                                // in as progress nears 1; with centre (960,540), target (1060,540)
                                // and lockTime 0.25 it sits at (1135,540), and at 1 it sits on the
                                // target.
                                var delta = new Vector2(pos.x - Screen.width/2.0f, pos.y - Screen.height/2.0f);
                                BB_GUI.instance.DrawElement(mouseElement, (int) (pos.x + delta.x*(1.0f - lockTime)),
                                    (int) (pos.y + delta.y*(1.0f - lockTime)), 1.0f);
                            }

                            if (isEnemy)
                            {
                                // Highlight raises green and blue together, so 0 gives pure red
                                // and 1 gives white, unless the damage tint overrides it.
                                SetColor(1, highlight, highlight);
                            }
                            else
                            {
                                SetColor(0, 1, 0);
                            }

                            // Locked targets get the current-target texture, all others the
                            // secondary one.
                            BB_GUI.instance.DrawElement(isActual ? curTargetElement : secTargetElement, (int) pos.x,
                                (int) pos.y, 1.0f);
                        }
                    }
                }
            }

            // Mothership and landing markers disappear once the vehicle reports landing complete.
            if (theMothership.Count()>0 && !Vehicle.GetLandingComplete())
            {
                foreach (var mothership in theMothership)
                {
                    var shipName = mothership.GetMothrshipName();
                    var transformPos = ProjectOn2D(mothership.transform);

                    // defColor is passed as a Vector3, so its alpha is dropped and SetColor uses
                    // its default alpha of 1.
                    Vector3 white = new Vector3(defColor.r, defColor.g, defColor.b);
                    SetColor(white);
                    // Mothership and turret markers are hidden once the landing process starts;
                    // only landing guidance stays.
                    if (!Vehicle.GetLandingProcess())
                    {
                        if (transformPos.z > 0)
                        {
                            UIMarkList[1].DrawUIMark((int) transformPos.x, (int) transformPos.y, white,
                                (int) Vector3.Distance(mothership.transform.position, Vehicle.transform.position),
                                shipName);
                        }

                        foreach (var target in mothership.GetWeapons())
                        {
                            var transformPostarget = ProjectOn2D(target.TurretPlace.transform);
                            // ProjectOn2D returns z of 0 for points behind the camera, so this
                            // skips those turrets together with disabled ones.
                            if (transformPostarget.z <= 0 || !target.IsEnabled())
                            {
                                continue;
                            }
                            UIMarkList[0].DrawUIMark((int) transformPostarget.x, (int) transformPostarget.y, white,
                                (int) Vector3.Distance(target.TurretPlace.transform.position, Vehicle.transform.position),
                                target.GetWeaponName());
                        }
                    }


                    if (mothership.LandingWay.Count > 0)
                    {
                        // Guidance shows only for a pad with no parked ship or one this vehicle
                        // already occupies.
                        bool takenByThisShip = mothership.EmptyLanding() ||
                                               mothership.GetParkingShip() == Vehicle;
                        if (takenByThisShip)
                        {
                            if (!Vehicle.GetLandinBlock())
                            {
                                // Guidance turns red when the vehicle is faster than its optimal
                                // landing speed, and uses defColor otherwise.
                                Color color = (Vehicle.GetSpeed() > Vehicle.GetLandingSpeedOptimal())
                                    ? Color.red
                                    : defColor;
                                bool landingProcessStarted = Vehicle.GetLandingProcess();
                                // Before the mothership's landing stage each landing waypoint gets
                                // a marker; during it the LandingWay points are joined by lines
                                // instead.
                                if (!mothership.GetLandingStage())
                                {
                                    foreach (var waypoint in mothership.GetLandingWaypointList())
                                    {
                                        var landingWaypointPosition = ProjectOn2D(waypoint);
                                        if (landingWaypointPosition.z <= 0)
                                        {
                                            continue;
                                        }

                                        UIMarkList[2].DrawUIMark((int) landingWaypointPosition.x,
                                            (int) landingWaypointPosition.y,
                                            new Vector3(color.r, color.g, color.b),
                                            (int) Vector3.Distance(waypoint.position, Vehicle.transform.position),
                                            String.Empty);
                                    }
                                }
                                else
                                {
                                    // Each point is joined to the next one; the last point has no
                                    // successor and is skipped, as is any segment with a null end
                                    // or an end behind the camera.
                                    for (int i = 0; i < mothership.LandingWay.Count; i++)
                                    {
                                        Transform current = mothership.LandingWay[i];
                                        Transform next = null;
                                        if (i + 1 < mothership.LandingWay.Count)
                                        {
                                            next = mothership.LandingWay[i + 1];
                                        }
                                        if (next == null || current == null)
                                        {
                                            continue;
                                        }

                                        var firstPoint = ProjectOn2D(current);
                                        var secondPoint = ProjectOn2D(next);
                                        if(firstPoint.z<=0)
                                        {
                                            continue;
                                        }
                                        if (secondPoint.z <= 0)
                                        {
                                            continue;
                                        }
                                        DrawLine(firstPoint, secondPoint, defColor);
                                    }
                                }

                                // Before the landing process starts, the first LandingWay point is
                                // marked as the landing zone.
                                if (!landingProcessStarted)
                                {
                                    var firstPoint = mothership.LandingWay.First();
                                    var firstPointPosition = ProjectOn2D(firstPoint);
                                    if (firstPointPosition.z > 0)
                                    {
                                        UIMarkList[4].DrawUIMark((int) firstPointPosition.x,
                                            (int) firstPointPosition.y,
                                            white, (int) Vector3.Distance(firstPoint.position,
                                                Vehicle.transform.position), "Landing Zone");

                                        if (mothership.GetLandingDetected())
                                        {
                                            // Alpha follows sin(time*10), so the action button
                                            // blinks about every 0.63 seconds and is invisible
                                            // while the sine is negative; red false keeps the
                                            // damage tint from hiding the blink.
                                            SetColor(1, 1, 1, Mathf.Sin(Time.time*10.0f), false);
                                            BB_GUI.instance.DrawElement(ActionButton, (int) firstPointPosition.x,
                                                (int) firstPointPosition.y, 1);
                                            SetColor(white);
                                        }
                                    }
                                }

                                {
                                    // The last LandingWay point is marked in the speed colour with
                                    // mark 3 while landing, and in white with mark 2 before that.
                                    var lastPosition = mothership.LandingWay.Last();
                                    var lastPositionNByOnScreen = ProjectOn2D(lastPosition);

                                    if (lastPositionNByOnScreen.z > 0)
                                    {
                                        if (landingProcessStarted)
                                        {
                                            UIMarkList[3].DrawUIMark((int) lastPositionNByOnScreen.x,
                                                (int) lastPositionNByOnScreen.y,
                                                new Vector3(color.r, color.g, color.b),
                                                (int) Vector3.Distance(lastPosition.position,
                                                    Vehicle.transform.position), String.Empty);
                                        }
                                        else
                                        {
                                            UIMarkList[2].DrawUIMark((int) lastPositionNByOnScreen.x,
                                                (int) lastPositionNByOnScreen.y, white,
                                                (int) Vector3.Distance(lastPosition.position,
                                                    Vehicle.transform.position), String.Empty);
                                        }
                                    }
                                }
                            }    
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the zero vector when there is no main camera or the point is behind it, so callers
    /// treat z of 0 or less as not drawable.
    /// </summary>
    public Vector3 ProjectOn2D(Transform pos)
    {
        var target = Vector3.zero;
        Camera cam = Camera.main;
        if (cam != null)
        {
            // z is the depth along the camera's forward axis, and it is returned as the third
            // component for those depth checks.
            var tPos = cam.transform.InverseTransformPoint(pos.position);
            if (tPos.z > 0)
            {
                Vector3 pos3D = cam.WorldToScreenPoint(pos.position);
                target = new Vector3(pos3D.x, Screen.height - pos3D.y, tPos.z);
            }
        }

        return target;
    }

    public void SetDamageStatus(bool status)
    {
        _damagedStatus = status;
    }

    /// <summary>
    /// Under damage, alpha becomes a plus sin(time*20), swinging from a-1 to a+1 about three times
    /// a second, so the red flashes on and off; pass red false to get the asked colour anyway.
    /// </summary>
    public Color SetColor(Vector3 color, float a = 1.0f, bool red = true)
    {
        Color c;
        if (_damagedStatus && red != false)
        {
            c = BB_GUI.instance.SetCustomColor(1, 0, 0, a + Mathf.Sin(Time.time*20.0f));
            return c;
        }

        c = BB_GUI.instance.SetCustomColor(color.x, color.y, color.z, a);
        return c;
    }

    public Color SetColor(float r, float g, float b, float a = 1.0f, bool red = true)
    {
        Color c;
        if (_damagedStatus && red != false)
        {
            c = BB_GUI.instance.SetCustomColor(1, 0, 0, a + Mathf.Sin(Time.time*20.0f));
            return c;
        }

        c = BB_GUI.instance.SetCustomColor(r, g, b, a);
        return c;
    }

    /// <summary>
    /// When panels_disable is true, UpdateInterface runs before the new draw state is stored.
    /// </summary>
    public void SetEnableDraw(bool state, bool panels_disable = true, bool werekillded = false)
    {
        if (panels_disable)
        {
            UpdateInterface();
        }

        _drawTrue = state;
    }

    public void SetKilledBy(string name, string vehicle, string hp)
    {
    }

    void UpdateInterface()
    {
        if (Vehicle == null)
            return;

        if (Vehicle._ship == null)
            return;
    }

    public void HitTarget()
    {
        _hitLightning = 1.0f;
    }

    public void ActivateAutodistruct(bool state)
    {
    }

    public void SetAutodistructTime(int time)
    {
    }

    public void ToogleHudActive()
    {
    }

    public void SetHudActive(bool active)
    {
    }

    /// <summary>
    /// Created on first use and shared by all DrawLine calls; GUI.color tints it at draw time.
    /// </summary>
    public static Texture2D lineTex;

    /// <summary>
    /// Uses only the x and y of each screen point; depth is dropped, so points behind the camera
    /// are not filtered here.
    /// </summary>
    public static void DrawLine(Camera cam, Vector3 pointA, Vector3 pointB, Color color, float width)
    {
        Vector2 A = Vector2.zero;
        var screenA = cam.WorldToScreenPoint(pointA);
        A.x = screenA.x; 
        A.y = screenA.y;



        Vector2 B;
        B = Vector2.zero;
        var screenB = cam.WorldToScreenPoint(pointB);
        B.x = screenB.x;
        B.y = screenB.y;

        DrawLine(A, B, color, width);
    }

    public static void DrawLine(Rect rect)
    {
        DrawLine(rect, GUI.contentColor);
    }

    public static void DrawLine(Rect rect, Color color)
    {
        DrawLine(rect, color, 1.0f);
    }

    public static void DrawLine(Rect rect, float width)
    {
        DrawLine(rect, GUI.contentColor, width);
    }

    /// <summary>
    /// Runs from the rect's top-left corner to its bottom-right corner.
    /// </summary>
    public static void DrawLine(Rect rect, Color color, float width)
    {
        DrawLine(new Vector2(rect.x, rect.y), new Vector2(rect.x + rect.width, rect.y + rect.height), color, width);
    }

    public static void DrawLine(Vector2 pointA, Vector2 pointB)
    {
        DrawLine(pointA, pointB, GUI.contentColor);
    }

    public static void DrawLine(Vector2 pointA, Vector2 pointB, Color color)
    {
        DrawLine(pointA, pointB, color, 1.0f);
    }

    public static void DrawLine(Vector2 pointA, Vector2 pointB, float width)
    {
        DrawLine(pointA, pointB, GUI.contentColor, width);
    }

    /// <summary>
    /// Lines with no colour or width use GUI.contentColor and a width of 1 through the overloads
    /// above.
    /// </summary>
    public static void DrawLine(Vector2 pointA, Vector2 pointB, Color color, float width)
    {
        // Both ends are cut to whole pixels before the angle and length are computed.
        pointA.x = (int) pointA.x;
        pointA.y = (int) pointA.y;

        pointB.x = (int) pointB.x;
        pointB.y = (int) pointB.y;

        if (!lineTex)
        {
            lineTex = new Texture2D(1, 1);
        }

        Color savedColor = GUI.color;
        GUI.color = color;

        Matrix4x4 savedMatrix = GUI.matrix;
        // RotateAroundPivot takes degrees, so atan2 is converted from radians; for A (0,0) and B
        // (3,4) the strip is turned about 53.13 degrees and drawn 5 pixels long.
        float angle = Mathf.Atan2(pointB.y - pointA.y, pointB.x - pointA.x)*180/Mathf.PI;
        var delta = (pointA - pointB).magnitude;

        // The strip is drawn along the x axis from pointA and the rotation about pointA aims it at
        // pointB.
        GUIUtility.RotateAroundPivot(angle, pointA);
        GUI.DrawTexture(new Rect(pointA.x, pointA.y, delta, width), lineTex);
        // The matrix and colour are restored so GUI drawing after this call is neither rotated nor
        // tinted.
        GUI.matrix = savedMatrix;
        GUI.color = savedColor;
    }

    /// <summary>
    /// Joins 21 points on a circle of the given radius around (x, y), each to the next and the last
    /// back to the first.
    /// </summary>
    public void DrawElipse(int x, int y, float radius, [Optional] [DefaultParameterValue(1)] int width, [Optional] Color color)
    {
        float angle = 360.0f/18;
        List<Vector2> points = new List<Vector2>();
        // The angle starts at 20 degrees and grows by 18 each step, with sine giving x and cosine
        // y, so the points run around the circle starting from near the +y direction.
        for (int i = 0; i < 20 + 1; i++)
        {
            float addX = x + (Mathf.Sin(Mathf.Deg2Rad*angle)*radius);
            float addY = y + (Mathf.Cos(Mathf.Deg2Rad*angle)*radius);
            points.Add(new Vector2(addX, addY));
            angle += 360.0f/20.0f;
        }

        for (int i = 0; i < points.Count; i++)
        {
            Hud.DrawLine(points[i], i >= (points.Count - 1) ? points[0] : points[i + 1], color, width);
        }
    }
}
