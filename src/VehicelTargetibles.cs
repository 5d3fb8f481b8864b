/*
 * Tracks one vehicle's lock-on progress against one target. The owner calls Update each frame, and
 * progress climbs until it reaches 1. At that point the Locked flag is set, the vehicle is
 * notified once, and a highlight flashes and fades. A smoothed copy of the progress is kept for
 * display.
 */
using UnityEngine;
using System;


[Serializable]
public class  VehicelTargetibles
{
	public VehShip Vehicle;
	[SerializeField]
	private Targetable target;
	[SerializeField]
	private bool locked;

    float _lockProcessRef;

    public float _distanceDot;
    public float _distanceToTarget;

    float lockProcess;

    float LockProcessSmooth;
    protected float LockSpeed;

    float _targetHLightning = 0.0f;





    
    public VehicelTargetibles(VehShip v, Targetable t, float lockSpeed = 0.1f)
    {
        Vehicle = v;
        Target = t;
        LockSpeed = lockSpeed;

        
            


    }

    public Targetable Target
    {
        get { return target; }
        set { target = value; }
    }

    public bool Locked
    {
        get { return locked; }
        set { locked = value; }
    }

    /// <summary>
    /// Clamped to 0..1. The lock fires on the first write that reaches 1 while unlocked, so
    /// clearing Locked from outside lets the next Update fire it again.
    /// </summary>
    protected float LockProcess
    {
        get { return lockProcess; }
        set 
        {
            lockProcess = Mathf.Clamp(value,0.0f,1.0f);

            if (lockProcess >= 1.0f && !Locked)
            {
                Locked = true;
                if (Vehicle != null)
                {
                    Vehicle.OnTargetLock();
                }

                _targetHLightning = 1.0f;

            }
        }
    }




    public void Update()
    {
         // Smoothing time is 10 × LockSpeed, which is 1 second at the default 0.1.
         LockProcessSmooth = Mathf.SmoothDamp(LockProcessSmooth, LockProcess,  ref _lockProcessRef, 10.0f*LockSpeed);


        if (!Locked)
        {
            
            // At the default speed of 0.1 this adds 10 per second, so a lock completes in about
            // 0.1 s.
            LockProcess += LockSpeed * 100.0f * Time.deltaTime;
        }
        else
        {
            if (_targetHLightning > 0.0f)
            {
                 // Fades from 1 in about 0.2 s and may stop slightly below zero.
                 _targetHLightning -= Time.deltaTime*5.0f;
            }
        }

    }


    public float GetLockProcentSmoothed()
    {
        return LockProcessSmooth;
    }

    public float GetLockProcent()
    {
        return LockProcess;
    }

    public bool GetLockedStatus()
    {
        return Locked;
    }

    public float GetTargetHighlight()
    {
        return _targetHLightning;
    }





    
}
