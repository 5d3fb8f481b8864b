using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The carrier: sails forward and turns at its own speeds, slowly rises and sinks unless told to
/// hold its altitude, keeps the landing way and the one landing pad (which ship is landing, which is
/// parked) and aims its turrets at the nearest enemy. Found by the "Mothership" tag.
/// </summary>
[AddComponentMenu("Black Bird/Game/Mothership")]
public class Mothership : MonoBehaviour
{
    [Header("Name on the HUD")]
    public string _mothershipName = "Mothership";

    [Header("Landing way: first - approach point, last - landing pad")]
    public List<Transform> LandingWay = new List<Transform>();

    [Header("Movement")]
    public float _forwardSpeed = 5f;
    public float _orientSpeed = 1f;
    public bool _dontChangeAltitude;
    public float _altitudeAmplitude = 10f;
    public float _altitudePeriod = 60f;

    [Header("Turrets (children are taken when empty)")]
    public List<MothershipTurret> _turrets = new List<MothershipTurret>();
    public float _turretsAttackDistance = 1500f;

    [Header("Team; the local player's team when there is no ArtifitialIntelegenceTeam")]
    public int _team;

    private ArtifitialIntelegenceTeam _teamHolder;

    private float _baseAltitude;
    private float _altitudeTime;

    private VehShip _landingShip;
    private VehShip _parkingShip;
    private VehShip _landingDetectedShip;

    void Awake()
    {
        if (_turrets.Count == 0)
        {
            _turrets.AddRange(GetComponentsInChildren<MothershipTurret>(true));
        }
        _teamHolder = GetComponent<ArtifitialIntelegenceTeam>();
        _baseAltitude = transform.position.y;
    }

    void Start()
    {
        foreach (MothershipTurret turret in _turrets)
        {
            if (turret != null)
            {
                turret.SetupWeapon(this);
            }
        }
    }

    void Update()
    {
        UpdateMovement();
        UpdateTurrets();
    }

    private void UpdateMovement()
    {
        if (_orientSpeed != 0f)
        {
            transform.Rotate(0f, _orientSpeed * Time.deltaTime, 0f, Space.World);
        }

        Vector3 forward = transform.forward;
        forward.y = 0f;
        transform.position += forward.normalized * _forwardSpeed * Time.deltaTime;

        if (!_dontChangeAltitude && _altitudePeriod > 0f)
        {
            _altitudeTime += Time.deltaTime;
            Vector3 pos = transform.position;
            pos.y = _baseAltitude + Mathf.Sin(_altitudeTime * 2f * Mathf.PI / _altitudePeriod) * _altitudeAmplitude;
            transform.position = pos;
        }
    }

    private void UpdateTurrets()
    {
        foreach (MothershipTurret turret in _turrets)
        {
            if (turret == null)
            {
                continue;
            }
            Transform place = turret.TurretPlace != null ? turret.TurretPlace : turret.transform;
            turret.UpdateTurret(FindTarget(place.position));
        }
    }

    /// <summary>
    /// The nearest living enemy target within the turrets' attack distance, or null.
    /// </summary>
    private Targetable FindTarget(Vector3 from)
    {
        GameMode mode = GameMode.instance;
        if (mode == null)
        {
            return null;
        }

        Targetable best = null;
        float bestDistance = _turretsAttackDistance;
        foreach (Targetable t in mode.Targets)
        {
            if (!IsEnemy(t))
            {
                continue;
            }
            float d = Vector3.Distance(from, t.transform.position);
            if (d <= bestDistance)
            {
                bestDistance = d;
                best = t;
            }
        }
        return best;
    }

    private bool IsEnemy(Targetable t)
    {
        if (t == null || !t.gameObject.activeInHierarchy)
        {
            return false;
        }
        if (t.transform == transform || t.transform.IsChildOf(transform))
        {
            return false;
        }

        VehShip vehicle = t.GetVehicle();
        if (vehicle != null && (vehicle.Vehicle_GetDeathStatus() || vehicle.IsObserver))
        {
            return false;
        }

        int team = GetTeam();
        Player player = t.GetComponent<Player>();
        if (player != null)
        {
            return player.Plyer_GetTeam() != team;
        }
        ArtifitialIntelegenceTeam aiTeam = t.GetComponent<ArtifitialIntelegenceTeam>();
        if (aiTeam != null)
        {
            return aiTeam.GetTeam() != team;
        }
        return !t._isAllyForLocalPlayer;
    }

    public int GetTeam()
    {
        if (_teamHolder != null)
        {
            return _teamHolder.GetTeam();
        }
        if (GameMode.instance != null && GameMode.instance.GlobalPlayer != null)
        {
            return GameMode.instance.GlobalPlayer.Plyer_GetTeam();
        }
        return _team;
    }

    public string GetMothrshipName()
    {
        return _mothershipName;
    }

    public List<MothershipTurret> GetWeapons()
    {
        return _turrets;
    }

    /// <summary>
    /// The way points between the approach point and the landing pad.
    /// </summary>
    public List<Transform> GetLandingWaypointList()
    {
        List<Transform> points = new List<Transform>();
        for (int i = 1; i < LandingWay.Count - 1; i++)
        {
            if (LandingWay[i] != null)
            {
                points.Add(LandingWay[i]);
            }
        }
        return points;
    }

    /// <summary>
    /// A ship is on its way down the landing way.
    /// </summary>
    public bool GetLandingStage()
    {
        return _landingShip != null;
    }

    public void SetLandingShip(VehShip ship)
    {
        _landingShip = ship;
    }

    public void SetLandedShip(VehShip ship)
    {
        _parkingShip = ship;
        if (_landingShip == ship)
        {
            _landingShip = null;
        }
    }

    /// <summary>
    /// Frees the pad if this ship holds it, landing or parked.
    /// </summary>
    public void ClearMyLandedShip(VehShip ship)
    {
        if (_landingShip == ship)
        {
            _landingShip = null;
        }
        if (_parkingShip == ship)
        {
            _parkingShip = null;
        }
    }

    public bool EmptyLanding()
    {
        return _landingShip == null && _parkingShip == null;
    }

    /// <summary>
    /// The ship that holds the pad: the parked one, else the one landing.
    /// </summary>
    public VehShip GetParkingShip()
    {
        return _parkingShip != null ? _parkingShip : _landingShip;
    }

    /// <summary>
    /// Set each frame by the local player's vehicle while it is near the approach point, null
    /// otherwise.
    /// </summary>
    public void SetLandingDetected(VehShip ship)
    {
        _landingDetectedShip = ship;
    }

    public bool GetLandingDetected()
    {
        return _landingDetectedShip != null;
    }
}
