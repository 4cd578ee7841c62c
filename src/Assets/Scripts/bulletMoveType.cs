/// <summary>
/// The ways a bullet travels, held in bulletEffect.movetype, whose constructor defaults to
/// moveTowards.
/// </summary>
public enum bulletMoveType
{
    moveTowards,
    instantArrive,
    projectile
}
