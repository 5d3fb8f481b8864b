/*
 * Orbits a player vehicle taken from GameMode.instance.Targets. Each Update rebuilds the player
 * list; while the camera is enabled it picks the next player when none is followed, and otherwise
 * sets the followed vehicle's _Optimize to false. GetNextObserverPlayer skips vehicles with
 * _isGlobalPlayer and wraps the stored index, and NextPlayerTarget applies its result. LateUpdate
 * turns touch or mouse input into yaw, pitch and distance, places the camera on that orbit and
 * pulls it in when the linecast hits.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The camera orbits around the target using the MouseX and MouseY input axes
/// </summary>
public class ObserverKillCameraBehaviour : ObserverCamera
{
    public Transform target;

    public float      distance = 10.0f;
    public float      xSpeed   = 150.0f;
    public float      ySpeed   = 50.0f;
    /// <summary>
    /// Used as the linecast's layer mask, so only colliders on these layers pull the camera in.
    /// </summary>
    public LayerMask  IgnoreLayers;

    public float    yMinLimit    = -20f;
    public float    yMaxLimit    = 80f;
    public float    xMinLimit    = -360f;
    public float    xMaxLimit    = 360f;
    public float    distanceMin     = .5f;
    public float    distanceMax     = 15f;

    public Vector3  offset = new Vector3(0, 1.5f, 0);

    Vector3 position;
    Vector3 targetpos;
    Quaternion rotation;

    /// <summary>
    /// Accumulated yaw and pitch in degrees, seeded from the starting rotation.
    /// </summary>
    float x = 0.0f;
    float y = 0.0f;

    private int                _currentPlayerIndex;
    public  VehShip            _currentPlayerTarger;
    public List<VehShip>       _allPlayersList = new List<VehShip>();

    // Use this for initialization
    protected override void Start()
    {
        base.Start();

        var angles = transform.eulerAngles;
        x = angles.y;
        y = angles.x;
    }

    public bool CanEnableKillCamera()
    {
	    return GetNextObserverPlayer(false) != null;
    }

    public VehShip GetNextObserverPlayer(bool calculateNextCamera, int step = 1)
	{
		var players = new List<VehShip>();

	    foreach (var vehShip in _allPlayersList)
	    {
		    if (vehShip._isGlobalPlayer)
		    {
			    continue;
		    }

		    players.Add(vehShip);
	    }

	    var playersCount = players.Count;
		if (playersCount == 0)
	    {
		    return null;
	    }

	    if (calculateNextCamera)
	    {
		    _currentPlayerIndex += step;
	    }

	    // Example with 3 players: index 2 plus step 1 wraps to 0, and 0 with step -1 wraps to 2; a
	    // step of 5 from 0 also gives 0, since an overshoot resets to 0.
	    if (_currentPlayerIndex >= playersCount)
	    {
		    _currentPlayerIndex = 0;
	    }
	    if (_currentPlayerIndex < 0) _currentPlayerIndex = playersCount - 1;

	    var nextplayer = players[_currentPlayerIndex];

	    Debug.Log ("Observe kill camera on player: " + nextplayer.name);

	    return nextplayer;
	}

    public void NextPlayerTarget(int step = 1)
    {
	    var nextPlayer = GetNextObserverPlayer(true, step);
	    if (nextPlayer == null)
	    {
		    return;
	    }

	    SetPlayerTarget(nextPlayer);
    }

	public void SetPlayerTarget(VehShip player)
	{
		// A null player clears the target, which stops LateUpdate from moving the camera.
		target = player != null ? player.transform : null;
		_currentPlayerTarger = player;
	}

    protected override void Update()
    {
        base.Update();

        //attemp to find players
        _allPlayersList.Clear();

        // The list cleared just above is rebuilt every frame, so players added or removed in
        // GameMode show up at once.
        foreach (var target in GameMode.instance.Targets)
        {
            if (target == null)
	        {
				continue;
	        }

            var vehicle =target.GetVehicle();
            if (vehicle == null)
            {
	            continue;
            }

	        _allPlayersList.Add(vehicle);
        }

        if (Enabled)
        {
	        // A destroyed vehicle compares equal to null in Unity, so losing the target picks the
	        // next one.
	        if (_currentPlayerTarger == null)
	        {
		        NextPlayerTarget();
	        } 
			else
	        {
		        _currentPlayerTarger._Optimize = false;
	        }
	    }
    }

	private void LateUpdate()
	{
        if (!Enabled || target == null)
        {
            return;
        }

        #region pc control

        if (Application.isMobilePlatform)
        {
            if (Input.touchCount > 0)
            {
                if (Input.touchCount == 2)
                {
                    // Store both touches.
                    Touch touchZero = Input.GetTouch(0);
                    Touch touchOne = Input.GetTouch(1);

                    // Find the position in the previous frame of each touch.
                    Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
                    Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

                    // Find the magnitude of the vector (the distance) between the touches in each frame.
                    float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
                    float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

                    // Find the difference in the distances between each frame.
                    float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

                    // Example: fingers 200 pixels apart last frame and 150 now give 50, so
                    // distance grows by 10 before clamping; spreading them shrinks it.
                    distance = Mathf.Clamp(distance + deltaMagnitudeDiff * 0.2f, distanceMin, distanceMax);

                }else
                {
                    x += Input.GetTouch(0).deltaPosition.x;
                    y -= Input.GetTouch(0).deltaPosition.y;
                }

            }
        }
        else
        {
            x += Input.GetAxis("Mouse X") * xSpeed * 0.02f;
            y -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f;

            // A scroll of 0.1 moves the camera 0.5 closer, kept between distanceMin and
            // distanceMax.
            distance = Mathf.Clamp(distance - Input.GetAxis("Mouse ScrollWheel") * 5, distanceMin, distanceMax);
        }

        y = ClampAngle(y, yMinLimit, yMaxLimit);
        x = ClampAngle(x, xMinLimit, xMaxLimit);

        rotation = Quaternion.Euler(y, x, 0);

        targetpos = target.localPosition + offset;
        var rotateOrigin = new Vector3(0, 0, -distance);
        // Example: with no rotation and distance 10, the camera sits 10 units behind the centre
        // along -z.
        position = (rotation * rotateOrigin) + targetpos;

        transform.rotation = rotation;
        transform.position = position;

        RaycastHit collision;

        // The line ends 0.9 below the camera; on a hit the camera moves back along its view ray to
        // the hit distance from the centre.
        if(Physics.Linecast (targetpos, transform.position + new Vector3(0, -0.9f, 0), out collision, IgnoreLayers.value))
        {
            position = (targetpos - (rotation * Vector3.forward * collision.distance));
            
            transform.position = position;
        }

        #endregion



    }

    float sqr(float n)
    {
        return n * n;
    }

    private static float ClampAngle(float angle, float min, float max)
    {
        // One turn is added or removed at most once before the clamp; -370 becomes -10, which lies
        // inside -20 to 80.
        if (angle < -360F)
            angle += 360F;
        if (angle > 360F)
            angle -= 360F;

        return Mathf.Clamp(angle, min, max);
    }
}
