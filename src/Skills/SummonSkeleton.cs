/*
 * On activation, spawns skeleton puppets at random spots, with attack and health taken from the
 * owner.
 */
using UnityEngine;
using UnityEngine.UI;
public class SummonSkeleton: skill
{
    /// <summary>
    /// Prefab holding the puppet component.
    /// </summary>
    public GameObject puppet;

    // Start is called before the first frame update
    void Start()
    {
        damageBonus = new float[] { 1, 1.2f, 1.4f, 1.6f};
        healBonus = new float[] { 1, 2, 3, 4};
        xAmount = new float[] { 1, 2, 3, 4};

        base.Start();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override void activate()
    {

        // Stats and owner are written to the prefab's own component before any Instantiate call.
        puppet pup = puppet.GetComponent<puppet>();
        // Attack ranges from 1 to 1.6 times, and health from 1 to 4 times, the owner's values.
        pup.attack = Owner.attack * damageBonus[level - 1];
        pup.health = Owner.health * healBonus[level - 1];
        pup.Owner = Owner;

        if (pup.puppetSprite != null) {
            pup.puppetSprite.sprite = Resources.Load("otherImages/Skeleton", typeof(Sprite)) as Sprite;
            
        }
        // Spawns 1 to 4 puppets, with x in 1 to 17.4 and y in -8.65 to 8.65.
        for (int i = 0; i < xAmount[level-1];i++) {
            Instantiate(puppet, new Vector3(UnityEngine.Random.Range(1, 17.4f), UnityEngine.Random.Range(-8.65f, 8.65f), -0.3f), Quaternion.identity);
        }
        
    }
}
