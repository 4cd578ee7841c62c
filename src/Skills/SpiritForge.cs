/*
 * Gives the tiles left and right of the owner different stat bonuses, chosen by which side the
 * offset is on.
 */
using UnityEngine;
using UnityEngine.UI;
public class SpiritForge : skill
{
    // Start is called before the first frame update
    void Start()
    {
        xAmount = new float[] { 30, 35, 40, 45};

        // Only the two horizontal neighbours are affected.
        gridEffects = new int[,] {
            {1,0},
            {-1,0}
        };
        base.Start();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override void applyStatsBonusToGrid(baseGrid g, int magnitude, int x)
    {
        // The +1 side gets the per-level value in index 1, and the -1 side gets it in indices 0
        // and 3; at level 1 each is 0.3.
        if (x == 1)
        {
            float[] temp = new float[] {0, xAmount[level - 1]/100,0,0,0,0};
            g.editStatsBonus(temp, magnitude);
        }
        else if (x == -1)
        {
            float[] temp = new float[] { xAmount[level - 1] / 100, 0, 0, xAmount[level - 1] / 100, 0, 0 };
            g.editStatsBonus(temp, magnitude);
        }
    }
}
