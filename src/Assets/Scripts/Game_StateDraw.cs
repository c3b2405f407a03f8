/*
 * Shows a coloured message through this object's CharParent at a chosen x; Update then counts stc
 * down by one a frame and clears the text when it reaches zero.
 */
using UnityEngine;

public class Game_StateDraw : MonoBehaviour {
	private int stc;	//メッセージを消すまでの残りフレーム数(0なら消さない)
	private CharParent stCP;
	void Awake () {
		stCP = GetComponent<CharParent>();
	}
	void Update () {
		if(stc > 0){
			stc--;
			if(stc == 0){
				stCP.ClrText();
			}
		}
	}
	//メッセージをxを中心に表示させる(前のメッセージの残りは消す)
	public void StateShow (int frames, float x, string text, float r, float g, float b) {
		stCP.SetText(text, r, g, b);
		for(int i = text.Length; i < transform.childCount; i++){
			Destroy(transform.GetChild(i).gameObject);
		}
		// Five characters at x = 1 put the object at x = 0.68.
		transform.position = new Vector3(x - (text.Length - 1) * 0.08f, transform.position.y, transform.position.z);
		stc = frames;
	}
}
