/*
 * When an enemy spawns, sometimes hits it with a shot that stuns it and makes it vulnerable.
 */
using UnityEngine;
using UnityEngine.UI;
public class WebBuilding : skill
{
    // Start is called before the first frame update
    void Start()
    {

        damageBonus = new float[] { 3, 4, 5, 6 };
        xAmount = new float[] { 4, 5, 6, 7 };
        // Trigger chance in percent for non-boss enemies.
        yAmount = new float[] { 25, 30, 35, 40 };
        base.Start();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override void onEnemySpawn(Enemy e)
    {
        
        base.onEnemySpawn(e);
        // Bosses always trigger; others trigger only when a roll in 0 to 1 falls below yAmount /
        // 100, so 25 percent at level 1.
        if (e.isBoss==false&&UnityEngine.Random.Range(0f, 1f) >= yAmount[level-1]/100) {
            return;
        }
        power newPower = ScriptableObject.CreateInstance<stun>();
        // Stun and vulnerable each get 4 to 7 stacks, as separate power instances.
        newPower.stacks = (int)xAmount[level - 1];
        newPower.source = Owner;
        attackmodifier modifier = Owner.getAttackModifier();

        modifier.powerApplied.Add(newPower);

        power newpower = ScriptableObject.CreateInstance<vulnerable>();
        newpower.stacks = (int)xAmount[level - 1];
        newpower.source = Owner;
        modifier.powerApplied.Add(newpower);

        // Deals 3 to 6 times attack to the spawned enemy.
        Owner.attackAction(Owner.attack * damageBonus[level - 1], modifier, e.gameObject, false, true, false, new bulletEffect(Color.white, 5));

    }
}
