using UnityEngine;

/// <summary>
/// Per-enemy asset. Fields marked mult scale base stats, and a value of 1 leaves a stat unchanged.
/// </summary>
[CreateAssetMenu (fileName ="NewCustomData", menuName = "Enemy Data")]
public class enemyData : ScriptableObject
{
    //mult
    public int shieldMult;

    public float range;

    //mult
    public int attackMult = 1;
    //mult
    public float healthMult = 1f;
    //mult
    public float speedMult = 1f;
    //mult and data below
    public float givenCashMult = 1f;

    public string haloTag = "";

    /// <summary>
    /// The default halo colour has alpha 0, so it is fully transparent.
    /// </summary>
    public Color haloColor = new Color(0f, 0f, 0f, 0f);
    public float haloRange;

    public int soulDrop;
    public Color EnemyColor = Color.green;
    public float scaleMult = 1f;
    public Sprite image;
    public Sprite specialImage;
    public bool isBoss;
    public int isSplitable;
    public GameObject splitInto;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
