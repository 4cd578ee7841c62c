using System.Collections.Generic;

//the player's save (written and read with JsonUtility by playerManager)
[System.Serializable]
public class playerData
{
    public float souls;
    public float[] mines = new float[5];
    public int[] techtree = new int[0];
    public int miningAbility = 1;
    public List<runeData> ownedRunes = new List<runeData>();
    public float runeEnergy;
    public float timeFlask;
    public float enemyShards;
}
