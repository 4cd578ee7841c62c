using System.Collections.Generic;

//the player's save (written and read with JsonUtility by playerManager)
[System.Serializable]
public class playerData
{
    public float souls;
    public float[] mines;
    public int[] techtree;
    public int miningAbility;
    public List<runeData> ownedRunes;
    public float runeEnergy;
    public float timeFlask;
    public float enemyShards;
}
