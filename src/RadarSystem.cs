using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The HUD radar: every few frames it lists the game mode's targets within range of the player's
/// aircraft as marks, placed relative to the aircraft's heading (x right, y ahead, both -1..1 of
/// the radar's range). Switched off while landing and for observers.
/// </summary>
[AddComponentMenu("Black Bird/HUD/Radar")]
public class RadarSystem : MonoBehaviour
{
    [System.Serializable]
    public class RadarMark
    {
        public Targetable Target;
        public Vector2 Position;
        public float Distance;
        public bool IsAlly;
    }

    [HideInInspector]
    public GameObject Player;

    public float _radarRange = 2000f;
    public float _updateTime = 0.1f;

    public List<RadarMark> Marks = new List<RadarMark>();

    private float _updateTimer;

    void Update()
    {
        // Counts down by frame time and rebuilds the marks only when it runs out. An _updateTime
        // of 0.1 gives about ten rebuilds a second, and 0 or less rebuilds every frame.
        _updateTimer -= Time.deltaTime;
        if (_updateTimer > 0f)
        {
            return;
        }
        _updateTimer = _updateTime;
        UpdateMarks();
    }

    private void UpdateMarks()
    {
        // Cleared first, so the early return below leaves an empty radar rather than stale marks.
        Marks.Clear();

        GameMode mode = GameMode.instance;
        if (Player == null || mode == null || _radarRange <= 0f)
        {
            return;
        }

        Transform center = Player.transform;
        Vector3 forward = center.forward;
        // The heading is taken in the horizontal plane. A nose pointing straight up or down falls
        // back to world forward, so LookRotation never gets a zero vector.
        forward.y = 0f;
        if (forward.sqrMagnitude < 0.0001f)
        {
            forward = Vector3.forward;
        }
        Quaternion heading = Quaternion.LookRotation(forward.normalized, Vector3.up);
        Quaternion toLocal = Quaternion.Inverse(heading);

        foreach (Targetable target in mode.Targets)
        {
            if (target == null || target.gameObject == Player || !target.gameObject.activeInHierarchy)
            {
                continue;
            }
            VehShip vehicle = target.GetVehicle();
            if (vehicle != null && (vehicle.Vehicle_GetDeathStatus() || vehicle.IsObserver))
            {
                continue;
            }

            Vector3 offset = target.transform.position - center.position;
            // Height is ignored, so both the distance and the range check are horizontal.
            offset.y = 0f;
            float distance = offset.magnitude;
            if (distance > _radarRange)
            {
                continue;
            }

            Vector3 local = toLocal * offset;
            RadarMark mark = new RadarMark();
            mark.Target = target;
            // For example, with a range of 2000, a target 1000 right and 500 ahead gives (0.5,
            // 0.25).
            mark.Position = new Vector2(local.x / _radarRange, local.z / _radarRange);
            mark.Distance = distance;
            mark.IsAlly = target._isAllyForLocalPlayer;
            Marks.Add(mark);
        }
    }

    /// <summary>
    /// Otherwise a re-enabled radar would keep showing old marks until the timer next runs out.
    /// </summary>
    void OnDisable()
    {
        Marks.Clear();
    }
}
