using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Toast queue: each Show call adds a closure to toastSchedule. One toast is visible at a time for
/// waitFrames fixed steps, and then the next one is popped.
/// </summary>
public class PopupToast : Popup
{
    public static List<Action> toastSchedule = new List<Action>();

    public Transform styleRoot;

    private int waitFrames = 80;

    public Animator anim;

    private bool showFlag;

    private int waitFramesLeft=0;

    private static PopupToast _instance;

    public static PopupToast Instance
    {
        get
        {
            return _instance;
        }
    }


    void Start()
    {
        _instance = this;
        waitFramesLeft = 0;
    }

    public void Show(string desc,bool showNow=false,int waitFrames= 80)
    {
        toastSchedule.Add(() => {
            this.waitFrames = waitFrames;
            Show();
            styleRoot.SetAllChildInactive();
            Transform style = styleRoot.SetChildActive("info", true);
            style.FindChild("txtContent").GetComponent<Text>().text = desc;
        });
        // The first toast starts the queue; later ones wait their turn. showNow skips ahead, but
        // it shows the oldest queued entry, which is not necessarily this one.
        if(!showFlag)
        {
            showFlag = true;
            StartSchedule();
        }
        else if(showNow)
        {
            StartSchedule();
        }
        
    }
    public void Show(TypeManager.ItemType itemType,string desc, int typeId = 0, bool showNow = false, int waitFrames = 70)
    {
        toastSchedule.Add(() =>
        {
            this.waitFrames = waitFrames;
            Show();
            styleRoot.SetAllChildInactive();
            Transform style = styleRoot.SetChildActive("earn", true);
            style.FindChild("Type").transform.SetAllChildInactive();
            // Children under "Type" are named by the integer value of the ItemType.
            Transform child = style.FindChild("Type").transform.SetChildActive(((int)itemType).ToString(), true);
            // typeId must match a row in petDatas or charDatas; otherwise the Find result is null
            // and the next line throws inside the closure. A grant of every hero (typeId -1) keeps
            // the type's own icon.
            if (itemType == TypeManager.ItemType.Item_Fragment || itemType == TypeManager.ItemType.Item_pet)
            {
                PetData petData = CsvDataManager.petDatas.Find((o)=> { return o.id == typeId; });
                child.GetComponent<Image>().sprite = Resources.Load<Sprite>(petData.uiImageFilePath);
                if (child.FindChild("name"))
                {
                    child.FindChild("name").gameObject.GetComponent<Text>().text = petData.nameDisplay;
                }
            }
			if ((itemType == TypeManager.ItemType.Item_char || itemType == TypeManager.ItemType.Item_charTrial) && typeId != -1)
			{
				CharData charData = CsvDataManager.charDatas.Find((o) => { return o.charId == typeId; });
				child.GetComponent<Image>().sprite = Resources.Load<Sprite>(charData.uiName);
				if (child.FindChild("name"))
				{
					child.FindChild("name").gameObject.GetComponent<Text>().text = charData.name;
				}
			}
            style.FindChild("txtCount").GetComponent<Text>().text = desc;
        });
        if (!showFlag)
        {
            showFlag = true;
            StartSchedule();
        }
        else if(showNow)
        {
            StartSchedule();
        }
    }

    public void StartSchedule()
    {
        if (toastSchedule.Count > 0)
        {
            // Entries run oldest first, each taken off the queue before it runs. An empty queue
            // hides the popup and clears showFlag, so the next Show restarts the queue.
            Action toast = toastSchedule[0];
            toastSchedule.RemoveAt(0);
            toast();
            return;
        }
        Hide();
    }

    /// <summary>
    /// Counts fixed-update steps, not rendered frames. At Unity's default 0.02 s fixed step, 80
    /// steps last 1.6 s.
    /// </summary>
    IEnumerator DelayHide()
    {
        waitFramesLeft = waitFrames;
        while (waitFramesLeft > 0)
        {
            waitFramesLeft--;
            yield return new WaitForFixedUpdate();
        }
        StartSchedule();
    }

    /// <summary>
    /// 打开界面
    /// </summary>
    public override void Show()
    {
        // Turning the root off and on restarts it, so the show animation plays again for
        // back-to-back toasts.
        popupRoot.SetActive(false);
        popupRoot.SetActive(true);
        anim.SetTrigger("show");
        // Only one DelayHide runs at a time. A new toast during a countdown just resets
        // waitFramesLeft, which lengthens the running coroutine.
        if (waitFramesLeft <= 0)
        {
            StartCoroutine(DelayHide());
        }
        waitFramesLeft = waitFrames;

    }

    /// <summary>
    /// 隐藏界面
    /// </summary>
    public override void Hide()
    {
        showFlag = false;
        popupRoot.SetActive(false);
    }


    /// <summary>
    /// A tap moves to the next queued toast, or hides the popup when the queue is empty.
    /// </summary>
    public void Invoke_click()
    {
        StartSchedule();
    }
}
