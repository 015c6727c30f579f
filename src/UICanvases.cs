/*
 * Turns taps and drags from the menu and in-game canvases into changes on shared static state,
 * mostly fields of GameUI, and into calls to the purchase, networking, localization and saving
 * services. Most handlers play a click sound, write a selected id, setting or store page, and
 * switch screens through GameUI.setState. Popups open through GameUI.setOverlay and close through
 * removeOverlay or a Popup's Hide. Buying is split in two steps: an opening handler checks coins,
 * fills a popup and records the pending item in popupType or tempPetID, and a finish handler
 * checks the price again before spending. Static press flags and frame counters keep on-screen
 * button state for other code to poll.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.UI;

public class UICanvases : MonoBehaviour
{
    /// <summary>
    /// Indexed by character id, like the two image arrays below; btnChar reads all three with the
    /// same id, so with eight entries only ids 0 to 7 are valid.
    /// </summary>
    public GameObject[]         m_btnPlayerSelectList = new GameObject[8];
    /// <summary>
    /// Its sprite is copied onto a character button when that button becomes the selected one; only
    /// the sprite field is read.
    /// </summary>
    public Image[]              m_btnPlayerSelectImage = new Image[8];
    /// <summary>
    /// Its sprite is put back on the previously selected character button when another character is
    /// picked.
    /// </summary>
    public Image[]              m_btnPlayerNormalImage = new Image[8];

    public  GameObject[]        skillType;
    public  GameObject[]        playerDisplay;
    public  GameObject[]        btnList;
    /// <summary>
    /// Together with m_lastSelectPlayerId this tracks the button btnChar highlighted last; -1 and
    /// null mean nothing is highlighted yet, so the first btnChar call skips the un-highlight step.
    /// </summary>
    private Button              m_lastSelectPlayerBtn;
    private int                 m_lastSelectPlayerId = -1;
    public  GameObject          objCharSelect;

    private GameObject[]        skillSlot = new GameObject[6];

    /// <summary>
    /// Held-state flags for on-screen buttons: the matching press handler sets each one to true and
    /// its release handler sets it to false. They are static so other code can poll them without a
    /// reference to a canvas.
    /// </summary>
    public static bool          isPressA;
    public static bool          isPressB;
    public static bool          isPressX;
    public static bool          isPressY;
    public static bool          isPressPlus;
    /// <summary>
    /// Set by btnDialogOK and not cleared anywhere in this class, so whatever reads it must reset
    /// it.
    /// </summary>
    public static bool          isPressOK;
    /// <summary>
    /// Holds the Common.FrameCount value from when the play or multi button went down, and 0 while
    /// it is up, so 0 also means "not held".
    /// </summary>
    public static int           pressPlayFrame;
    public static int           pressMultiFrame;

    /// <summary>
    /// Names the upgrade the open popup is for: 0, 1 or 2 from btnBuy, and reset to 0 by
    /// btnCharBuy. btnBuyFinish reads it back to price and apply the same upgrade.
    /// </summary>
    private int                 popupType;
    /// <summary>
    /// Pet id waiting for a confirmed unlock, or -1 when the pending unlock is a character;
    /// btnCharBuyFinish branches on its sign.
    /// </summary>
    private int                 tempPetID = -1;

    /// <summary>
    /// Set in Start by each canvas whose object name lacks both the pause and popup markers; if
    /// several such canvases start, the last one to run wins.
    /// </summary>
    public static UICanvases    instance;
    /// <summary>
    /// Blocks repeated taps on btnPurchaseContinue after the first one; nothing in this class sets
    /// it back to false.
    /// </summary>
    public bool                 isBlockBtnContinueBuy;

    public static bool          isShopBackToTitle;
    /// <summary>
    /// Screen state that btnShopBack returns to. Each handler here that switches to ST_SHOP writes
    /// it first; if none has, it keeps the int default of 0.
    /// </summary>
    public static int           shopBackUI;
    
    void Start()
    {
        // Pause and popup canvases carry this component too; leaving them out keeps instance, and
        // so getTransform, on the main canvas.
        if(!gameObject.name.Contains("uiPause") && !gameObject.name.Contains("uiPopup"))
        {
            UICanvases.instance = this;
        }
    }

    public static Transform getTransform()
    {
        // Valid only after a qualifying canvas has run Start, because instance stays null until
        // then.
        return UICanvases.instance.transform;
    }
    
    public void btnRankings()
    {
        Common.PlayForcedSound("click");
        GameUI.setState(GameUI.ST_RANKING);
    }

    public void btnCountry()
    {
        Common.PlayForcedSound("click");
        GameUI.setState(GameUI.ST_COUNTRY);
    }

    public void btnBackRanking()
    {
        Common.PlayForcedSound("click");
        GameUI.setState(GameUI.ST_TITLE);
    }

    /// <summary>
    /// Going back from the country list leads to rankings, not to the title screen.
    /// </summary>
    public void btnBackCountry()
    {
        Common.PlayForcedSound("click");
        GameUI.setState(GameUI.ST_RANKING);
    }

    public void btnFlag()
    {
        Common.PlayForcedSound("click");
        // name is this component's GameObject name, so each flag button's object must carry the
        // name that should become myCountry; it is saved before returning to rankings.
        GameUI.myCountry = name;
        GameUI.saveRecord();
        GameUI.setState(GameUI.ST_RANKING);
    }
    public void BtnQuest1()
    {
    }
    public void BtnQuest2()
    {
    }
    public void BtnQuest3()
    {
    }

    public void btnOKPopup()
    {
        // Acts only while the lobby-disconnect state is shown; in any other state the OK press
        // does nothing.
        if (GameUI.state == GameUI.ST_DISCONNECTLOBBY)
        {
            PhotonMenu.getInstance().Disconnect();
            // Sets the same 30-count blockButtonCount used by btnPurchaseFailYes and btnOpenTask
            // before changing state.
            GameUI.blockButtonCount = 30;
            // Overlays that sit under a Popup close through its Hide; bare overlays are destroyed
            // outright. btnYesPopup, btnNoPopup and btnPurchasePopupNo make the same choice.
            if (GameUI.objOverlay && GameUI.objOverlay.GetComponentInParent<Popup>())
            {
                GameUI.objOverlay.GetComponentInParent<Popup>().Hide();
            }
            else
            {
                Destroy(GameUI.objOverlay);
            }
            GameUI.setState(GameUI.ST_TITLE);
        }
    }

    public void btnYesPopup()
    {
        // Yes leads to rating only while the title screen is up; in other states the press does
        // nothing.
        if (GameUI.state == GameUI.ST_TITLE)
        {
            if (GameUI.objOverlay && GameUI.objOverlay.GetComponentInParent<Popup>())
            {
                GameUI.objOverlay.GetComponentInParent<Popup>().Hide();
            }
            else
            {
                Destroy(GameUI.objOverlay);
            }
            GameUI.doRate();
        }
    }
    public void btnNoPopup()
    {
        
        // Unlike btnOKPopup and btnYesPopup, this closes the overlay in any state.
        if (GameUI.objOverlay && GameUI.objOverlay.GetComponentInParent<Popup>())
        {
            GameUI.objOverlay.GetComponentInParent<Popup>().Hide();
        }
        else
        {
            Destroy(GameUI.objOverlay);
        }
    }

    public void btnBackMulti()
    {
        // Leaves the network session first, then destroys the current UI root and returns to the
        // lobby state.
        PhotonMenu.getInstance().Disconnect();
        Destroy(GameUI.objUI);
        Common.PlayForcedSound("click");
        GameUI.setState(GameUI.ST_LOBBY);
    }

    public void btnLeft()
    {
        // The click plays only after the current state has run more than 10 frames, so calls in a
        // screen's first 10 frames stay silent. Every option handler below uses the same guard.
        if (GameUI.stateFrame > 10)
        {
            Common.PlayForcedSound("click");
        }

        // The highlight is drawn by swapping sprites loaded from Resources: the chosen button gets
        // the yellow sprite and its siblings the beige one. Child names must match exactly, or
        // Find returns null.
        transform.Find("btnLeft").GetComponent<Image>().sprite = Resources.Load("btnyellowsquare", typeof(Sprite)) as Sprite;
        transform.Find("btnRight").GetComponent<Image>().sprite = Resources.Load("btnbeige", typeof(Sprite)) as Sprite;

        // Control direction is -1 for left and 1 for right.
        GameUI.controlDirX = -1;
    }

    public void btnRight()
    {
        if (GameUI.stateFrame > 10)
        {
            Common.PlayForcedSound("click");
        }

        transform.Find("btnLeft").GetComponent<Image>().sprite = Resources.Load("btnbeige", typeof(Sprite)) as Sprite;
        transform.Find("btnRight").GetComponent<Image>().sprite = Resources.Load("btnyellowsquare", typeof(Sprite)) as Sprite;

        GameUI.controlDirX = 1;

    }

    public void btnSensitivity1()
    {
        if (GameUI.stateFrame > 10)
        {
            Common.PlayForcedSound("click");
        }

        transform.Find("btnSensitivity1").GetComponent<Image>().sprite = Resources.Load("btnyellowsquare", typeof(Sprite)) as Sprite;
        transform.Find("btnSensitivity2").GetComponent<Image>().sprite = Resources.Load("btnbeige", typeof(Sprite)) as Sprite;
        transform.Find("btnSensitivity3").GetComponent<Image>().sprite = Resources.Load("btnbeige", typeof(Sprite)) as Sprite;

        // The three sensitivity buttons map to multipliers 1, 1.5 and 2.
        GameUI.sensitivity = 1;
    }


    public void btnSensitivity2()
    {
        if (GameUI.stateFrame > 10)
        {
            Common.PlayForcedSound("click");
        }

        transform.Find("btnSensitivity1").GetComponent<Image>().sprite = Resources.Load("btnbeige", typeof(Sprite)) as Sprite;
        transform.Find("btnSensitivity2").GetComponent<Image>().sprite = Resources.Load("btnyellowsquare", typeof(Sprite)) as Sprite;
        transform.Find("btnSensitivity3").GetComponent<Image>().sprite = Resources.Load("btnbeige", typeof(Sprite)) as Sprite;
        Common.PlayForcedSound("click");

        GameUI.sensitivity = 1.5f;
    }

    public void btnSensitivity3()
    {
        if (GameUI.stateFrame > 10)
        {
            Common.PlayForcedSound("click");
        }

        transform.Find("btnSensitivity1").GetComponent<Image>().sprite = Resources.Load("btnbeige", typeof(Sprite)) as Sprite;
        transform.Find("btnSensitivity2").GetComponent<Image>().sprite = Resources.Load("btnbeige", typeof(Sprite)) as Sprite;
        transform.Find("btnSensitivity3").GetComponent<Image>().sprite = Resources.Load("btnyellowsquare", typeof(Sprite)) as Sprite;
        Common.PlayForcedSound("click");
        GameUI.sensitivity = 2;
    }

    public void btnEnd(int quest)
    {
      
    }

    public void btnFinish(int endId)
    {
        Common.PlayForcedSound("click");

        // Multiplayer goes back to the lobby; single player calls
        // MenuController_Stage.ReInit(true) before showing stage select.
        if (GameUI.isMulti)
        {
            GameUI.setState(GameUI.ST_LOBBY);

        }
        else
        {
            MenuController_Stage.ReInit(true);
            GameUI.setState(GameUI.ST_STAGESELECT);
        }
    }
    
    public void btnSecret()
    {
    }

    public void btnEarn()
    {
        Common.PlayForcedSound("click");
        GameUI.CustomLog("btnEarnContinue");
        GameUI.showContinueAd();
    }
    
    public void btnContinue()
    {
    }

    public void btnContinueWhoopsCancel()
    {
    }

    public void btnDontContinue()
    {
    }

    public void btnPurchaseContinue()
    {
        // After the first tap starts a continue purchase, later taps return here before any sound
        // or request.
        if (isBlockBtnContinueBuy)
        {
            return;
        }
        Common.PlayForcedSound("click");
        isBlockBtnContinueBuy = true;
        // Shows the connecting popup before handing the continue product id to PurchaseManager.
        transform.Find("popupConnecting").gameObject.SetActive(true);
        PurchaseManager.Instance.Purchase("toonshooters2continue1");
        GameUI.CustomLog("btnPurchaseContinue");
    }

    public void btnPurchaseContinueFail()
    {
        transform.Find("popupFinish").gameObject.SetActive(false);
        transform.Find("popupwhoops").gameObject.SetActive(false);
        // Closes both result popups and moves controller focus to the decline button;
        // GameObject.Find only returns active objects, so that button must be active at this
        // point.
        GameUI.selectedButton = GameObject.Find("btnDontContinue").GetComponent<Button>();
    }


    public void OnDragZone(BaseEventData baseData)
    {
        // The cast holds because this handler is wired to a pointer event. delta is the pointer
        // movement since the last event in screen pixels and is copied straight into dragVel on
        // each call.
        PointerEventData pointer = (PointerEventData)baseData;
        GameUI.dragVel.x = pointer.delta.x;
        GameUI.dragVel.y = pointer.delta.y;
    }

    public void btnLanguageLeft()
    {
        if (GameUI.stateFrame > 10)
        {
            Common.PlayForcedSound("click");
        }
        
        // Finds the current language's index by linear search; if it is not in the list, i ends at
        // Count.
        List<string> languages = I2.Loc.LocalizationManager.GetAllLanguages();
        int i = 0;
        for (; i < languages.Count; i++)
        {
            if (languages[i] == I2.Loc.LocalizationManager.CurrentLanguage)
            {
                break;
            }
        }
        // Steps back and wraps: with 5 languages, index 0 becomes 4, and a language that was not
        // found (i = 5) also becomes 4, the last one.
        i = i - 1;
        if (i < 0)
        {
            i = languages.Count - 1;
        }
        I2.Loc.LocalizationManager.CurrentLanguage = languages[i];
        // The label is found by name anywhere in the scene and shows the raw language name.
        GameObject.Find("txtLanguage").GetComponent<Text>().text = I2.Loc.LocalizationManager.CurrentLanguage;
    }

    public void btnLanuageRight()
    {
        if (GameUI.stateFrame > 10)
        {
            Common.PlayForcedSound("click");
        }

        List<string> languages = I2.Loc.LocalizationManager.GetAllLanguages();
        int i = 0;
        for (; i < languages.Count; i++)
        {
            if (languages[i] == I2.Loc.LocalizationManager.CurrentLanguage)
            {
                break;
            }
        }
        // Steps forward and wraps past the end: with 5 languages, 4 becomes 0, and a language that
        // was not found (i = 5 + 1 = 6) also becomes 0.
        i = i + 1;
        if(i >= languages.Count)
        {
            i = 0;
        }
        I2.Loc.LocalizationManager.CurrentLanguage = languages[i];
        GameObject.Find("txtLanguage").GetComponent<Text>().text = I2.Loc.LocalizationManager.CurrentLanguage;
    }

    public void btnFast()
    {
        if (GameUI.stateFrame > 10)
        {
            Common.PlayForcedSound("click");
        }

        transform.Find("btnQuality0").GetComponent<Image>().sprite = Resources.Load("btnyellowsquare", typeof(Sprite)) as Sprite;
        transform.Find("btnQuality1").GetComponent<Image>().sprite = Resources.Load("btnbeige", typeof(Sprite)) as Sprite;
        transform.Find("btnQuality2").GetComponent<Image>().sprite = Resources.Load("btnbeige", typeof(Sprite)) as Sprite;
        Common.PlayForcedSound("btnclick");

        GameUI.qualityLevel = 0;
        // Quality choices 0, 1 and 2 map to Unity quality indices 6, 7 and 8, so the project's
        // quality list needs at least nine entries.
        QualitySettings.SetQualityLevel(6 + GameUI.qualityLevel);
    }

    public void btnGood()
    {
        if (GameUI.stateFrame > 10)
        {
            Common.PlayForcedSound("click");
        }
        transform.Find("btnQuality0").GetComponent<Image>().sprite = Resources.Load("btnbeige", typeof(Sprite)) as Sprite;
        transform.Find("btnQuality1").GetComponent<Image>().sprite = Resources.Load("btnyellowsquare", typeof(Sprite)) as Sprite;
        transform.Find("btnQuality2").GetComponent<Image>().sprite = Resources.Load("btnbeige", typeof(Sprite)) as Sprite;
        Common.PlayForcedSound("btnclick");

        GameUI.qualityLevel = 1;
        // Good selects quality index 6 + 1 = 7.
        QualitySettings.SetQualityLevel(6 + GameUI.qualityLevel);
    }

    public void btnBest()
    {
        if (GameUI.stateFrame > 10)
        {
            Common.PlayForcedSound("click");
        }
        transform.Find("btnQuality0").GetComponent<Image>().sprite = Resources.Load("btnbeige", typeof(Sprite)) as Sprite;
        transform.Find("btnQuality1").GetComponent<Image>().sprite = Resources.Load("btnbeige", typeof(Sprite)) as Sprite;
        transform.Find("btnQuality2").GetComponent<Image>().sprite = Resources.Load("btnyellowsquare", typeof(Sprite)) as Sprite;
        Common.PlayForcedSound("btnclick");

        GameUI.qualityLevel = 2;
        // Best selects quality index 6 + 2 = 8.
        QualitySettings.SetQualityLevel(6 + GameUI.qualityLevel);
    }

    public void btnSFXOn()
    {
        if (GameUI.stateFrame > 10)
        {
            Common.PlayForcedSound("click");
        }
        transform.Find("btnSFXon").GetComponent<Image>().sprite = Resources.Load("btnyellowsquare",
         typeof(Sprite)) as Sprite;
        transform.Find("btnSFXoff").GetComponent<Image>().sprite = Resources.Load("btnbeige", typeof(Sprite)) as Sprite;

        // Only the flag changes here; btnBackOptions calls saveRecord when leaving the options
        // screen.
        GameUI.hasSound = true;
    }

    public void btnSFXOff()
    {
        if (GameUI.stateFrame > 10)
        {
            Common.PlayForcedSound("click");
        }
        transform.Find("btnSFXon").GetComponent<Image>().sprite = Resources.Load("btnbeige", typeof(Sprite)) as Sprite;
        transform.Find("btnSFXoff").GetComponent<Image>().sprite = Resources.Load("btnyellowsquare", typeof(Sprite)) as Sprite;



        GameUI.hasSound = false;
    }

    public void btnMusicOn()
    {
        if (GameUI.stateFrame > 10)
        {
            Common.PlayForcedSound("click");
        }
        transform.Find("btnMusicOn").GetComponent<Image>().sprite = Resources.Load("btnyellowsquare", typeof(Sprite)) as Sprite;
        transform.Find("btnMusicOff").GetComponent<Image>().sprite = Resources.Load("btnbeige", typeof(Sprite)) as Sprite;
        GameUI.hasMusic = true;
    }

    public void btnMusicOff()
    {
        if (GameUI.stateFrame > 10)
        {
            Common.PlayForcedSound("click");
        }
        transform.Find("btnMusicOn").GetComponent<Image>().sprite = Resources.Load("btnbeige", typeof(Sprite)) as Sprite;
        transform.Find("btnMusicOff").GetComponent<Image>().sprite = Resources.Load("btnyellowsquare", typeof(Sprite)) as Sprite;
        GameUI.hasMusic = false;
    }

    public void btnBackOptions()
    {
        Common.PlayForcedSound("click");
        // Settings chosen by the option handlers above are saved here, on the way back to the
        // title.
        GameUI.saveRecord();
        GameUI.setState(GameUI.ST_TITLE);
    }

    public void btnPause()
    {
    }

    public void btnResume()
    {
    }

    public void btnQuit()
    {
    }

    public void btnDialogOK()
    {
        Common.PlayForcedSound("click");
        isPressOK = true;
    }

    public void pressPlay ()
    {
        // Records the frame the press began; releasePlay resets it to 0.
        pressPlayFrame = Common.FrameCount();
    }

    public void releasePlay ()
    {
        pressPlayFrame = 0;
    }

    public void pressMulti ()
    {
        pressMultiFrame = Common.FrameCount();
    }

    public void releaseMulti ()
    {
        pressMultiFrame = 0;
    }

    public void pressPLus ()
    {
        isPressPlus = true;
    }

    public void releasePlus ()
    {
        isPressPlus = false;
    }

    public void pressA()
    {
        isPressA = true;
    }

    public void releaseA()
    {
        isPressA = false;
    }

    public void pressB()
    {
        isPressB = true;
    }

    public void releaseB()
    {
        isPressB = false;
    }

    public void pressX()
    {
        isPressX = true;
    }

    public void releaseX()
    {
        isPressX = false;
    }

    public void pressY()
    {
        isPressY = true;
    }

    public void releaseY()
    {
        isPressY = false;
    }

    public void btnAchievement()
    {
        Common.PlayForcedSound("click");
        // Opens the achievements view through the Prime31 PlayGameServices plugin.
        Prime31.PlayGameServices.showAchievements();
    }

    public void btnStart()
    {
    }

    public void btnMulti()
    {
    }

    public void btnOptions()
    {
        Common.PlayForcedSound("click");
        GameUI.setState(GameUI.ST_OPTIONS);
    }

    public void btnLogin()
    {
        Common.PlayForcedSound("click");
        GameUI.setState(GameUI.ST_LOGIN);
    }

    public void btnNormal()
    {
    }

    public void btnHard()
    {
    }

    public void btnGamer()
    {
    }

    /// <summary>
    /// An owned pet is equipped into the slot chosen in btnPetSlot and its preview is rebuilt. An
    /// unowned pet opens the unlock popup if coins cover its price, or the no-money popup if they
    /// do not.
    /// </summary>
    public void btnPet(int petID)
    {
        Debug.Log("===================================");
        if (GameUI.stateFrame > 10)
        {
            Common.PlayForcedSound("click");
        }
        // unlockedPet and myPetID are indexed directly by petID and petSlotID, so the ids wired to
        // the buttons must be in range.
        if (GameUI.unlockedPet[petID])
        {
            GameUI.myPetID[GameUI.petSlotID] = petID;
            if (GameUI.stateFrame > 10)
            {
                Common.PlayForcedSound("pickuppet");
            }
            // refresh pets
            Transform petParent = transform.Find("tscharselect/uipets/petparent" + GameUI.petSlotID);
            // Destroy takes effect at the end of the frame. The new copy is renamed petdummy so
            // the next call finds and replaces it.
            Destroy(petParent.Find("petdummy").gameObject);

            GameObject petDummy = Instantiate(MapManager.GetInstance().petList[petID], petParent.position, petParent.rotation);
            // Removes the Weapon component from the preview copy, so the preview does not carry
            // the pet's Weapon behaviour.
            Destroy(petDummy.GetComponent<Weapon>());
            petDummy.name = "petdummy";
            petDummy.transform.parent = petParent;
            // Setting transform.parent keeps the world scale, so the local scale is reset to one
            // after parenting.
            petDummy.transform.localScale = Vector3.one;
        }
        else
        {
            // Coins are checked here to choose a popup, and checked again in btnCharBuyFinish
            // before anything is spent.
            if (GameUI.myCoin >= GameUI.getPetPrice(petID))
            {
                // buy
                var popup = transform.Find("tsuicharselect/popupUnlock").gameObject;
                popup.transform.Find("txtCost").GetComponent<Text>().text = "" + GameUI.getPetPrice(petID);
                popup.transform.Find("txtUnlockChar").GetComponent<Text>().text = I2.Loc.ScriptLocalization.Get("Unlock") + " " + GameUI.getPetName(petID) + "?";
                popup.transform.Find("txtDesc").GetComponent<Text>().text = GameUI.getPetShortDescription(petID);
                popup.transform.Find("imageChar").GetComponent<Image>().overrideSprite = Resources.Load<Sprite>(GameUI.getPetPngName(petID));
                popup.SetActive(true);
                tempPetID = petID;

                GameUI.setOverlay(popup, "btnYes");
            } else
            {
                GameUI.setOverlay(transform.Find("tsuicharselect/popupNoMoney").gameObject, "btnYes");
                Common.PlayForcedSound("noammo");
            }
        }
    }

    public void btnPetSlot(int slotID)
    {
        Common.PlayForcedSound("click");
        // The slot is stored before entering pet select; btnPet later writes the picked pet into
        // myPetID at that slot.
        GameUI.petSlotID = slotID;
        GameUI.setState(GameUI.ST_PETSELECT);
    }

    public void btnChar(int charID)
    {
        if(GameUI.stateFrame > 10)
        {
            Common.PlayForcedSound("click");
        }
        // selectedCharID always follows the tap, but myCharID and mySkinID change only for
        // unlocked characters, so a locked character can be previewed and then bought through
        // btnCharBuy.
        GameUI.selectedCharID = charID;        
        if(GameUI.unlockedChar[charID])
        {
            GameUI.myCharID = charID;
            GameUI.mySkinID = charID;
        }
        
        MenuController_Char.Instance.ShowChar( charID );
        // Tapping the already highlighted character skips the swap, which keeps the scale steps
        // paired: each select adds 0.2 and each deselect removes 0.2, so a 1.0 button grows to 1.2
        // and returns to 1.0.
        if( charID != m_lastSelectPlayerId )
        {
            if( m_lastSelectPlayerBtn != null )
            {
                m_lastSelectPlayerBtn.image.sprite = m_btnPlayerNormalImage[ m_lastSelectPlayerId ].sprite;
                bool unlockStatus = GameUI.unlockedChar[ m_lastSelectPlayerId ];
                if( !unlockStatus )
                {
                    m_lastSelectPlayerBtn.image.color = MenuController_Char.Instance.btnchar_lock_unselect;
                }
                else
                {
                    m_lastSelectPlayerBtn.image.color = MenuController_Char.Instance.btnchar_unlock_unselect;
                }
                var cur_scale = new Vector3( -0.2f, -0.2f, -0.2f ) + m_lastSelectPlayerBtn.gameObject.transform.localScale;
                m_lastSelectPlayerBtn.gameObject.transform.localScale = cur_scale;

            }
            // The newly picked button gets its selected sprite and becomes the one the next
            // different pick will un-highlight.
            var btn = m_btnPlayerSelectList[ charID ].GetComponent<Button>();
            btn.image.sprite = m_btnPlayerSelectImage[ charID ].sprite;
            m_lastSelectPlayerBtn = btn;
            m_lastSelectPlayerId = charID;

            bool currentStatus = GameUI.unlockedChar[ charID ];
            if( !currentStatus )
            {
                m_lastSelectPlayerBtn.image.color = MenuController_Char.Instance.btnchar_lock_select;
            }
            else
            {
                m_lastSelectPlayerBtn.image.color = MenuController_Char.Instance.btnchar_unlock_unselect;
            }
            var scale = new Vector3( 0.2f, 0.2f, 0.2f ) + m_lastSelectPlayerBtn.gameObject.transform.localScale;
            m_lastSelectPlayerBtn.gameObject.transform.localScale = scale;

            if(GameUI.state == GameUI.ST_FLYOUT && charID != GameUI.myCharID)
            {
                return;
            }

        }

    }

    public void btnStage(int mapID)
    {
    }

    public void btnPopupFinish()
    {
        Common.PlayForcedSound("click");
        GameUI.removeOverlay();
    }

    public void btnPopupRedeemComplete()
    {
        GameUI.isBlockFocusButton = false;
        // Gives controller focus back: clears the block that btnPopupRedeemInput set and selects
        // the overlay's OK button.
        GameUI.selectedButton = GameUI.objOverlay.transform.Find("btnOK").GetComponent<Selectable>() ;
        GameUI.focusSelectedButton();
    }

    public void btnPopupRedeemOK()
    {
        Common.PlayForcedSound("click");
        // Reads the typed code, clears the field and closes the popup, then passes the code to
        // AndroidInfo; no check is made here, so an empty code is passed on as well.
        string code = GameObject.Find("inputText").GetComponent<Text>().text;
        GameObject.Find("inputText").GetComponent<Text>().text = string.Empty;
        GameUI.removeOverlay();
        AndroidInfo.instance.RedeemCode(code);
    }

    public void btnPopupRedeemInput()
    {
        // Selects and activates the input field, then sets isBlockFocusButton;
        // btnPopupRedeemComplete clears that flag and moves focus back to OK.
        GameUI.selectedButton = GameObject.Find("InputField").GetComponent<Selectable>();
        GameUI.selectedButton.Select();
        GameObject.Find("InputField").GetComponent<InputField>().ActivateInputField();
        GameUI.isBlockFocusButton = true;
    }

    public IEnumerator doRedeem(string code)
    {
        // Coroutine that sends a GET request for the code to the coupon service and waits for it.
        // On success the response body is compared with the known pack ids, and a match adds coins
        // or continues and saves.
        Debug.Log("doRedeem : " + code);
        UnityWebRequest request = UnityWebRequest.Get("https://coupons.example/coupon/" + code);
        yield return request.Send();

        if (request.isError)
        {
            Debug.Log("request error: " + request.error);
        }
        else
        {

            // The sound and the menu reload run for every response that is not a request error,
            // whether or not the body matches a pack.
            Common.PlayForcedSound("laugh");
            GameUI.GetInstance().menuLoad.SetToShow(true, false);
            Debug.Log("request result: " + request.downloadHandler.text);
            string gf = request.downloadHandler.text;

            // Coin packs add fixed amounts, 10000 or 100000, and save at once.
            if (gf == "toonshooters2coinpack1")
            {
                GameUI.myCoin += 10000;
                GameUI.saveRecord();
            }
            if (gf == "toonshooters2coinpack2")
            {

                GameUI.myCoin += 100000;
                GameUI.saveRecord();
            }
            // The upgrade pack applies once, because isFullUnlock is set on first use. It buys
            // every character id from 0 to MAX_CHAR_ID - 1 and adds 20 continues and 20000 coins.
            if (gf == "toonshooters2upgradepack" && !GameUI.isFullUnlock)
            {
                GameUI.isFullUnlock = true;
                for (int i = 0; i < GameUI.MAX_CHAR_ID; i++)
                {
                    DataManager.CharPurchase(i);
                }
                GameUI.myContinue += 20;
                GameUI.myCoin += 20000;
                GameUI.saveRecord();
            }
            if (gf == "toonshooters2continue2")
            {
                GameUI.myContinue += 25;
                GameUI.saveRecord();
            }
        }
    }

    public void btnBackStageSelect()
    {
        Common.PlayForcedSound("click");
        GameUI.saveRecord();
        // In multiplayer, leaving stage select also drops the Photon connection and stops
        // broadcasting before moving to the leave-game state.
        if (GameUI.isMulti)
        {
            PhotonNetwork.Disconnect();
            BroadcastService.Instance.StopBroadCasting();
            GameUI.setState(GameUI.ST_LEAVEGAMEMULTI);
        }
        else
        {
            GameUI.setState(GameUI.ST_TITLE);
        }
    }

    public void btnSelectStage()
    {
    }

    public void btnBackCharSelect()
    {
        Common.PlayForcedSound("click");
        GameUI.saveRecord();
        // The back target depends on the mode: multiplayer goes to the title, single player to
        // stage select.
        if (GameUI.isMulti)
        {
            GameUI.setState(GameUI.ST_TITLE);
        }
        else
        {
            GameUI.setState(GameUI.ST_STAGESELECT);
        }

    }

    public void btnLaunch()
    {
        if (!GameUI.isMulti)
        {
            // The ST_FLYOUT check stops repeated taps from launching, or spending energy, a second
            // time.
            if (GameUI.state != GameUI.ST_FLYOUT)
            {
                // Launches when energy remains or when DataManager.EnergyCost reports no cost. For
                // example, myEnergy 0 with no cost still launches, while myEnergy 0 with a cost
                // opens the energy purchase popup instead. One energy is taken only when the cost
                // applies.
                if ( (GameUI.myEnergy > 0 || !DataManager.EnergyCost() ))
                {
                    GameUI.setState(GameUI.ST_FLYOUT);

                    if (DataManager.EnergyCost()) DataManager.UpdateEnergy(-1);
                    GameUI.saveRecord();
                }
                else
                {
                    PopupPurchase_Energy.Instance.Show();
                }
            }
        }
        else if (GameUI.state != GameUI.ST_FLYOUT)
        {
            GameUI.setState(GameUI.ST_FLYOUT);
        }
    }

    public void btnBuy(int type)
    {
        // type indexes the per-character stat: 0 health, 1 weapon, 2 ammo, matching the popups
        // chosen below. A stat at 5 or more makes the tap return with no sound.
        if (GameUI.stat[GameUI.myCharID,type] >= 5)
        {
            return;
        }
        GameObject popup = null;

        if (type == 0)
        {
            popup = transform.Find("tsuicharselect/popupUpgradeHealth").gameObject;
        } else if (type == 1)
        {
            popup = transform.Find("tsuicharselect/popupUpgradeWeapon").gameObject;
        } else if (type == 2)
        {
            popup = transform.Find("tsuicharselect/popupUpgradeAmmo").gameObject;
        }
        // Stored for btnBuyFinish, which prices and applies the same upgrade.
        popupType = type;
        if (GameUI.myCoin >= GameUI.getUpgradePrice(GameUI.myCharID ,popupType))
        {
            Common.PlayForcedSound("click");
            popup.transform.Find("txtUpgradeCost").GetComponent<Text>().text = "" + GameUI.getUpgradePrice(GameUI.myCharID, popupType);
            GameUI.setOverlay(popup, "btnYes");
        }
        else
        {
            GameUI.setOverlay(transform.Find("tsuicharselect/popupNoMoney").gameObject, "btnYes");
            Common.PlayForcedSound("noammo");
        }
    }

    public void btnBuyFinish(bool isYes)
    {
        if (isYes)
        {
            Common.PlayForcedSound("upgrade");
            // Price and coins are checked again before spending; if the check fails, the overlay
            // still closes and nothing is spent.
            if (GameUI.myCoin >= GameUI.getUpgradePrice(GameUI.myCharID, popupType))
            {
                // Coins are passed as a negative delta, the stat then gets +1, and the preview is
                // redrawn with the new value.
                DataManager.UpdateCoins(-GameUI.getUpgradePrice(GameUI.myCharID, popupType));
                DataManager.CharStasUpgrade(GameUI.myCharID, popupType, 1);
                GameUI.saveRecord();
                MenuController_Char.Instance.ShowChar(GameUI.myCharID);
            }
        }
        else
        {
            Common.PlayForcedSound("click");
        }
        GameUI.removeOverlay();
    }

    public void btnNoMoneyFinish(bool isYes)
    {
        Common.PlayForcedSound("click");
        if (isYes)
        {
            // Yes opens the shop on page 3 with character select as the return screen, the same
            // setup btnShop uses.
            GameUI.storePage = 3;
            shopBackUI = GameUI.ST_CHARSELECT;
            GameUI.setState(GameUI.ST_SHOP);
        }
        GameUI.removeOverlay();
    }

    public void btnCharBuy()
    {
        Common.PlayForcedSound("click");
        if (GameUI.myCoin >= GameUI.getCharPrice(GameUI.selectedCharID))
        {
            var popup = transform.Find("tsuicharselect/popupUnlock").gameObject;
            popup.transform.Find("txtCost").GetComponent<Text>().text = "" + GameUI.getCharPrice(GameUI.selectedCharID);
            popup.transform.Find("txtUnlockChar").GetComponent<Text>().text = I2.Loc.ScriptLocalization.Get("Unlock") + " " + GameUI.getCharName(GameUI.selectedCharID) + "?";
            popup.transform.Find("txtDesc").GetComponent<Text>().text = GameUI.getCharShortDescription(GameUI.selectedCharID);
            popup.transform.Find("imageChar").GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("uichar" + GameUI.getCharMapName(GameUI.selectedCharID));
            // Resets popupType and tempPetID so that btnCharBuyFinish treats the confirm as a
            // character unlock, not a pet.
            popupType = 0;
            tempPetID = -1;

            GameUI.setOverlay(popup, "btnYes");
        }else
        {
            GameUI.setOverlay(transform.Find("tsuicharselect/popupNoMoney").gameObject, "btnYes");
            Common.PlayForcedSound("noammo");
        }
    }

    public void btnCharBuyFinish(bool isYes)
    {
        if (isYes)
        {
            Common.PlayForcedSound("buy");
            if (tempPetID < 0)
            {
                if (GameUI.myCoin >= GameUI.getCharPrice(GameUI.selectedCharID))
                {
                    DataManager.UpdateCoins(-GameUI.getCharPrice(GameUI.selectedCharID));
                    DataManager.CharPurchase(GameUI.selectedCharID);
                    GameUI.myCharID = GameUI.mySkinID = GameUI.selectedCharID;
                    GameUI.CustomLog("buyChar" + GameUI.selectedCharID);
                    // Once characters 6 and 7 are both owned, purchaseGift3 is set, and
                    // btnPurchaseInStore then refuses the third gift.
                    if (GameUI.unlockedChar[6] && GameUI.unlockedChar[7] && !GameUI.purchaseGift3)
                    {
                        GameUI.purchaseGift3 = true;
                        GameUI.saveRecord();
                    }
                    GameUI.saveRecord();
                    GameUI.updateUnlockChar();

                    MenuController_Char.Instance.ShowChar(GameUI.myCharID);
                }
            }
            else
            {
                if (GameUI.myCoin >= GameUI.getPetPrice(tempPetID))
                {
                    DataManager.UpdateCoins(-GameUI.getPetPrice(tempPetID));
                    GameUI.unlockedPet[tempPetID] = true;
                    GameUI.saveRecord();
                    GameUI.updateUnlockPet();
                    GameUI.CustomLog("buyPet" + tempPetID);

                    // btnPet now takes the owned branch and equips the new pet into the current
                    // slot; tempPetID is reset afterwards so a later confirm is not read as a pet.
                    btnPet(tempPetID);
                    tempPetID = -1;
                }
            }
        }

        // The overlay closes whatever the answer or outcome.
        GameUI.removeOverlay();
    }

    public void btnParam(int param)
    {
    }

    public void btnTitleShop()
    {
        Common.PlayForcedSound("click");
        shopBackUI = GameUI.ST_TITLE;
        // Store page numbers used here are 1 for gifts, 2 for items and 3 for coins, matching the
        // btnShopFocus handlers.
        GameUI.storePage = 1;
        GameUI.setState(GameUI.ST_SHOP);
    }

    public void btnShop()
    {
        Common.PlayForcedSound("click");
        GameUI.storePage = 3;
        shopBackUI = GameUI.ST_CHARSELECT;
        GameUI.setState(GameUI.ST_SHOP);
    }

    public void btnShopFocus_CoinsPage(int backUI)
    {
        Common.PlayForcedSound("click");
        GameUI.storePage = 3;
        shopBackUI = backUI;
        // Opening the shop from a multiplayer lobby disconnects and stops broadcasting first.
        if (GameUI.isMulti && shopBackUI == GameUI.ST_LOBBY)
        {
            PhotonNetwork.Disconnect();
            BroadcastService.Instance.StopBroadCasting();
        }
        GameUI.setState(GameUI.ST_SHOP);
    }

    public void btnShopFocus_Gifts(int backUI)
    {
        Common.PlayForcedSound("click");
        GameUI.storePage = 1;
        shopBackUI = backUI;
        
        if (GameUI.isMulti && shopBackUI == GameUI.ST_LOBBY)
        {
            PhotonNetwork.Disconnect();
            BroadcastService.Instance.StopBroadCasting();
        }
        GameUI.setState(GameUI.ST_SHOP);
    }

    public void btnShopFocus_Items(int backUI)
    {
        Common.PlayForcedSound("click");
        GameUI.storePage = 2;
        shopBackUI = backUI;
        
        if (GameUI.isMulti && shopBackUI == GameUI.ST_LOBBY)
        {
            PhotonNetwork.Disconnect();
            BroadcastService.Instance.StopBroadCasting();
        }
        GameUI.setState(GameUI.ST_SHOP);
    }

    public void btnHelp()
    {
        Common.PlayForcedSound("click");
        GameUI.setState(GameUI.ST_HELP);
    }

    public void btnStorePage(int page)
    {
        Common.PlayForcedSound("click");
        GameUI.storePage = page;
        // The page is stored even when no store controller exists yet. It is cast to
        // TypeManager.PurchaseType, so page numbers must match that enum's values.
        if(MenuController_Store.Instance != null)
        {
            MenuController_Store.Instance.Show((TypeManager.PurchaseType)GameUI.storePage);
        }
    }

    public void btnPurchaseInStore(string productname)
    {
        // Each gift product can be bought once: if its purchased flag is set, the tap returns
        // before any sound or overlay. Any other name goes straight to PurchaseManager.
        if(string.Equals("toonshooters2gift4",productname) && GameUI.purchaseGift4)
        {
            return ;
        }
        if(string.Equals("toonshooters2gift1",productname) && GameUI.purchaseGift1)
        {
            return ;
        }
        if(string.Equals("toonshooters2gift2",productname) && GameUI.purchaseGift2)
        {
            return ;
        }
        if(string.Equals("toonshooters2gift3",productname) && GameUI.purchaseGift3)
        {
            return ;
        }
        Common.PlayForcedSound("click");
        GameUI.setOverlay(transform.Find("tsuistore/popupConnecting").gameObject, "");
        // Like the other store-screen purchases here, passes true as the second argument and
        // leaves the connecting overlay up.
        PurchaseManager.Instance.Purchase(productname, true);
        GameUI.CustomLog(productname);
    }

    public void btnPurchaseCoin(int num)
    {
        Common.PlayForcedSound("click");
        GameUI.setOverlay(transform.Find("tsuistore/popupConnecting").gameObject, "");
        // num is appended to the coin pack id, so 2 selects the second pack.
        PurchaseManager.Instance.Purchase("toonshooters2coinpack" + num, true);
        GameUI.CustomLog("btnPurchaseCoin_" + num);
    }

    public void btnPurchaseContinueInStore()
    {
        Common.PlayForcedSound("click");
        GameUI.setOverlay(transform.Find("tsuistore/popupConnecting").gameObject, "");
        PurchaseManager.Instance.Purchase("toonshooters2continue1", true);
        GameUI.CustomLog("btnPurchaseContinueInStore");
    }

    public void btnPurchaseUpgradePack()
    {
        // upgradePackBuyFlag stops the upgrade pack from being requested again.
        if(GameUI.upgradePackBuyFlag) {
            return;
        }
        Common.PlayForcedSound("click");
        GameUI.setOverlay(transform.Find("tsuistore/popupConnecting").gameObject, "");
        PurchaseManager.Instance.Purchase("toonshooters2upgradepack", true);
        GameUI.CustomLog("btnPurchaseUpgradePack");
    }

    public void btnWatchVideoForCoin()
    {
        Common.PlayForcedSound("click");
        GameUI.showRewardAd();
        GameUI.CustomLog("btnWatchVideoForCoin");
    }

    public void btnWatchVideoForContinue()
    {
        Common.PlayForcedSound("click");
        GameUI.showEarnContinueAd();
        GameUI.CustomLog("btnWatchVideoForContinue");
    }

    public void btnPurchaseRestore()
    {
    }

    public void btnPurchaseOneKeyUpgrade()
    {
        Common.PlayForcedSound("click");
        PurchaseManager.Instance.Purchase("toonshooters2onekeyupgrade");
        GameUI.removeOverlay();
    }

    public void btnShopBack()
    {
        Common.PlayForcedSound("click");
        // Returning from the shop to the leave-game state in multiplayer disconnects first, as
        // btnBackStageSelect does.
        if(GameUI.isMulti && shopBackUI == GameUI.ST_LEAVEGAMEMULTI)
        {
            PhotonNetwork.Disconnect();
            BroadcastService.Instance.StopBroadCasting();
        }
        GameUI.setState(shopBackUI);        
    }

    public void btnHelpBack()
    {
        Common.PlayForcedSound("click");
        GameUI.setState(GameUI.ST_CHARSELECT);
    }

    public void btnGoogleDownload()
    {
        Common.PlayForcedSound("click");
        // ExternalEval runs script in the page that hosts the player, so this only has an effect
        // in a browser build.
        Application.ExternalEval("window.open('https://download.example/android','_top')");
    }

    public void btnIOSDownload()
    {
        Common.PlayForcedSound("click");
        Application.ExternalEval("window.open('https://download.example/ios','_top')");
    }

    public void btnMoreGame()
    {
        Application.OpenURL("https://play.google.com/store/apps/dev?id=DEVELOPER_ID");
    }

    public void btnGameItemPurchase(string productName)
    {
        Common.PlayForcedSound("click");
        // Each item follows the same path: use one owned unit, spawn the item, update its counter
        // label and save. With none owned, the game pauses and the purchase dialog opens. When
        // regularFlag is off, the dialog is hidden and its yes button is pressed by code a frame
        // later.
        if (productName.Equals("toonshooters2gameheart"))
        {
            if (GameUI.myHeart > 0)
            {
                GameUI.myHeart--;
                GameUI.SpawnItem(InfoType.ItemType.Item_heart);
                GameUI.objUI.transform.Find("btnBuyHeart/txtMyHeartNum").gameObject.GetComponent<Text>().text = GameUI.myHeart + "";
                GameUI.saveRecord();
            }
            else
            {
                // Pausing sets isPaused and a timeScale of 0; btnPurchasePopupNo clears isPaused
                // and restores timeScale only in single player.
                GameUI.isPaused = true;
                Time.timeScale = 0;
                GameUI.showGamePurchaseDialog(productName, "supplyHeart", "", "uihealth");
                if(!GameUI.GetInstance().regularFlag)
                {
                    GameObject pop = GameUI.objOverlay.transform.Find("popupPurchase").gameObject;
                    pop.SetActive(false);
                    // Started by name, so the coroutine method below must keep exactly this name.
                    StartCoroutine("btnGameItemPurchase_auto");
                }
            }
        }
        else if (productName.Equals("toonshooters2gameclear"))
        {
            if (GameUI.myClear > 0)
            {
                GameUI.myClear--;
                GameUI.SpawnItem(InfoType.ItemType.Item_clear);
                GameUI.objUI.transform.Find("btnBuyClear/txtMyClearNum").gameObject.GetComponent<Text>().text = GameUI.myClear + "";
                GameUI.saveRecord();
            }
            else
            {
                GameUI.isPaused = true;
                Time.timeScale = 0;
                GameUI.showGamePurchaseDialog(productName, "supplyClear", "", "uiclear");
                if (!GameUI.GetInstance().regularFlag)
                {
                    GameObject pop = GameUI.objOverlay.transform.Find("popupPurchase").gameObject;
                    pop.SetActive(false);
                    StartCoroutine("btnGameItemPurchase_auto");
                }
            }
        }
        else if (productName.Equals("toonshooters2gamepowup"))
        {
            if (GameUI.myPowUp > 0)
            {
                GameUI.myPowUp--;
                GameUI.SpawnItem(InfoType.ItemType.Item_powup);
                GameUI.objUI.transform.Find("btnBuyPowup/txtMyPowupNum").gameObject.GetComponent<Text>().text = GameUI.myPowUp + "";
                GameUI.saveRecord();
            }
            else
            {
                GameUI.isPaused = true;
                Time.timeScale = 0;
                GameUI.showGamePurchaseDialog(productName, "supplyPowup", "", "uipowup");
                if (!GameUI.GetInstance().regularFlag)
                {
                    GameObject pop = GameUI.objOverlay.transform.Find("popupPurchase").gameObject;
                    pop.SetActive(false);
                    StartCoroutine("btnGameItemPurchase_auto");
                }
            }
        }
    }

    public void btnGameItem_Respawn()
    {
    }

    IEnumerator btnGameItemPurchase_auto()
    {
        // The popup is looked up before waiting. WaitForEndOfFrame is not slowed by timeScale 0,
        // and invoking onClick runs the yes button's listeners as a tap would.
        GameObject pop = GameUI.objOverlay.transform.Find("popupPurchase").gameObject;
        yield return new WaitForEndOfFrame();
        pop.transform.Find("btnPurchaseYes").GetComponent<Button>().onClick.Invoke();
    }

    public void btnPurchaseItemFail()
    {
        transform.Find("popupFinish").gameObject.SetActive(false);
        // Hides the result popup, then runs the same unpause and close steps as declining.
        btnPurchasePopupNo();
    }

    public void btnPurhasePopupYes()
    {
        // Buys whatever product GameUI.purchaseName names; btnPurchasePopupNo clears it to an
        // empty string.
        PurchaseManager.Instance.Purchase(GameUI.purchaseName);
    }

    public void btnPurchasePopupNo()
    {
        GameUI.isPaused = false;
        // timeScale is set back to 1 only in single player.
        if (!GameUI.isMulti) Time.timeScale = 1f;
        GameUI.purchaseName = string.Empty;
        if (GameUI.objOverlay && GameUI.objOverlay.GetComponentInParent<Popup>())
        {
            GameUI.objOverlay.GetComponentInParent<Popup>().Hide();
        }
        else
        {
            Destroy(GameUI.objOverlay);
        }
    }
    
    public void btnOpenFloorSelect()
    {
    }

    public void btnOpenFloorSelect_lobby()
    {
        Common.PlayForcedSound("click");
        PopupFloorSelect_Lobby.Instance.Show(GameUI.MAX_FLOOR,1,delegate() {
        });
    }

    public void btnFloorDecadeUp()
    {
    }

    public void btnFloorDecadeDown()
    {
    }

    public void btnFloorUnitUp()
    {
    }

    public void btnFloorUnitDown()
    {
    }

    public void btnFloorDecadeInputChange()
    {
    }

    public void btnFloorUnitInputChange()
    {
    }

    public void btnFloorSelectYes_lobby()
    {
    }

    public void btnFloorSelectAll_lobby()
    {
    }

    public void btnFloorSselectNo_lobby()
    {
    }

    public void btnFloorSelectYes()
    {
    }

    public void btnFloorSelectNo()
    {
    }

    public void btnOpenFloorLock()
    {
    }

    public void btnFloorLockInputChange()
    {
    }

    public void btnFloorLockYes()
    {
    }

    public void btnFloorLockNo()
    {
    }

    public void btnFloorUnlock()
    {
    }

    public void btnFloorLockYes_lobby()
    {
    }

    public void btnOpenPurchaseEnergy(string parentName)
    {
    }

    public void btnPurchaseEnergyYes( bool isStore = false )
    {
        Common.PlayForcedSound("click");
        // Sets energyPurchaseFlag and closes the overlay before the request; isStore is passed
        // through and is false by default.
        GameUI.energyPurchaseFlag = true;
        GameUI.removeOverlay();
        PurchaseManager.Instance.Purchase("toonshooters2energy", isStore);
    }

    public void btnPurchaseFailYes()
    {
        transform.Find("popupFinish").gameObject.SetActive(false);
        GameUI.blockButtonCount = 30;
    }

    public void btnOpenPurchaseGift(int giftindex)
    {
        // The gift product id is built from the index, so 2 gives the second gift. The name,
        // description and price come from PurchaseManager's product record, and the price is shown
        // after a currency sign.
        string id = "toonshooters2gift" + giftindex;
        Common.PlayForcedSound("click");
        // setOverlay runs first so that objOverlay points at this popup before its texts are
        // filled in.
        GameUI.setOverlay(transform.Find("popupPurchaseGift" + giftindex).gameObject, "btnStore");
        GameUI.objOverlay.transform.Find("txtPurchaseGift" + giftindex).GetComponent<Text>().text = PurchaseManager.Instance.GeTProduct(id).stringName;
        GameUI.objOverlay.transform.Find("txtPurchaseGift" + giftindex + "Tip").GetComponent<Text>().text = PurchaseManager.Instance.GeTProduct(id).stringDesc;
        GameUI.objOverlay.transform.Find("txtPurchaseGift" + giftindex + "Price").GetComponent<Text>().text = "￥" + PurchaseManager.Instance.GeTProduct(id).price;
    }

    public void btnOpenPurchaseGift_charSel(int giftindex)
    {
        string id = "toonshooters2gift" + giftindex;
        Common.PlayForcedSound("click");
        // Same as btnOpenPurchaseGift, but the popup is looked up under the character-select
        // child.
        GameUI.setOverlay(transform.Find("tsuicharselect/popupPurchaseGift" + giftindex).gameObject, "btnStore");
        GameUI.objOverlay.transform.Find("txtPurchaseGift" + giftindex).GetComponent<Text>().text = PurchaseManager.Instance.GeTProduct(id).stringName;
        GameUI.objOverlay.transform.Find("txtPurchaseGift" + giftindex + "Tip").GetComponent<Text>().text = PurchaseManager.Instance.GeTProduct(id).stringDesc;
        GameUI.objOverlay.transform.Find("txtPurchaseGift" + giftindex + "Price").GetComponent<Text>().text = "￥" + PurchaseManager.Instance.GeTProduct(id).price;
    }

    public void btnOpenPurchaseCoinPopup(int giftindex)
    {
        // Coin popup ids use a different prefix from the coin packs bought in the store, so these
        // are separate products.
        string id = "toonshooters2coinPopup" + giftindex;
        Common.PlayForcedSound("click");
        GameUI.setOverlay(transform.Find("popupPurchaseCoin").gameObject, "btnStore");
        GameUI.objOverlay.transform.Find("txtPurchaseCoin").GetComponent<Text>().text = PurchaseManager.Instance.GeTProduct(id).stringName;
        GameUI.objOverlay.transform.Find("txtPurchaseCoinTip").GetComponent<Text>().text = PurchaseManager.Instance.GeTProduct(id).stringDesc;
        GameUI.objOverlay.transform.Find("txtPurchaseCoinPrice").GetComponent<Text>().text = "￥" + PurchaseManager.Instance.GeTProduct(id).price;
    }

    public void btnOpenPurchaseCoinPopup_charSel(int giftindex)
    {
        string id = "toonshooters2coinPopup" + giftindex;
        Common.PlayForcedSound("click");
        GameUI.setOverlay(transform.Find("tsuicharselect/popupPurchaseCoin").gameObject, "btnStore");
        GameUI.objOverlay.transform.Find("txtPurchaseCoin").GetComponent<Text>().text = PurchaseManager.Instance.GeTProduct(id).stringName;
        GameUI.objOverlay.transform.Find("txtPurchaseCoinTip").GetComponent<Text>().text = PurchaseManager.Instance.GeTProduct(id).stringDesc;
        GameUI.objOverlay.transform.Find("txtPurchaseCoinPrice").GetComponent<Text>().text = "￥" + PurchaseManager.Instance.GeTProduct(id).price;
    }

    public void btnOpenPurchaseUpgradePack_game()
    {
    }

    public void btnOpenPurchaseContinue_multiGame()
    {
    }

    public void btnContinue_multiGame()
    {
        // A continue is spent only if one is owned, and the button is disabled once the count
        // reaches 0; the respawn below runs either way.
        if (GameUI.myContinue > 0)
        {
            DataManager.UpdateContinues(-1);
            GameUI.saveRecord();
            GameUI.objOverlay.transform.Find("btnContinue_multi").gameObject.GetComponent<Button>().interactable = GameUI.myContinue > 0;
        }

        // respawnOf can return null for the local player id, in which case only the overlay
        // closes.
        Pickup respawn = Common.respawnOf(Common.getMyPlayerID());
        if (respawn != null)
        {
            // Revives the player by firing the respawn pickup's trigger with the player's first
            // BoxCollider, inactive ones included, as if the player had touched it.
            respawn.OnTriggerEnter(Player.GetMyPlayer().transform.GetComponentInChildren<BoxCollider>(true).GetComponent<Collider>());
        }
        GameUI.removeOverlay();
    }

    public void btnContinuePurchase_multiGame()
    {
        Common.PlayForcedSound("click");
        // The revive and free-player messages are sent before the purchase request, so the revive
        // does not wait for the purchase result.
        Common.GetInstance().sendRevive(Player.GetMyPlayer(), true);
        Common.GetInstance().sendGetFreePlayer();
        PurchaseManager.Instance.Purchase("toonshooters2continue3");
        GameUI.removeOverlay();
    }

    public void btnPurchaseUpgradePack_game()
    {
        Common.PlayForcedSound("click");
        PurchaseManager.Instance.Purchase("toonshooters2upgradepack");
        // Only the pack popup is hidden; objOverlay itself stays set.
        GameObject pop = GameUI.objOverlay.transform.Find("popupPurchaseUpgradePack").gameObject;
        pop.SetActive(false);
    }

    public void btnPurchaseGift_title(int giftindex)
    {
        // The overlay is removed before the purchase call, so the popup is gone when the request
        // starts.
        GameUI.removeOverlay();
        Common.PlayForcedSound("click");
        PurchaseManager.Instance.Purchase("toonshooters2gift" + giftindex);
    }

    public void btnPurchaseCoin_title(int giftindex)
    {
        Common.PlayForcedSound("click");
        GameUI.removeOverlay();
        PurchaseManager.Instance.Purchase("toonshooters2coinPopup" + giftindex);
    }

    public void btnOpenTask()
    {
        // Sets the same 30-count input block as btnOKPopup before the task panel shows.
        GameUI.blockButtonCount = 30;
        TaskController.Instance.Show();
    }

    public void btnOpenQRCode()
    {
        GameUI.setState(GameUI.ST_QRCode);
    }

    public void btnOpenRedeem()
    {
        GameUI.setOverlay(GameUI.objUI.transform.Find("uiTitle/popupRedeem").gameObject, "btnOK");
        GameUI.objOverlay.transform.Find("InputField").GetComponent<InputField>().text = string.Empty;
        // Not every layout has the focus button; where it exists, it is shown only when
        // AndroidInfo.instance.TVFlag is true.
        if (GameUI.objOverlay.transform.Find("btnInputFocus"))
        {
            GameUI.objOverlay.transform.Find("btnInputFocus").gameObject.SetActive(AndroidInfo.instance.TVFlag);
        }
    }

    #region Quit
    public void btnOpenQuitGame()
    {
        GameUI.setOverlay(GameUI.objUI.transform.Find("uiTitle/popupQuit").gameObject, "btnNo");
    }

    public void btnQuitGame()
    {
        AndroidInfo.instance.OnClick_QuitGame();
    }

    #endregion

    void FixedUpdate()
    {
    }

    public void btnDebug_charLvUp()
    {
        // Adds getMaxCharXP(playerLevel) XP to the current character while below maxLevel;
        // updateParam runs even at the cap.
        if (GameUI.playerLevel < GameUI.maxLevel)
        {
            GameUI.addXPChar(GameUI.myCharID, GameUI.getMaxCharXP(GameUI.playerLevel));
        }
        GameUI.updateParam();
    }
}
