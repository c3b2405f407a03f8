/*
 * Gathers eight button states for three input rows each frame and publishes them in the static btn
 * array as held, pressed-this-frame and released-this-frame. With touch support, each touch is
 * mapped to world space and tested against eight layer masks, filling row 0 only. Otherwise row 0
 * and rows 1 and 2 (the 1P_ and 2P_ inputs) come from named axes and buttons. Edges come from
 * comparing each flag with its value from the previous Update.
 */
using UnityEngine;

public class Game_GetButton : MonoBehaviour
{
	bool itsf;
	int itc;
	float itx,ity;
	public LayerMask[] ckLM;
	Vector2 tp;
	/// <summary>
	/// Indexed [row, state, button]: state 0 is held, 1 is pressed this frame, 2 is released this
	/// frame.
	/// </summary>
	public static bool[,,] btn=new bool[3,3,8];
	Collider2D col;
	bool[,] itsbtnf=new bool[3,8];
	bool[,] itsbtno=new bool[3,8];
	SoundManager soundM;
	void Start()
	{
		itsf=Input.touchSupported;
		soundM=GameObject.Find("SoundManager").GetComponent<SoundManager>();
	}
	void Update()
	{
		if(itsf){
			// Touches only ever set flags, so all flags are cleared first; several touches on one
			// button still give a single true.
			for(int b=0;b<3;b++){
				for(int a=0;a<8;a++){
					itsbtnf[b,a]=false;
				}
			}
			itc=Input.touchCount;
			for(int a=0;a<itc;a++){
				itx=Input.touches[a].position.x;
				ity=Input.touches[a].position.y;
				tp=Camera.main.ScreenToWorldPoint(new Vector3(itx,ity,0));
				// Button a is hit when the touch point overlaps any collider in ckLM[a], so ckLM
				// needs eight entries.
				col=Physics2D.OverlapPoint(tp,ckLM[0]);
				if(col!=null){
					itsbtnf[0,0]=true;
				}
				col=Physics2D.OverlapPoint(tp,ckLM[1]);
				if(col!=null){
					itsbtnf[0,1]=true;
				}
				col=Physics2D.OverlapPoint(tp,ckLM[2]);
				if(col!=null){
					itsbtnf[0,2]=true;
				}
				col=Physics2D.OverlapPoint(tp,ckLM[3]);
				if(col!=null){
					itsbtnf[0,3]=true;
				}
				col=Physics2D.OverlapPoint(tp,ckLM[4]);
				if(col!=null){
					itsbtnf[0,4]=true;
				}
				col=Physics2D.OverlapPoint(tp,ckLM[5]);
				if(col!=null){
					itsbtnf[0,5]=true;
				}
				col=Physics2D.OverlapPoint(tp,ckLM[6]);
				if(col!=null){
					itsbtnf[0,6]=true;
				}
				col=Physics2D.OverlapPoint(tp,ckLM[7]);
				if(col!=null){
					itsbtnf[0,7]=true;
				}
			}
		}else{
			itsbtnf[0,0]=Input.GetAxisRaw("Arrow_Y")>0;
			itsbtnf[0,1]=Input.GetAxisRaw("Arrow_Y")<0;
			itsbtnf[0,2]=Input.GetAxisRaw("Arrow_X")<0;
			itsbtnf[0,3]=Input.GetAxisRaw("Arrow_X")>0;
			itsbtnf[0,4]=Input.GetButton("Accel");
			itsbtnf[0,5]=Input.GetButton("Brake");
			itsbtnf[0,6]=Input.GetButton("Item");
			itsbtnf[0,7]=Input.GetButton("Pause");
			// Rows 1 and 2 have no button 7, so those flags stay false.
			itsbtnf[1,0]=Input.GetAxisRaw("1P_Arrow_Y")>0;
			itsbtnf[1,1]=Input.GetAxisRaw("1P_Arrow_Y")<0;
			itsbtnf[1,2]=Input.GetAxisRaw("1P_Arrow_X")<0;
			itsbtnf[1,3]=Input.GetAxisRaw("1P_Arrow_X")>0;
			itsbtnf[1,4]=Input.GetButton("1P_Accel");
			itsbtnf[1,5]=Input.GetButton("1P_Brake");
			itsbtnf[1,6]=Input.GetButton("1P_Item");
			itsbtnf[2,0]=Input.GetAxisRaw("2P_Arrow_Y")>0;
			itsbtnf[2,1]=Input.GetAxisRaw("2P_Arrow_Y")<0;
			itsbtnf[2,2]=Input.GetAxisRaw("2P_Arrow_X")<0;
			itsbtnf[2,3]=Input.GetAxisRaw("2P_Arrow_X")>0;
			itsbtnf[2,4]=Input.GetButton("2P_Accel");
			itsbtnf[2,5]=Input.GetButton("2P_Brake");
			itsbtnf[2,6]=Input.GetButton("2P_Item");
		}
		// Example: holding for three frames and then letting go gives pressed true only in frame
		// 1, held true in frames 1–3, and released true in frame 4.
		for(int b=0;b<3;b++){
			for(int a=0;a<8;a++){
				if(itsbtnf[b,a]){//押しっぱなし含め、ボタンが押されているか
					btn[b,0,a]=true;
					btn[b,1,a]=!itsbtno[b,a];//ボタンが押された瞬間かどうか
					btn[b,2,a]=false;
					itsbtno[b,a]=true;//ボタンの画面判定更新
				}else{//ボタンが押されていないか
					btn[b,0,a]=false;
					btn[b,1,a]=false;
					btn[b,2,a]=itsbtno[b,a];//ボタンが離された瞬間かどうか
					itsbtno[b,a]=false;//ボタンの画面判定更新
				}
			}
		}
	}
}
