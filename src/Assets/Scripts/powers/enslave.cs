/*
 * A stackable debuff whose stacks are a percent chance that the dying owner comes back as a
 * puppet. The puppet appears at the owner's position with its attack, max health, sprite and
 * scale, and fights for this power's source.
 */
using UnityEngine;

public class enslave : power
{    public GameObject puppet;
    void Awake()
    {
        id = "Enslave";
        base.Awake();
        isDebuff = true;
        stacktype = StackType.stackable;
    }
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override void triggerOnDeath() {
        // A float draw in [0,100], so 30 stacks spawn a puppet on draws below 30, about a 30%
        // chance.
        float appeared = Random.Range(0,100f);
        gameManager.authorizePrint(appeared.ToString()+ "   " + stacks.ToString());
        if(appeared >= stacks) {
            return;
        }
        this.puppet = Resources.Load("otherPrefabs/Puppet") as GameObject;
        // Assumes the owner is an Enemy; casting any other creature throws InvalidCastException.
        Enemy owner_ = (Enemy) owner;
        puppet puppetComponent = puppet.GetComponent<puppet>();
        // These values are written onto the loaded prefab before Instantiate, so the new instance
        // copies them, and puppet.Start then fills currentHealth from health.
        puppetComponent.attack = owner_.attack;
        puppetComponent.health = owner_.health;
        puppetComponent.Owner = source;
        if(puppetComponent.puppetSprite != null) {
            puppetComponent.puppetSprite.sprite = owner_.enemyImage.sprite;
        }
        GameObject puppet_ = Instantiate(this.puppet, owner_.gameObject.transform.position, Quaternion.identity);
        if(owner_.enemydata.scaleMult != 1f) {
            puppet_.transform.localScale = new Vector3(puppet_.transform.localScale.x * owner_.enemydata.scaleMult, puppet_.transform.localScale.y * owner_.enemydata.scaleMult, puppet_.transform.localScale.z * owner_.enemydata.scaleMult);
        }
    }
}
