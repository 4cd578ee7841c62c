/*
 * A projectile fired by an Enemy that moves toward a target object and damages it on contact. Each
 * move step records the target's latest position, and if the target disappears, the bullet keeps
 * flying to that last point.
 */
using UnityEngine;
using DG.Tweening;

public class enemyBullet : abstractBullet
{
    public GameObject target;
    public Vector3 backupDestination;
    public Enemy source;
    public Vector3 dir;

    // Start is called before the first frame update
    void Start()
    {
        base.Start();
        // With no target ever set, the bullet heads for y 101 and is destroyed once y passes 100.
        backupDestination = new Vector3(0f, 101f);
        speed = defaultSpeed;
        // The bullet also dies 3 seconds after Start, whatever it hits.
        Destroy(gameObject, 3);
    }

    // Update is called once per frame
    void Update()
    {
        base.Update();
    }

    public override void move() {
        if(target != null) {
            dir = Vector3.MoveTowards(transform.position, target.transform.position, speed * Time.deltaTime);
            backupDestination = target.transform.position;
        }
        else {
            dir = Vector3.MoveTowards(transform.position, backupDestination, speed * Time.deltaTime);
        }
        dir.z = -0.3f;
        backupDestination.z = -0.3f;
        transform.position = dir;
        if(transform.position.x > 100 || transform.position.y > 100 || (target == null && transform.position == backupDestination)) {
            Destroy(gameObject);
        }
    }

    protected override void OnTriggerEnter(Collider other) {
        // Only the assigned target takes damage; other fronts or creatures it passes through are
        // ignored.
        if(other.tag == "Front" && other.gameObject.Equals(target)) {
            other.GetComponent<battleFront>().getAttacked(damage, source.rowAt);
            Destroy(gameObject);
        }
        if(other.tag == "FriendlyCreature" && other.gameObject.Equals(target)) {
            other.GetComponent<creature>().takeDamage(damage);
            Destroy(gameObject);
        }
    }
}
