using UnityEngine;

/// <summary>
/// The scene's main camera, "MyCamera". Menus place it and shots face it.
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
}
