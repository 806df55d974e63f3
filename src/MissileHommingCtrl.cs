/*
 * A missile that each frame either steers its Rigidbody2D toward a target found by tag or, with no
 * target, moves along local down at a speed that keeps growing. Each enable resets the speed to
 * initialVelocity and starts a search. Each search drops its target after 2.5 seconds, after which
 * the missile flies straight until FindTarget is called again.
 */
using UnityEngine;
using System;
using System.Collections;
using Sirenix.OdinInspector;
using UniRx;

public class MissileHommingCtrl : MonoBehaviour
{
    public float initialVelocity;
    public float acceleration;
    public float speedRotation;

    private Rigidbody2D rg;
    private float _currentVelocity;

    [DisplayAsString]
    public Transform m_target;

    private Vector3 diff;

    private Transform thisTrans;

    [ValueDropdown("ValueTagTarget")]
    public string tagNameTarget = "Enemy";

    private string[] ValueTagTarget = new string[] { "Enemy", "Player" };

    private Vector3 direction = Vector3.down;
    private Vector3 axis = Vector3.forward;

    public float CurrentVelocity
    {
        get
        {
            return _currentVelocity;
        }
        set
        {
            _currentVelocity = value;
        }
    }

    private void OnEnable()
    {
        rg = GetComponent<Rigidbody2D>();
        FindTarget();
    }

    void Start()
    {
        thisTrans = transform;

        // EveryUpdate runs Moving every frame, and AddTo ends the subscription when this component
        // is destroyed.
        Observable.EveryUpdate().Subscribe(_ =>
        {
            if (gameObject.activeInHierarchy)
            {
                Moving();
            }
        }).AddTo(this);
    }

    private void Moving()
    {
        var dt = Time.deltaTime;
        // Without a target, speed grows by acceleration per second along local down, and the
        // homing velocity stops.
        if (m_target == null)
        {
            rg.velocity = Vector2.zero;
            CurrentVelocity += acceleration * dt;
            thisTrans.Translate(direction * CurrentVelocity * dt);
        }
        else if (m_target.gameObject.activeInHierarchy)
        {
            // Zeroing x and y keeps only the turn in the 2D plane. Slerp then covers speedRotation
            // × deltaTime of the remaining angle each frame.
            var targetRotation = Quaternion.LookRotation(m_target.position - thisTrans.position, Vector3.forward);
            targetRotation.x = 0.0f;
            targetRotation.y = 0.0f;
            thisTrans.rotation = Quaternion.Slerp(thisTrans.rotation, targetRotation, speedRotation * Time.deltaTime);

            // Negative local up is the same local down used when there is no target, so the flight
            // axis does not change between modes.
            rg.velocity = thisTrans.up * -CurrentVelocity;
        }
        else
        {
            // While the held target is inactive, every frame starts another search, and each
            // search schedules its own clear 2.5 seconds later.
            StartCoroutine(_FindNewTarget());
        }
    }

    public void FindTarget()
    {
        CurrentVelocity = initialVelocity;
        m_target = null;
        StartCoroutine(_FindNewTarget());
    }

    private IEnumerator _FindNewTarget()
    {
        // Takes whichever object FindGameObjectWithTag returns; no distances are compared.
        GameObject target = GameObject.FindGameObjectWithTag(tagNameTarget);

        if (target != null && target.gameObject.activeInHierarchy)
        {
            m_target = target.transform;
        }

        yield return new WaitForSeconds(2.5f);

        // Runs 2.5 seconds after this search, even if a later search has set another target in the
        // meantime.
        m_target = null;
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        UbhBullet bullet = GetComponent<UbhBullet>();
        // Only a DeadZone contact is handled here, and it returns the missile to the bullet pool.
        if (coll.CompareTag(TagName.DeadZone))
        {
            UbhSingletonMonoBehavior<UbhObjectPool>.instance.ReleaseBullet(bullet, false);
        }
    }
}
