/*
 * On activation, adds focus stacks to every runic on the owner's tile and the eight tiles around
 * it.
 */
using UnityEngine;
using UnityEngine.UI;
public class Howl : skill
{
    // Start is called before the first frame update
    void Start()
    {
        // Focus stacks per level, 3 to 6.
        xAmount = new float[] { 3,4,5,6 };

        // A 3 by 3 block of offsets, with {0,0} the owner's own tile.
        gridEffects = new int[,] {
            {1,0},
            {-1,0},
            {1,1},
            {-1,-1},
            {0,1},
            {0,-1},
            {1,-1},
            {-1,1},
            {0,0}
        };

        base.Start();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void activate()
    {
        for (int i = 0; i < gridEffects.GetLength(0);i++) {
            int[] position = new int[] { gridEffects[i, 0], gridEffects[i, 1] };
            int[] baseposition = new int[] { Owner.placedgrid.x, Owner.placedgrid.y };
            int[] finalPosition = utils.calculateEffectGrid(position, baseposition);
            // The target must be on the board, occupied, and hold a runic; other placed objects
            // are skipped.
            if (finalPosition[0]!=-1&&finalPosition[1]!=-1 && gamemanager.friendlyGrids[finalPosition[0], finalPosition[1]].placedObject != null && gamemanager.friendlyGrids[finalPosition[0], finalPosition[1]].placedObject is runic) {
                // Each target gets its own focus instance; at level 2 it carries 4 stacks.
                power newPower = ScriptableObject.CreateInstance<focus>();

                newPower.stacks = (int)xAmount[level - 1];
                ((runic) gamemanager.friendlyGrids[finalPosition[0], finalPosition[1]].placedObject).applyPower(newPower);
            }
        }
    }
}
