using UnityEngine;

//how a bullet looks and travels; serializable so the bullet prefab's copy carries it
[System.Serializable]
public class bulletEffect
{
    public Color trailColor;
    public float bulletSpeed;
    public Sprite effectImage;
    public bulletMoveType movetype;

    //8 is the normal attack speed the skills give their own bullets
    public bulletEffect(Color trailColor, float bulletSpeed = 8, Sprite effectImage = null, bulletMoveType movetype = bulletMoveType.moveTowards)
    {
        this.trailColor = trailColor;
        this.bulletSpeed = bulletSpeed;
        this.effectImage = effectImage;
        this.movetype = movetype;
    }
}
