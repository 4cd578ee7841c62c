/*
 * Fills an info panel for an enemy type by combining its enemyData sprite and multipliers, the
 * current wave's base attack and health, and a text entry looked up by the enemy's name.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class enemyInfo: MonoBehaviour
{
    public Image enemyImage;
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI attackText;
    public TextMeshProUGUI healthText;
    public TextMeshProUGUI speedText;
    public TextMeshProUGUI descriptionText;

    public Enemy e;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void initialize(Enemy e, waveManager w)
    {
        // The text atlas is keyed by the enemy object's name.
        description enemydescription = (description)runicsAtlas.enemyTextAtlas[e.name];
        this.enemyImage.sprite = e.enemydata.image;
        this.enemyImage.color = e.enemydata.EnemyColor;
        // The image size scales with scaleMult and is halved.
        enemyImage.gameObject.transform.localScale = new Vector3(0.064f * e.enemydata.scaleMult / 2f, 0.08f * e.enemydata.scaleMult / 2f, enemyImage.gameObject.transform.localScale.z);
        this.nameText.text = enemydescription.name;
        // Shown attack and health are the wave base times the enemy multiplier: waveAttack 10 with
        // attackMult 1.5 shows 15. Speed shows the multiplier alone.
        this.attackText.text = utils.floatToStr(w.waveAttack * e.enemydata.attackMult, true, true);
        this.healthText.text = utils.floatToStr(w.waveHealth * e.enemydata.healthMult, true, true);
        this.speedText.text = utils.floatToStr(e.enemydata.speedMult, true, true);
        this.descriptionText.text = enemydescription.simple_description;
        this.e = e;
    }

    /// <summary>
    /// Re-runs initialize with the enemy stored by an earlier call, for example when the wave
    /// changes, and logs an error if none was stored.
    /// </summary>
    public void initialize(waveManager w)
    {
        if(e != null)
        {
            initialize(e, w);
            return;
        }
        Debug.LogError("error: enemy info not initialized properly.");
    }
}
