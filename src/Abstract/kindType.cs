//class kinds never set kindtype, so classKind must stay first
public enum kindType
{
    classKind,
    raceKind
}
