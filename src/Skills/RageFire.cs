/*
 * Makes the owner's attacks apply burn and sets explodeOnBurntTarget to 1.5 on the attack
 * modifier.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class RageFire : skill
{
    // Start is called before the first frame update
    void Start()
    {
        damageBonus = new float[] { 0.3f, 0.4f, 0.5f, 0.6f };
        base.Start();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override List<power> getPowerInAttack()
    {
        List<power> res = new List<power>();

        power newPower = ScriptableObject.CreateInstance<burn>();
        // Burn stacks are the per-level fraction of attack, raised by the owner's skill boost and
        // truncated; at level 1 with attack 100 and no boost this gives 30.
        newPower.stacks = (int)(damageBonus[level-1]*Owner.attack*(1+ Owner.getSkillBoost()/250));
        // A fresh burn instance is made for each attack.
        newPower.source = Owner;
        res.Add(newPower);
        return res;
    }

    public override attackmodifier editModifier(attackmodifier modifier)
    {
        // Set before calling the base so the burn from getPowerInAttack is added to the same
        // modifier.
        modifier.explodeOnBurntTarget = 1.5f;
        modifier = base.editModifier(modifier);   
        return modifier;
    }
    public override bulletEffect getBulletEffect()
    {
        return new bulletEffect(Color.red, 8);
    }
}
