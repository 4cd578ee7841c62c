//one player level: the chance (in percent) to draw each tier 1..5, and the XP needed for the next level
[System.Serializable]
public class levelData
{
    public float[] chance;
    public float xpToNext;
}
