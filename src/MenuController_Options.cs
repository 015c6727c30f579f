/*
 * Drives the options menu: settings are held in static GameUI fields, each shown as a group of
 * button images whose chosen member uses selSprite, and a button handler writes the new value
 * back. Start runs the base setup and then Init, which paints every image from the stored values
 * and shows the debug buttons only when GameUI.debugFlag is set. Each setting handler swaps its
 * group's sprites, updates the GameUI field and calls GameUI.saveRecord at once, so nothing waits
 * for a separate apply step.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MenuController_Options : MenuAbstract {
    /// <summary>
    /// The two sprites shared by every option group: selSprite marks the current choice and
    /// unSelSprite marks the others.
    /// </summary>
    public Sprite unSelSprite;
    public Sprite selSprite;

    /// <summary>
    /// One image per option button. Handlers repaint them directly and do not rerun Init.
    /// </summary>
    public Image imgBtnQuality0;
    public Image imgBtnQuality1;
    public Image imgBtnQuality2;
    public Image imgBtnSFXOn;
    public Image imgBtnSFXOff;
    public Image imgBtnMusicOn;
    public Image imgBtnMusicOff;
    public Image imgBtnSensitivity1;
    public Image imgBtnSensitivity2;
    public Image imgBtnSensitivity3;
    public Image imgBtnALeft;
    public Image imgBtnARight;

    /// <summary>
    /// Buttons whose visibility Init sets from GameUI.debugFlag on every entry to this menu.
    /// </summary>
    public GameObject btnPurchase;
    public GameObject btnHeibai;
    public GameObject btnClearData;

    // Use this for initialization
    public override void Start() {
        base.Start();
        // Init runs after base.Start, so the base setup is done before the images are painted and
        // Show is called.
        Init();
    }

    public override void InitTopBar() {
        base.InitTopBar();
    }

    public void Init() {
        Show();

        // Quality buttons map stored levels 0, 1 and 2 to the fast, good and best buttons.
        imgBtnQuality0.sprite = GameUI.qualityLevel == 0 ? selSprite : unSelSprite;
        imgBtnQuality1.sprite = GameUI.qualityLevel == 1 ? selSprite : unSelSprite;
        imgBtnQuality2.sprite = GameUI.qualityLevel == 2 ? selSprite : unSelSprite;

        imgBtnSFXOn.sprite = GameUI.hasSound ? selSprite : unSelSprite;
        imgBtnSFXOff.sprite = !GameUI.hasSound ? selSprite : unSelSprite;
        imgBtnMusicOn.sprite = GameUI.hasMusic ? selSprite : unSelSprite;
        imgBtnMusicOff.sprite = !GameUI.hasMusic ? selSprite : unSelSprite;

        // The first button uses <= while the others test exact equality, so a stored 0.5 selects
        // the first button, and a value such as 1.2 selects none of the three.
        imgBtnSensitivity1.sprite = GameUI.sensitivity <= 1f ? selSprite : unSelSprite;
        imgBtnSensitivity2.sprite = GameUI.sensitivity == 1.5f ? selSprite : unSelSprite;
        imgBtnSensitivity3.sprite = GameUI.sensitivity == 2f ? selSprite : unSelSprite;

        // Only exact values of -1 and 1 light a side button. Any other stored value leaves both
        // unselected.
        imgBtnALeft.sprite = GameUI.controlDirX == -1f ? selSprite : unSelSprite;
        imgBtnARight.sprite = GameUI.controlDirX == 1f ? selSprite : unSelSprite;

        if (GameUI.debugFlag)
            btnPurchase.SetActive(true);
        else
            btnPurchase.SetActive(false);



        // This button is hidden on every entry, even in debug mode, so Invoke_Debug_regular is not
        // reachable from it while this menu shows.
        btnHeibai.SetActive(false);

        if (GameUI.debugFlag)
            btnClearData.SetActive(true);
        else
            btnClearData.SetActive(false);

        if (GameUI.debugFlag) {
            // The label is found by object name in the scene, so this needs an active object named
            // txtBtnPurchase with a Text component, which the debug branch above has just made
            // visible.
            GameObject.Find("txtBtnPurchase").GetComponent<Text>().text = GameUI.GetInstance().paySuccessFlag ? "测试购买：成功" : "测试购买：失败";
        }


        GameUI.doDisableABXY();
    }


    public void Invoke_btnFast() {
        // The click sounds only once the current state has run more than 10 frames, so a handler
        // fired during the first frames of the state makes no sound.
        if (GameUI.stateFrame > 10)
            Common.PlayForcedSound("click");

        imgBtnQuality0.sprite = selSprite;
        imgBtnQuality1.sprite = unSelSprite;
        imgBtnQuality2.sprite = unSelSprite;
        GameUI.qualityLevel = 0;
        // Choice levels 0, 1 and 2 map to project quality levels 6, 7 and 8. For example, Best
        // gives 6 + 2 = 8. The true argument also applies the costly changes, such as
        // anti-aliasing, right away.
        QualitySettings.SetQualityLevel(6 + GameUI.qualityLevel, true);
        GameUI.saveRecord();
    }
    public void Invoke_btnGood() {
        if (GameUI.stateFrame > 10)
            Common.PlayForcedSound("click");

        imgBtnQuality0.sprite = unSelSprite;
        imgBtnQuality1.sprite = selSprite;
        imgBtnQuality2.sprite = unSelSprite;
        GameUI.qualityLevel = 1;
        QualitySettings.SetQualityLevel(6 + GameUI.qualityLevel, true);
        GameUI.saveRecord();
    }
    public void Invoke_btnBest() {
        if (GameUI.stateFrame > 10)
            Common.PlayForcedSound("click");

        imgBtnQuality0.sprite = unSelSprite;
        imgBtnQuality1.sprite = unSelSprite;
        imgBtnQuality2.sprite = selSprite;
        GameUI.qualityLevel = 2;
        QualitySettings.SetQualityLevel(6 + GameUI.qualityLevel, true);
        GameUI.saveRecord();
    }

    public void Invoke_btnSFXOn() {
        if (GameUI.stateFrame > 10)
            Common.PlayForcedSound("click");

        imgBtnSFXOn.sprite = selSprite;
        imgBtnSFXOff.sprite = unSelSprite;
        GameUI.hasSound = true;
        GameUI.saveRecord();
    }
    public void Invoke_btnSFXOff() {
        if (GameUI.stateFrame > 10)
            Common.PlayForcedSound("click");

        imgBtnSFXOn.sprite = unSelSprite;
        imgBtnSFXOff.sprite = selSprite;
        GameUI.hasSound = false;
        GameUI.saveRecord();
    }
    public void Invoke_btnMusicOn() {
        if (GameUI.stateFrame > 10)
            Common.PlayForcedSound("click");

        imgBtnMusicOn.sprite = selSprite;
        imgBtnMusicOff.sprite = unSelSprite;
        GameUI.hasMusic = true;
        GameUI.saveRecord();
    }
    public void Invoke_btnMusicOff() {
        if (GameUI.stateFrame > 10)
            Common.PlayForcedSound("click");


        imgBtnMusicOn.sprite = unSelSprite;
        imgBtnMusicOff.sprite = selSprite;
        GameUI.hasMusic = false;
        GameUI.saveRecord();
    }

    /// <summary>
    /// Unlike the setting handlers, the back button plays its click with no frame check.
    /// </summary>
    public void Invoke_btnBackOptions() {
        Common.PlayForcedSound("click");

        GameUI.setState(GameUI.ST_TITLE);
    }

    public void Invoke_btnLeft() {
        if (GameUI.stateFrame > 10)
            Common.PlayForcedSound("click");

        imgBtnALeft.sprite = selSprite;
        imgBtnARight.sprite = unSelSprite;
        GameUI.controlDirX = -1;
        GameUI.saveRecord();

    }
    public void Invoke_btnRight() {
        if (GameUI.stateFrame > 10)
            Common.PlayForcedSound("click");

        imgBtnALeft.sprite = unSelSprite;
        imgBtnARight.sprite = selSprite;
        GameUI.controlDirX = 1;
        GameUI.saveRecord();
    }

    public void Invoke_btnSensitivity1() {
        if (GameUI.stateFrame > 10)
            Common.PlayForcedSound("click");

        imgBtnSensitivity1.sprite = selSprite;
        imgBtnSensitivity2.sprite = unSelSprite;
        imgBtnSensitivity3.sprite = unSelSprite;
        // Sensitivity is stored as 1, 1.5 or 2, matching the equality tests in Init.
        GameUI.sensitivity = 1;
        GameUI.saveRecord();
    }
    public void Invoke_btnSensitivity2() {
        if (GameUI.stateFrame > 10)
            Common.PlayForcedSound("click");

        imgBtnSensitivity1.sprite = unSelSprite;
        imgBtnSensitivity2.sprite = selSprite;
        imgBtnSensitivity3.sprite = unSelSprite;
        GameUI.sensitivity = 1.5f;
        GameUI.saveRecord();
    }

    public void Invoke_btnSensitivity3() {
        if (GameUI.stateFrame > 10)
            Common.PlayForcedSound("click");

        imgBtnSensitivity1.sprite = unSelSprite;
        imgBtnSensitivity2.sprite = unSelSprite;
        imgBtnSensitivity3.sprite = selSprite;
        GameUI.sensitivity = 2;
        GameUI.saveRecord();
    }

    public void Invoke_Debug_clearData() {
        // Wipes every saved PlayerPrefs key, not only the options, then quits so the game restarts
        // with no saved data. In the editor Application.Quit does nothing.
        PlayerPrefs.DeleteAll();
        Application.Quit();
    }
    public void Invoke_Debug_paySuccess() {
        // Flips the flag on the GameUI instance and rewrites the label with the same text that
        // Init uses.
        GameUI.GetInstance().paySuccessFlag = !GameUI.GetInstance().paySuccessFlag;
        GameObject.Find("txtBtnPurchase").GetComponent<Text>().text = GameUI.GetInstance().paySuccessFlag ? "测试购买：成功" : "测试购买：失败";
    }
    public void Invoke_Debug_regular() {
        GameUI.GetInstance().regularFlag = !GameUI.GetInstance().regularFlag;
        // Looks up txtBtnHeibai by name. That lookup finds only active objects, so it fails while
        // btnHeibai stays hidden.
        GameObject.Find("txtBtnHeibai").GetComponent<Text>().text = GameUI.GetInstance().regularFlag ? "当前：白包" : "当前：黑包";
    }
    public void Invoke_Debug_ClearEnergy() {
        // Passes the negative of the current GameUI.myEnergy as the change.
        DataManager.UpdateEnergy(-GameUI.myEnergy);
    }
    public void Invoke_Debug_AddEnergy() {
        // Adds one unit of energy per press.
        DataManager.UpdateEnergy(1);
    }
}
