/*
 * Plays a scripted ending cutscene that is driven by a frame counter in FixedUpdate. Start points
 * the camera at this object, finds the three dialog Text fields and the black overlay, records
 * where the five characters start, and hides the menu and top bar. Each fixed step then moves the
 * cached positions, swaps dialog lines at set frames and reveals their text a little at a time. At
 * the end of the step it writes the positions back to the characters. Past frame 2880 it only
 * fades the overlay to black.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndingCamera2: MonoBehaviour
{
	private int stateFrame;

	public GameObject[] charList;

	/// <summary>
	/// Working copies of the five character positions. FixedUpdate edits these and copies them onto
	/// charList at the end of each step, so charList needs at least five entries.
	/// </summary>
	private Vector3[] pos = new Vector3[5];
	private float alpha;

	public static Text[] txtDialog = new Text[3];
	public static string[] strDialog = new string[3];
	/// <summary>
	/// How many characters of each line are shown so far. It is kept as a float so it can grow by a
	/// fraction each step.
	/// </summary>
	private float[] dialogLen = new float[3];

	public static GameObject objBlack;
	
	// Use this for initialization
	void Start ()
	{
		MyCamera.getInstance().transform.position = this.transform.position;

		objBlack = GameObject.Find("imgBlack");
		for(int i = 0; i < 3; i++){
			txtDialog[i] = GameObject.Find("txtDialog"+(i+1)).GetComponent<Text>();
			txtDialog[i].text = string.Empty;
			strDialog[i] = string.Empty;
		}
		objBlack.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);

		for(int i = 0; i < 5; i++){
			pos[i] = charList[i].transform.position;
		}
		GameUI.GetInstance().menuLoad.SetToHide(true, false);
		TopBarController.Instance.Hide();
	}

	void FixedUpdate ()
	{
		stateFrame ++;
		if(stateFrame < 120){
			for(int i = 0; i < 1; i ++){
				Vector3 dxPos = pos[0] + Vector3.back * 10f + Vector3.up * 2f + Vector3.right * 5f;
				dxPos.x += -9 + Common.Rnd(18);
				dxPos.y += -3 + Common.Rnd(6);
				dxPos.z += -2f + Common.Rnd(4f);
				GameObject fx = GameObject.Instantiate(MapManager.GetInstance().fxList[0], dxPos, Quaternion.identity) as GameObject;
				fx.transform.parent = MapManager.rootRoom.transform;
				fx.transform.localScale = Vector3.one * (1f+Common.Rnd(2f));
			}
		}

		// Makes character 0 bob: it rises 0.2 on frames that leave remainder 1 mod 4 and drops
		// 0.26 on remainder 3, so it sinks 0.06 net every four frames.
		if(stateFrame % 4 == 1){
			pos[0].y += 0.2f;
		}
		if(stateFrame % 4 == 3){
			pos[0].y -= 0.26f;
		}
		// The z angle falls 0.03 per frame, so at frame 1000 it is -52.
		charList[0].transform.eulerAngles = new Vector3(8f, -3f, -22f+stateFrame*-0.03f);
		GameObject.Find("bossshield").transform.eulerAngles = new Vector3(10f, 0f, -20f+stateFrame*-0.1f);

		if(stateFrame == 120){
			txtDialog[0].color = Color.gray;
			strDialog[0] = "憎尸： 呃…… 我是智者憎尸……\n          我失算了…";
			// Setting the length to zero restarts the typing reveal for the new line.
			dialogLen[0] = 0;
		}
		for(int i = 2; i < 5; i++){
			pos[i].y += Mathf.Sin(i+stateFrame*0.1f)*0.01f;
		}

		if(stateFrame > 360 && stateFrame < 480){
			pos[1].x -= 0.18f;
			pos[1].y -= 0.04f;
		}
		if(stateFrame > 480 && stateFrame < 540){
			pos[1].x -= 0.04f;
			pos[1].y -= 0.06f;
		}
		if(stateFrame == 540){
			txtDialog[0].color = Color.red;
			strDialog[0] = "死亡信使：这就是我来的原因";
			dialogLen[0] = 0;
		}
		if(stateFrame > 660 && stateFrame < 960){
			// Attaches the skull to character 1 and re-pins it 3 units below that character every
			// step, so it follows as the character climbs 0.3 per step.
			GameObject.Find("bossskull").transform.parent = charList[1].transform;
			GameObject.Find("bossskull").transform.position = pos[1] + Vector3.down * 3f;
			GameObject.Find("bossskull").transform.localScale = Vector3.one * 0.7f;
			
			pos[1].x -= 0.1f;
			pos[1].y += 0.3f;
		}
		if(stateFrame == 780){
			// A single space is used to clear the line: with an empty string the reveal check 0 <
			// 0 would fail and the old text would stay on screen.
			strDialog[0] = " ";
			dialogLen[0] = 0;
		}


		if(stateFrame == 840){
			txtDialog[0].color = Color.green;
			strDialog[0] = "安杰丽珂： 真是个奇怪的人";
			dialogLen[0] = 0;
		}

		if(stateFrame == 1020){
			strDialog[0] = " ";
			dialogLen[0] = 0;
		}
		if(stateFrame == 1140){
			txtDialog[0].color = Color.yellow;
			strDialog[0] = "约翰逊：我们应该帮他一下吗？";
			dialogLen[0] = 0;
		}

		if(stateFrame > 1440 && stateFrame < 1680){
			GameObject.Find("bossheart").transform.parent = this.transform;
			GameObject.Find("bossheart").transform.position += Vector3.up * 0.12f;
		}

		if(stateFrame == 1500){
			strDialog[0] = " ";
			dialogLen[0] = 0;
		}

		if(stateFrame == 1680){
			txtDialog[0].color = Color.grey;
			strDialog[0] = "憎尸：喔喔…… 我是憎尸的心脏\n         跟你们玩很开心";
			dialogLen[0] = 0;
		}
		if(stateFrame > 1680 && stateFrame < 2040){
			GameObject.Find("bossheart").transform.position += Vector3.up * Mathf.Sin(stateFrame*0.1f)*0.06f;
		}

		if(stateFrame == 2040){
			txtDialog[0].color = Color.grey;
			strDialog[0] = "憎尸： 但我在这里的工作已经完成，\n         我现在必须回到我父亲那里去";
			dialogLen[0] = 0;
		}
				
		if(stateFrame > 2040 && stateFrame < 2340){
			GameObject.Find("bossheart").transform.position += (Vector3.up + Vector3.right) * 0.2f;
		}

		if(stateFrame == 2400){
			txtDialog[0].color = Color.green;
			strDialog[0] = "安杰丽珂： 怪异的东西…这个游戏的评级是多少？\n               你确定我们12岁的粉丝可以吗？";
			dialogLen[0] = 0;
		}

		// Typing reveal: each step adds 0.4 characters, so a 10-character line is fully shown
		// after 25 steps. The increment is under 1 and only runs while below Length, so its floor
		// never exceeds the string length.
		for(int i = 0; i < 3; i++){
			if(dialogLen[i] < strDialog[i].Length){
				dialogLen[i] += 0.4f;
				int deltaLen = Mathf.FloorToInt(dialogLen[i]);
				txtDialog[i].text = strDialog[i].Substring(0, deltaLen);
			}
		}



		// The overlay alpha rises 0.02 per step and reaches opaque in about 50 steps. After that
		// the closing message goes into the third dialog slot, and the early return leaves the
		// characters where they are.
		if(stateFrame > 2880){
			if(alpha < 1){
				alpha += 0.02f;
				objBlack.GetComponent<Image>().color = new Color(0f, 0f, 0f, alpha);
			}else{
				strDialog[2] = "感谢玩到最后。";
			}
			return;
		}
		for(int i = 0; i < 5; i++){
			charList[i].transform.position = pos[i];
		}
	}
}
