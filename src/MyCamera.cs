using UnityEngine;

/// <summary>
/// The scene's main camera, "MyCamera". Menus place it and shots face it. During a run it
/// follows the camera target at the title's offset; on stage select it slides toward the
/// tapped stage.
/// </summary>
public class MyCamera : MonoBehaviour
{
    static MyCamera _instance;

    public static MyCamera getInstance()
    {
        if (_instance == null)
        {
            _instance = GameObject.Find("MyCamera").GetComponent<MyCamera>();
        }
        return _instance;
    }

    void Awake()
    {
        _instance = this;
    }

    void LateUpdate()
    {
        if (GameUI.state == GameUI.ST_READY || GameUI.state == GameUI.ST_GAME || GameUI.state == GameUI.ST_GAMEOVER || GameUI.state == GameUI.ST_STAGECLEAR)
        {
            transform.position = MapManager.targetCamPos + new Vector3(0, 2.5f, -82);
        }
        else if (GameUI.state == GameUI.ST_STAGESELECT)
        {
            transform.position += (GameUI.targetUICamPos - transform.position.x) * GameUI.uiMorphSpeed * Vector3.right;
        }
    }
}
