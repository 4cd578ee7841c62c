/*
 * Holds the front's durability, clamped to the range 0..maxDurability. getAttacked lowers it,
 * repair raises it, restore refills it, and getEffectivity reports whether any durability remains.
 */
using UnityEngine;

//前线, 敌人在这里停下攻击, 耐久为0后敌人继续前进
public class battleFront : MonoBehaviour
{
    public float maxDurability = 100f;
    public float durability = 100f;

    public void getAttacked(float damage, int row)
    {
        // Damage of 30 against durability 20 leaves 0, not -10.
        durability = Mathf.Max(durability - damage, 0);
    }

    public bool getEffectivity()
    {
        return durability > 0;
    }

    public void repair(float amount)
    {
        durability = Mathf.Min(durability + amount, maxDurability);
    }

    public void restore()
    {
        durability = maxDurability;
    }
}
