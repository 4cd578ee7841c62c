/*
 * A ScriptableObject that holds the ids, level and mana requirement which
 * abstractEquipment.applyEquipmentData copies into a live equipment. It can also build its own UI
 * icon and read its skill's text.
 */
using UnityEngine;

[CreateAssetMenu (fileName ="NewCustomData", menuName = "Equipment Data")]
//stores relevant equipment related data for instantiation of an actual equipment
public class equipmentData : ScriptableObject, visible
{
    //equipment specific values
    public string id = "";
    public string skillid = "";
    public bool isFromRunic = false;
    public int level = 1;
    /// <summary>
    /// -1 leaves the equipment's or skill prefab's mana value unchanged.
    /// </summary>
    public int manaReq = -1;

    public equipmentData (string id, string skillid, bool isFromRunic = false, int level = 1, int manaReq = -1) {
        this.id = id;
        this.skillid = skillid;
        this.isFromRunic = isFromRunic;
        this.level = level;
        this.manaReq = manaReq;
    }


    public GameObject getIcon(Vector3 targetPosition, Transform parent) {
        GameObject icon = Instantiate((GameObject) Resources.Load("UIResources/icon"), targetPosition, Quaternion.identity, parent);
        icon.GetComponent<iconManager>().setIconInfo(this);
        return icon;
    }
    public string getSkillTitle() {
        // The skill's text is looked up in runicsAtlas.skillsTextAtlas by skillid and cast to
        // description.
        return ((description)runicsAtlas.skillsTextAtlas[skillid]).name;
    }
    public string getSkillSimpleDescription() {
        return ((description)runicsAtlas.skillsTextAtlas[skillid]).simple_description;
    }
}
