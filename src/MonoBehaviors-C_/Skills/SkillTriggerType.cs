public enum SkillTriggerType
{
    passive
}
