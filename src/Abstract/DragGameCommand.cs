/*
 * Lets an item icon inside a scroll view be dragged out into the world as a live copy of a prefab,
 * and undoes the drag when the copy is brought back over the list. BeginDrag on the icon dims it
 * and spawns the copy, Drag keeps the copy under the mouse, and EndDrag either consumes the icon
 * or leaves it in place. PointerEnter and PointerExit on the scroll view flip the shared usedItem
 * flag and start or stop the OnMouse coroutine. That coroutine runs on the IEnumeratorManager host
 * and restores the icon once the copy stops being force-dragged, so that host must have run Start
 * before a pointer enters the scroll view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
/// <summary>
/// Holds the drag state for one icon: the icon, the prefab it spawns, the live copy and the flag
/// that decides whether the drag uses the item up.
/// </summary>
public class DragGameCommand
{
    /// <summary>
    /// 图片
    /// </summary>
    public GameObject instance;
    /// <summary>
    /// 游戏对象
    /// </summary>
    public GameObject dragGame;
    /// <summary>
    /// 对应运行时图片
    /// </summary>
    private GameObject game;
    /// <summary>
    /// 滚动视图
    /// </summary>
    public GameObject scrollView;
    public float z;
    /// <summary>
    /// 索引
    /// </summary>
    private int index;
    /// <summary>
    /// 拖拽结束事件
    /// </summary>
    System.Action dragEnd;

    /// <summary>
    /// Handle of the running OnMouse coroutine, so PointerExit or OnMouse itself can stop it; only
    /// the most recent one is kept.
    /// </summary>
    Coroutine coroutine;
    /// <summary>
    /// True means EndDrag will consume the icon. BeginDrag and PointerExit set it true, and
    /// PointerEnter and OnMouse set it false, so the last of these before EndDrag decides.
    /// </summary>
    bool usedItem=true;

    public DragGameCommand(GameObject image, GameObject _game,int _index, System.Action _dragEnd, bool addListener=true, bool canBack=false)
    {
        instance = image;
        game = _game;
        // The icon's great-grandparent is taken as the scroll view, so the icon must sit exactly
        // three levels below it.
        scrollView = image.transform.parent.parent.parent.gameObject;

        if(addListener)AddListener();
        z = 0.3f;
        // It is assigned after AddListener, which still works because the EndDrag lambda reads the
        // field only when it fires.
        dragEnd = _dragEnd;

        // The can-back rule also reacts to a copy being dragged normally and passes forceDragging
        // on to OnMouse. The one-time rule reacts only to a force-dragged copy.
        if(canBack) AddCanBackEvent(scrollView.transform);
        else AddOneTimeEvent(scrollView.transform);
    }

    /// <summary>
    /// 给对象添加拖拽事件
    /// </summary>
    private void AddListener()
	{		
		//BeginDrag相关	
		EventTrigger trigger_began;
		trigger_began = instance.gameObject.AddComponent<EventTrigger>();

		EventTrigger.Entry entry_began = new EventTrigger.Entry();
		entry_began.eventID = EventTriggerType.BeginDrag;
		entry_began.callback.AddListener((v)=>{

            //1.创建伪图像对象	
            Image image = instance.GetComponent<Image>();
            // With raycastTarget off, pointer events during the drag fall through the icon to the
            // scroll view, which lets its PointerEnter fire. OnMouse turns it back on.
            image.raycastTarget = false;
            image.color = new Color(1, 1, 1, 0.5f); //创建一个临时game 

            // Instantiate adds a "(Clone)" suffix to the name, so the prefab's name is saved here
            // and restored below.
            string gameName = game.name;
            dragGame = GameObject.Instantiate(game);
            dragGame.GetComponent<placeableObject>().inShopOrLibrary = false;
            // OnMouse waits for this flag to become false before it treats the drag as finished.
            dragGame.GetComponent<placeableObject>().forceDragging = true;
            dragGame.name = gameName;
            //2.使伪对象跟随鼠标
            ObjFollowMouse(dragGame);
            
            //判断是否是副卡，及数据类型
            if(dragGame.GetComponent<runic>()!=null){
                dragGame.GetComponent<runic>().runicID = instance.GetComponent<runicItem>().itemInfo.runicID;
            }
            if(dragGame.GetComponent<abstractEquipment>()!=null){
                dragGame.GetComponent<abstractEquipment>().applyEquipmentData(instance.GetComponent<equipmentItem>().itemInfo);
            }
            if(dragGame.GetComponent<rune>()!=null){
                dragGame.GetComponent<rune>().runedata = instance.GetComponent<runeItem>().runeData;
            }
            // Each new drag starts out as consuming, until the pointer enters the scroll view.
            usedItem = true;
        });


		//drag相关
		EventTrigger.Entry entry_drag = new EventTrigger.Entry();
		entry_drag.eventID = EventTriggerType.Drag;
        entry_drag.callback.AddListener((v)=>{
            ObjFollowMouse(dragGame);
        });


		//EndDrag相关
		EventTrigger.Entry entry_end = new EventTrigger.Entry();
		entry_end.eventID = EventTriggerType.EndDrag;
		entry_end.callback.AddListener((v)=>{
            // dragEnd runs on every drag end, before the consume check and whether or not the item
            // is used.
            dragEnd?.Invoke();
            // usedItem is still true only if the pointer is not over the list. In that case the
            // icon is destroyed and the world copy is handed to the player.
            if(usedItem==true){
                GameObject.Destroy(instance.gameObject);
                dragGame.GetComponent<placeableObject>().acquiredByPlayer();
            }
		});

        trigger_began.triggers.Add(entry_began);
        trigger_began.triggers.Add(entry_drag);
        trigger_began.triggers.Add(entry_end);
	}

    //统一的跟随鼠标，应用于背包栏、符文栏；相关：runeGame,runic
	private void ObjFollowMouse(GameObject gameObject)
	{
        // Drag events that arrive before BeginDrag has created a copy, or after the copy was
        // destroyed, do nothing.
        if(gameObject!=null){
		    // ScreenToWorldPoint uses z as the distance in front of the camera. mousePosition has
		    // z 0, so the copy lands 21.7 units from Camera.main along the ray through the cursor.
		    gameObject.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition + new Vector3(0,0,21.7f));
        }       
	}

    public void AddCanBackEvent(Transform viewport){
         
        EventTrigger trigger_began;
        trigger_began =  viewport.gameObject.AddComponent<EventTrigger>();
        EventTrigger.Entry entry_began = new EventTrigger.Entry();
        entry_began.eventID = EventTriggerType.PointerEnter;
        entry_began.callback.RemoveAllListeners();
        entry_began.callback.AddListener((v)=>{
            if(dragGame!=null){
                placeableObject compo = dragGame.GetComponent<placeableObject>();
                // Nothing starts unless the copy is being dragged in one of the two ways, so
                // merely hovering over the list has no effect.
                if(compo.isdragging || compo.forceDragging){
                    usedItem=false;
                    // returning takes the copy's forceDragging value at the moment of entry; when
                    // it is true, OnMouse does not give a rune back to the panel.
                    this.coroutine = IEnumeratorManager.instance.StartCoroutine(OnMouse(index,compo.forceDragging));
                }
            }
        });


        EventTrigger.Entry entry_exit = new EventTrigger.Entry();
		entry_exit.eventID = EventTriggerType.PointerExit;
        entry_exit.callback.RemoveAllListeners();
        entry_exit.callback.AddListener((v)=>{
            // Leaving the list makes the drag consuming again and cancels any pending restore.
            usedItem=true;
            if(coroutine!=null)IEnumeratorManager.instance.StopCoroutine(coroutine);
        });
        
        trigger_began.triggers.Add(entry_began);
        trigger_began.triggers.Add(entry_exit);
    }

    /// <summary>
    /// 鼠标停留（移出滚动视图）
    /// </summary>
    /// <returns></returns>
    IEnumerator OnMouse(int index, bool returning=false){
        // This local is the dragged copy's placeableObject and hides the prefab field of the same
        // name.
        placeableObject game = dragGame.GetComponent<placeableObject>();
        while(true){
                // Checks every frame until the copy is no longer force-dragged while the scroll
                // view is active in the hierarchy.
                if(!game.forceDragging && scrollView.activeInHierarchy){
                    // Clearing the flag again here keeps EndDrag from consuming the icon.
                    usedItem=false;
                    //1.图片恢复原状
                    if(instance!=null)instance.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                    if(instance!=null)instance.GetComponent<Image>().raycastTarget = true;

                    //2.销毁物件
                    if (dragGame != null) { //游戏对象

                        rune getRune = dragGame.GetComponent<rune>();
                        // A rune copy is given back to the parent itemPanel's item list unless
                        // returning is set.
                        if(getRune!=null && !returning){
                            scrollView.GetComponentInParent<itemPanel>().getItem(getRune.runedata); //如果是符文的话补出来
                        }
                        
                        // Destroy takes effect at the end of the frame. After that, Unity's
                        // overloaded null check treats dragGame as null, and the guards in
                        // ObjFollowMouse and the PointerEnter handlers rely on this.
                        GameObject.Destroy(dragGame.gameObject);
                    }

                    // The coroutine stops itself after one restore, so the restore never repeats.
                    if(coroutine!=null)IEnumeratorManager.instance.StopCoroutine(coroutine);
            }
            
            // Waits one frame between checks.
            yield return 0;
            
        }
    }

    public void AddOneTimeEvent(Transform viewport){
        EventTrigger trigger_began;
        trigger_began =  viewport.gameObject.AddComponent<EventTrigger>();
        EventTrigger.Entry entry_began = new EventTrigger.Entry();
        entry_began.eventID = EventTriggerType.PointerEnter;
        entry_began.callback.RemoveAllListeners();
        entry_began.callback.AddListener((v)=>{
            // Only a force-dragged copy starts the restore. returning stays false here, so a rune
            // copy is always handed back to the panel.
            if(dragGame !=null && dragGame.GetComponent<placeableObject>().forceDragging){
                usedItem=false;
                this.coroutine = IEnumeratorManager.instance.StartCoroutine(OnMouse(index));
            }
        });


        EventTrigger.Entry entry_exit = new EventTrigger.Entry();
		entry_exit.eventID = EventTriggerType.PointerExit;
        entry_exit.callback.RemoveAllListeners();
        entry_exit.callback.AddListener((v)=>{
            usedItem=true;
            if(coroutine!=null)IEnumeratorManager.instance.StopCoroutine(coroutine);
        });
        
        trigger_began.triggers.Add(entry_began);
        trigger_began.triggers.Add(entry_exit);
    }
}

/// <summary>
/// Scene MonoBehaviour that hosts the coroutines of DragGameCommand, which cannot start them itself
/// because it is not a MonoBehaviour.
/// </summary>
public class IEnumeratorManager : MonoBehaviour
{
    /// <summary>
    /// 单例模式
    /// </summary>
    public static IEnumeratorManager instance;

    private void Start()
    {
        // Set in Start rather than Awake, so it stays null until this object's first frame; a
        // later instance overwrites an earlier one.
        instance = this;
    }
}
