/*
 * A short-lived healing area spawned by healBullet. It heals every friendly creature that enters,
 * except originalTarget, by damage and applies the modifier's powers. It destroys itself after 0.5
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class healingHitBox : healBullet
{
    public GameObject originalTarget;
    public float range;
    
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(destruct());
        // Same scale formula as damageHitBox: range 1 gives a diameter of 6.6.
        this.gameObject.transform.localScale = new Vector3(range*2*3.3f, range*2*3.3f,1f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    
    protected override void OnTriggerEnter(Collider other)
    {
        creature c = null;
        if (other.tag == "FriendlyCreature")
        {
            c     = other.GetComponent<creature>();
        }

        if (c != null && !other.gameObject.Equals(originalTarget))
        {
            applyModifier(c);
            c.heal(damage);
        }
    }

    
    IEnumerator destruct() {
        yield return new WaitForSeconds(.5f);
        Destroy(this.gameObject);
    }

    
}
