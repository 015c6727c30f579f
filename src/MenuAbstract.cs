/*
 * Base for menu screens: Awake strips the clone suffix and removes the overlay, Start hides the
 * loading menu when isMenuLoadSetToHide is set and sets up the top bar, and Update keeps a focused
 * selectable and, once the loading menu is hidden, dispatches defaultState once per Start.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MenuAbstract : MonoBehaviour
{
    public AudioClip menuBgm;
    public Selectable defaultSelect;
    public bool showTopBar;
    public int defaultState;
    public bool isMenuLoadSetToHide = true;

    protected bool m_checkGuide = false;

    public virtual void Awake ()
    {
        // Unity names instantiated copies like "Menu(Clone)", which this turns back into "Menu".
        gameObject.name = gameObject.name.Replace ("(Clone)", "");
        GameUI.removeOverlay ();
    }

    public virtual void Start ()
    {
        if (isMenuLoadSetToHide)
        {
            GameUI.GetInstance().menuLoad.SetToHide(true, false);
        }
        InitTopBar ();
        m_checkGuide = false;
    }

    public virtual void Update ()
    {
        if (defaultSelect)
        {
            // Falls back to defaultSelect when nothing is selected or the selection has been
            // hidden.
            if (!GameUI.selectedButton || !GameUI.selectedButton.gameObject.activeInHierarchy)
            {
                GameUI.selectedButton = defaultSelect;
                GameUI.focusSelectedButton ();
            } 
        }
        if (!m_checkGuide && !GameUI.GetInstance().menuLoad.showFlag)
        {
            m_checkGuide = true;
            Evt<int>.Dispatch("EVT_GAME_STATE_CHANGE", defaultState); // - 大廳新手引導進入房間
        }
    }

    public void Init ()
    {
    }

    public void Show ()
    {
        if (defaultSelect != null)
        {
            GameUI.selectedButton = defaultSelect;
            GameUI.focusSelectedButton ();
        }
        if (menuBgm != null)
        {
            Common.PlayMusic (menuBgm);
        }
	}

	public virtual void InitTopBar ()
	{
		if (showTopBar) {
			TopBarController.Instance.Show ();
		} else {
			TopBarController.Instance.Hide ();
		}
        // defaultState is also stored in UICanvases.shopBackUI.
        UICanvases.shopBackUI = defaultState;
	}
}
