/*
 * Marks a point the global player must reach. While enabled, each frame compares the player's
 * distance to DISTANCE_TO_REACH. The first switch to REACHED plays the optional sound, calls
 * OnReachedEvent and destroys the object. Enabled also hides or shows the point's HUD marker.
 */
using UnityEngine;
using System;

public enum NavigationPointStatusType
{
    DEFAULT,
    REACHED
}

public class NavigationPoint : MonoBehaviour
{
    public const int DISTANCE_TO_REACH = 100;
    /// <summary>
    /// Sound played by player when navigation point reached.
    /// </summary>
    public AudioClip _reachAudio;

    public Action OnReachedEvent;

    private Targetable _targetible;

    private NavigationPointStatusType _currentStatus;

    private bool _enabled = true;

    public bool Enabled
    {
        get
        {
            return _enabled;
        }
        set
        {
            _enabled = value;
            if( _targetible != null && _targetible._hudInfo != null )
            {
                // This has an effect only if Awake found a Targetable that has HUD info.
                _targetible._hudInfo.Hide = !_enabled;
            }
        }
    }

    private Player Player
    {
        get
        {
            return GameMode.instance.GlobalPlayer;
        }
    }

    public NavigationPointStatusType CurrentStatus
    {
        get
        {
            return _currentStatus;
        }
        set
        {
            // Only a real change runs OnStatusChanged, so staying in range does not trigger
            // reaching again.
            if( _currentStatus != value )
            {
                _currentStatus = value;
                OnStatusChanged( _currentStatus );
                Debug.LogError( _currentStatus );
            }
        }
    }

    #region UNITY_FUNCTIONS

    private void Awake()
    {
        _targetible = GetComponent<Targetable>();

    }

    private void Update()
    {
        if( Player == null )
        {
            return;
        }

        if( !Enabled )
        {
            return;
        }

        float distance = Vector3.Distance( Player.transform.position, transform.position );

        // At exactly 100 units the point counts as reached.
        CurrentStatus = ( distance > DISTANCE_TO_REACH ) ? NavigationPointStatusType.DEFAULT : NavigationPointStatusType.REACHED;
    }

    private void OnStatusChanged( NavigationPointStatusType status )
    {
        switch( status )
        {
            case NavigationPointStatusType.REACHED:
                ReachNavpoint();
                break;
        }
    }

    private void ReachNavpoint()
    {
        if( _reachAudio != null )
        {
            BB_AudioSys.instance.Play( _reachAudio, Camera.main.transform, 1f, 1f, true, false );
        }

        if( OnReachedEvent != null )
        {
            // NavigationPointWay.StatePoint sets this callback so that reaching the point advances
            // the path.
            OnReachedEvent();
        }
        else
        {
            Debug.LogError( "NO event callback" );
        }

        // Destroying the object ends its Update, so a point is reached at most once.
        Destroy( this.gameObject );
    }
        

    #endregion
}
