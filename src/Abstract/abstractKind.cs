/*
 * Base for races and classes. Each kind keeps a count raised by incrementCount, turns it into a
 * level through its threshold table, and exposes virtual hooks that combat and stat code call to
 * apply that level's effect. Subclasses fill kindID, kindtype, threshold and the xAmount/yAmount
 * tables before calling base Awake, which then loads the name, description and sprite and computes
 * the first level. The default hooks leave every value unchanged. The class also formats its
 * tables as highlighted text and orders kinds for display.
 */
using System.Collections.Generic;
using UnityEngine;

//种族与职业基类
public class abstractKind : ScriptableObject, visible, System.IComparable<abstractKind>
{
    /// <summary>
    /// 0 means not reached; otherwise it is the number of thresholds met in order, from 0 up to
    /// threshold.Length.
    /// </summary>
    public int kindLevel; //种族职业的发展等级
    /// <summary>
    /// Only incrementCount changes it, and that does not update kindLevel, so call
    /// calculateKindLevel afterwards.
    /// </summary>
    protected int Count; //显示的总数值量

    public Sprite kindImage; 
    public string kindName;
    public string kindID;
    public string simpleDescription;
    public string fullDescription;
    public kindType kindtype;

    public runicsAtlas atlas;

    /// <summary>
    /// Subclasses read level L's value at index L-1 (Elemental reads index L), so the table needs
    /// an entry for every reachable level.
    /// </summary>
    public float[] xAmount = new float[3]; //主要系数，注意是数组
    public float[] yAmount = new float[3];
    /// <summary>
    /// Default for subclasses that set no thresholds: counts 3, 6 and 9 give levels 1, 2 and 3.
    /// </summary>
    public int[] threshold = new int[]{3,6,9};

    public HashSet<string> uniqueRunicIDs = new HashSet<string>();


    public playerManager playermanager;
    
    public virtual GameObject getIcon(Vector3 targetPosition, Transform parent){
        //设置图标, targetPosition无意义
        GameObject icon =  GameObject.Instantiate(Resources.Load("UIResources/icon") as GameObject,parent);
        // Together with the next line this scales x and y by 8 and then divides by 7.5, a net
        // factor of about 1.067, and forces z to 1.
        icon.transform.localScale = new Vector3(icon.transform.localScale.x*8, icon.transform.localScale.y*8, icon.transform.localScale.z);
        icon.transform.localScale = new Vector3(icon.transform.localScale.x/7.5f, icon.transform.localScale.y/7.5f, 1);
        icon.GetComponent<iconManager>().setIconInfo(this);

        return icon;
    }

    protected void Awake() {
        // Both scene objects are looked up by name, so they must exist when the kind is created.
        playermanager = GameObject.Find("implicitPlayer").GetComponent<playerManager>();
        atlas = GameObject.Find("atlasManager").GetComponent<runicsAtlas>();
        // Without an atlas the method returns early, leaving the name, description, sprite and
        // kindLevel unset.
        if(atlas==null){
            gameManager.authorizePrint("atlas is null.");     
            return;
        }
        // kindID must already be set and present in the atlas table, which is why subclasses
        // assign it before calling base Awake.
        description kindDescription = (description)atlas.kindsTextAtlas[kindID];
        this.kindName = kindDescription.name;
        this.simpleDescription = kindDescription.simple_description;
        // The sprite folder depends on kindtype, so subclasses set kindtype before base Awake as
        // well.
        if(this.kindtype==kindType.classKind){
            kindImage = Resources.Load("kinds/Classes/"+kindID, typeof(Sprite)) as Sprite;
        }else{
            kindImage = Resources.Load("kinds/Races/"+kindID, typeof(Sprite)) as Sprite;
        }
        calculateKindLevel();
    }
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public abstractKind makecopy(){
        return utils.DeepCopy<abstractKind>(this);
    }

    //治疗词条
    public virtual float calculateOverhealAmount(float multipler){
		return multipler;
    }

    //对属性的加成
    public virtual float getStatsBonus(int statIndex){
        return 0;
    }

    public virtual float getStatsMult(int statIndex){
        return 1;
    }

    public virtual float[] calcSpecialAttackChance(float[] specialAttackChance){
        return specialAttackChance;
    }

    public virtual float[] calcSpecialAttackFactor(float[] specialAttackFactor){
        return specialAttackFactor;
    }

    public void calculateKindLevel(){
        int i=0;
        // Stops at the first threshold not reached. With thresholds {3,6,9} and Count 7: 7>=3 and
        // 7>=6 pass, 7<9 stops, so kindLevel is 2; Count 0 gives 0.
        for (; i < threshold.Length && Count >= threshold[i];i++);
        this.kindLevel = i;
    }

    public virtual float getSkillBoostAmount()
    {
        return 0;
    }
	//数值计算之类的
    public virtual void onDamageDealt(float amount, runic dealer=null){

    }
    public virtual void onAttackDealt(runic dealer=null){

    }
    
    public virtual void onDamageTaken(float amount){

    }
    /// <summary>
    /// Receives incoming damage; overrides return the reduced amount, while the default passes it
    /// through unchanged.
    /// </summary>
    public virtual float calculateDamageTaken(float amount){
        return amount;
    }
    public virtual void onTakeDown(bool isBoss){

    }

    public void incrementCount(){
        Count++;
    }

    public int getCount(){
        return Count;
    }

    public string parseDescription(){
        // !AMOUNT! becomes the highlighted threshold list. " !X! " and " !Y! " only match with
        // their surrounding spaces, and those spaces are replaced as well.
        var getString = simpleDescription.Replace("!AMOUNT!",getKindThresholdString(true));
        getString = getString.Replace(" !X! ", parseArray(xAmount,kindLevel));
        getString = getString.Replace(" !Y! ", parseArray(yAmount,kindLevel));
        return getString;
    }

    public virtual string getKindThresholdString(bool addHighlight=false){
        
        string text="";
        for(int i=0;i<threshold.Length;i++){     
            if(i!=0){
                text+= "/";
            }     
            // Highlights the threshold that the current level has reached; at level 0 nothing is
            // colored.
            if(addHighlight && i == kindLevel-1){
                text+="<color=#ff0000>";
            }  
            text+= threshold[i].ToString();
            if(addHighlight && i == kindLevel-1){
                text+="</color>";
            }      
        }
        return text;
    }
    public string parseArray(float[] arr,int level=0, float mult=1){
        string text="";
        for(int i=0;i<arr.Length;i++){
            if(i!=0){
                text+= "/";
            }
            // For example, xAmount {25,35,50} at level 2 gives "25/<color=#ff0000>35</color>/50";
            // mult scales each shown value.
            if(i==level-1){
                text+="<color=#ff0000>";
            }            
            text+= (arr[i]*mult).ToString();
            if(i==level-1){
                text+="</color>";
            }
        }
        return text;
    }

    public virtual abstractAbility getCorrespondingAbility(){
        return null;
    }

    /// <summary>
    /// Overrides change entries of the passed array in place and return that same array.
    /// </summary>
    public virtual float[] calcGlobalStatsBonus(float[] stats){
        return stats;
    }
    public virtual float[] calcGlobalStatsMult(float[] stats){
        return stats;
    }

    /// <summary>
    /// Returning true claims the sub-text label; the default declines it.
    /// </summary>
    public virtual bool needSubText(TMPro.TextMeshProUGUI subText){
        return false;
    }

    public virtual void endOfSecond(){}

    public virtual float getHaste(){
        return 0;
    }

    /// <summary>
    /// Subclasses may redefine activation; by default any level of 1 or more counts as active.
    /// </summary>
    public virtual bool activated(){
        return kindLevel>=1;
    }

    /// <summary>
    /// Sorts in descending order: activated kinds first, then higher Count, then higher kindLevel,
    /// then kindID in reverse string order. Negating each CompareTo flips its ascending order; for
    /// the bool, false &lt; true, so active kinds come first.
    /// </summary>
    public int CompareTo(abstractKind other)
    {   
        //1.已经激活的优先
        if (this.activated() != other.activated())
            return -this.activated().CompareTo(other.activated()) ;
        //2.卡牌数量多的优先
        if(this.Count != other.Count)
            return -this.Count.CompareTo(other.Count); 
        //3.激活等级高的优先
        if(this.kindLevel != other.kindLevel)
            return -this.kindLevel.CompareTo(other.kindLevel);
        //4.按ID排序
        return -this.kindID.CompareTo(other.kindID);
    }
}
