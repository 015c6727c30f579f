/*
 * Fades a full-screen mask image toward a target opacity each frame, and makes it catch clicks
 * only while it is mostly opaque. SetToShow and SetToHide set the target and can also reset the
 * starting opacity. Update then steps the current opacity toward the target and writes it as the
 * image's alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuLoad : MonoBehaviour {
	public bool showFlag
	{
		get{
			// Opacity above halfway counts as shown, and Update uses this to switch raycastTarget,
			// so the mask blocks input only while it is mostly visible.
			return m_curOpacityWhite > 0.5;
		}
	}
	public Image imgMaskWhite;
	private float m_curOpacityWhite;
	private float m_targetOpacityWhite;
	void Start () {
		imgMaskWhite.color = new Color (0, 0, 0, 0);
	}
	 
	// Update is called once per frame
	void Update () {
		if (m_curOpacityWhite != m_targetOpacityWhite) {
			if (m_curOpacityWhite < m_targetOpacityWhite) {
				// The step is 0.02 per frame, so a full fade from 0 to 1 takes about 50 frames.
				m_curOpacityWhite += 0.02f;
			}
			if (m_curOpacityWhite > m_targetOpacityWhite) {
				m_curOpacityWhite -= 0.02f;
			}

		}
		imgMaskWhite.color = new Color (0, 0, 0, m_curOpacityWhite);
		if (!showFlag&&imgMaskWhite.raycastTarget) {
			imgMaskWhite.raycastTarget = false;
		} else if (showFlag&&!imgMaskWhite.raycastTarget) {
			imgMaskWhite.raycastTarget = true;
		}
	}
	/// <summary>
	/// With the defaults (true, false), opacity restarts at 0 and fades in, while now = true jumps
	/// straight to 1.
	/// </summary>
	public void SetToShow(bool setcurOpacity = true , bool now = false)
	{
		Debug.Log ("SetToShow");
		m_targetOpacityWhite = 1;
		if (setcurOpacity) {
			m_curOpacityWhite = now? 1 : 0;	
		}
	}

	public void SetToHide(bool setcurOpacity = true , bool now = false)
	{
		Debug.Log ("SetToHide");
		m_targetOpacityWhite = 0;
		if (setcurOpacity) {
			m_curOpacityWhite = now? 0 : 1;	
		}
	}
}
