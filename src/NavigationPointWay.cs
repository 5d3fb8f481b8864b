/*
 * Leads the player through an ordered list of NavigationPoints, enabling one at a time. Each
 * reached point's callback counts it and enables the next. After the last point, all points are
 * hidden and OnAllPathReachedEvent fires once.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

[Serializable]
public class NavigationPointWay
{
    public List<NavigationPoint> _navigationPoints;
    /// <summary>
    /// Occurs when all navigation points reached.
    /// </summary>
    public Action OnAllPathReachedEvent;

    private bool _completed;
    private int _reachedPoints;

    /// <summary>
    /// Initializes. Hide all nav points and state first point after.
    /// </summary>
    public void Initialization()
    {
        HideAllWaypoints();
        StatePoint( 0, true );
    }
    /// <summary>
    /// Handles points resching.
    /// </summary>
    public void OnReachedEvent()
    {    
        _reachedPoints++;
        Debug.Log( "OK "+ _reachedPoints + " / " + _navigationPoints.Count );
        // With 3 points, the third callback brings the count to 3 and ends the path. The
        // _completed flag prevents a repeat completion.
        if( _reachedPoints >= _navigationPoints.Count )
        {
            if( _completed )
            {
                return;
            }

            HideAllWaypoints();
            //can be null on finish
            if( OnAllPathReachedEvent != null )
            {
                OnAllPathReachedEvent();
            }

            _completed = true;
        }
        else
        {
            StatePoint( _reachedPoints, true );
        }

    }

    public void HideAllWaypoints()
    {

        foreach( NavigationPoint _point in _navigationPoints )
        {
            if( _point != null )
            {
                _point.Enabled = false;
            }
        }
    }

    private void StatePoint( int index = 0, bool state = true )
    {
        // The index must be within the list, and null entries are skipped.
        NavigationPoint _point = _navigationPoints[index];
        if( _point != null )
        {
            _point.Enabled = state;
            // Wires the point to this path so that reaching it advances the count and enables the
            // next point.
            _point.OnReachedEvent = OnReachedEvent;
        }
    }

}
