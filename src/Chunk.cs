/*
 * Debris piece built on the damage-driven part logic. Its damage rises by 0.2 per second, so its
 * effects and parts trigger in turn as thresholds are reached, and the whole GameObject is
 * destroyed after _delaytime seconds. The first collision spawns a water or generic impact effect
 * and removes the piece if that effect exists. PushOnInit applies the torque and local push at
 * start.
 */
using UnityEngine;

public class Chunk  : BB_Distruction_Base {

    public Vector3 RigidForce;
    public Vector3 RigidPush;

    public GameObject _BulletEndEffect;
    public GameObject _BulletWaterEndEffect;
    bool ForceRotate = true;
    public float _delaytime = 10.0f;
    public bool PushOnInit;
    bool _collided;

	void Start()
    {
        if(PushOnInit)
        {
            Push(RigidPush, RigidForce);
        }
	}

    public void Push(Vector3 forcePush, Vector3 forceRot)
    {
        rigidbody.AddTorque(forceRot);
        rigidbody.AddRelativeForce(forcePush);
    }

    void OnCollisionEnter(Collision collider)
    {
        if (collider.gameObject == null)
        {
            return;
        }
        // Only the first collision counts. The flag is set even when no effect spawned, so later
        // hits are ignored.
        if(_collided)
        {
            return;
        }

        bool rm = false;

        switch (collider.gameObject.tag)
        {
            case "Water":
                if (_BulletWaterEndEffect!= null)
                {
                    // The water effect gets a fixed -90 degree tilt on x instead of the piece's
                    // rotation.
                    Instantiate(_BulletWaterEndEffect, transform.position, Quaternion.Euler(new Vector3(-90, 0, 0)));
                    rm = true;
                }
                break;
            default:
                if (_BulletEndEffect != null)
                {
                    Instantiate(_BulletEndEffect, transform.position, transform.rotation);
                    rm = true;
                }
                break;
        }

        _collided = true;


        if (rm)
        {
            Remove();
        }
    }
	void Update()
    {
        // Starting from 0, the damage reaches 0.5 after 2.5 s and 1 after 5 s, where the clamp
        // holds it. Every entry is re-checked each frame.
        SetDistruction(GetDistruction() + 0.2f * Time.deltaTime);

        _delaytime -= Time.deltaTime;

        // The countdown removes the piece even if it never collided.
        if(_delaytime <= 0.0f)
        {
            Remove();
        }
    }

    void Remove()
    {
        Destroy(this.gameObject);
    }
}
