using UnityEngine;

public class TweenAutoRotate : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Two degrees per frame, so spin speed depends on frame rate.
        transform.Rotate(new Vector3(0, 0, 2));  //旋转
	}
}
