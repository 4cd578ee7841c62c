//how a power joins one of the same id already on its owner (power.stackPower, applyPower)
public enum StackType
{
    stackable,
    limited,
    unique,
    multiple
}
