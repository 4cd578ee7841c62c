//(int)kind - 1 is the mine index for mine1..mine5; timeMine names the last mine
public enum spoilKind
{
    soul,
    mine1,
    mine2,
    mine3,
    mine4,
    mine5,
    timeMine = mine5,
    /// <summary>
    /// The alias takes no new value, so soulcrystal comes right after mine5.
    /// </summary>
    soulcrystal,
    runeEnergy
}
