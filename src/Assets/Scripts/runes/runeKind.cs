//runeData picks one with (runeKind)Random.Range(0,3)
public enum runeKind
{
    Might,
    Resolution,
    Wisdom
}
