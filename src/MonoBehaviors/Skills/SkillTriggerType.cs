/// <summary>
/// Only one trigger kind, passive, is defined.
/// </summary>
public enum SkillTriggerType
{
    passive
}
