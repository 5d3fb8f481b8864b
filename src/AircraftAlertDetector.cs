using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Missile-lock warning: guided projectiles fired at this aircraft register here; while any of them
/// still flies at it, the pilot HUD shows the missile warning, the alert sound loops and the
/// missile voice is spoken once per new missile.
/// </summary>
[AddComponentMenu("Black Bird/Game/Aircraft Alert Detector")]
public class AircraftAlertDetector : MonoBehaviour
{
    public AudioClip _alertSound;
    [Range(0f, 1f)]
    public float _alertVolume = 0.5f;

    private VehShip _vehicle;
    private List<WeapBullet> _alerts = new List<WeapBullet>();
    private bool _alertState;
    private AudioSource _alertSource;

    void Awake()
    {
        _vehicle = GetComponent<VehShip>();
    }

    public void AddAlert(WeapBullet bullet)
    {
        if (bullet == null || _alerts.Contains(bullet))
        {
            return;
        }
        _alerts.Add(bullet);

        if (_vehicle != null && _vehicle._isGlobalPlayer && _vehicle._voiceComputer != null)
        {
            _vehicle._voiceComputer.AddVoice(_vehicle._voiceComputer.GetVoice(AircraftVoiceComputer.VOICE_MISSILE));
        }
    }

    void Update()
    {
        _alerts.RemoveAll(bullet => !IsIncoming(bullet));

        bool dead = _vehicle != null && _vehicle.Vehicle_GetDeathStatus();
        SetAlert(_alerts.Count > 0 && !dead);
    }

    private bool IsIncoming(WeapBullet bullet)
    {
        if (bullet == null || !bullet.gameObject.activeInHierarchy)
        {
            return false;
        }
        VehicelTargetibles targetibles = bullet.Targetibles;
        return targetibles != null && targetibles.Target != null && targetibles.Target.gameObject == gameObject;
    }

    private void SetAlert(bool state)
    {
        if (state == _alertState)
        {
            return;
        }
        _alertState = state;

        if (_vehicle == null || !_vehicle._isGlobalPlayer)
        {
            return;
        }

        if (_vehicle.AircraftHud != null)
        {
            _vehicle.AircraftHud.MissileWarning = state;
        }

        if (_alertSound != null && BB_AudioSys.instance != null)
        {
            if (state)
            {
                _alertSource = BB_AudioSys.instance.Play(_alertSound, transform, _alertVolume, 1f, true, true);
            }
            else if (_alertSource != null)
            {
                Destroy(_alertSource.gameObject);
                _alertSource = null;
            }
        }
    }

    void OnDisable()
    {
        _alerts.Clear();
        SetAlert(false);
    }
}
