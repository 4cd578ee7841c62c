/*
 * A short-lived explosion area spawned by bullets. It scales to its range, takes a faint tint from
 * the bullet effect, and damages every enemy that enters except originalTarget, which the spawning
 * bullet already hit. It destroys itself 0.5 seconds after Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class damageHitBox : bullet
{
    public GameObject originalTarget;
    public float range;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(destruct());
        // Diameter is range × 2 × 3.3, so a range of 2 gives a scale of 13.2.
        this.gameObject.transform.localScale = new Vector3(range*2*3.3f, range*2*3.3f,1f);
        if (bulleteffect != null)
        {
            Color c = bulleteffect.trailColor;
            // An alpha of 45/255 keeps the area see-through.
            c.a                                        = 45f / 255f;
            GetComponentInChildren<SpriteRenderer>().color = c;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
    protected override void OnTriggerEnter(Collider other)
    {
        Enemy e = null;
        if (other.tag == "Enemy")
        {
            e     = other.GetComponent<Enemy>();
        }
        if (e != null && !e.gameObject.Equals(originalTarget))
        {
            applyNonPowerModifier();
            applyModifier(e);
            e.takeDamage(damage, source);
        }
    }
    
    IEnumerator destruct() {
        yield return new WaitForSeconds(.5f);
        Destroy(this.gameObject);
    }
}
