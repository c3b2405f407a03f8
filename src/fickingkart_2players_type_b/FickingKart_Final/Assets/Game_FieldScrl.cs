/*
 * Draws the arena view each frame for one screen, or for two side-by-side screens when
 * Game_TimePlus.gamem is 1. Awake binds one background controller per screen, and Start caches the
 * kart and item sprites. Update calls bgscr while Game_TimePlus.gamef is not 4 and pausef is
 * false. For each screen, bgscr turns the background around the followed kart, then places every
 * kart and item display object by rotating its offset from that kart by the screen angle. It then
 * shows or hides each object and sets its sprite, tint and scale, reading state from the static
 * arrays of Game_KartBorn and Game_ItemBorn.
 */
using UnityEngine;

public class Game_FieldScrl : MonoBehaviour
{
	int irc;
	/// <summary>
	/// First index is the driver number ktdn (0–62), second the facing frame 0–15, one frame per
	/// 22.5 degrees.
	/// </summary>
	Sprite[,] ktChr=new Sprite[63,16];//カート画像
	/// <summary>
	/// Sprites game_itemc_0..8; indexes 5–8 are the animation frames used for item type 8.
	/// </summary>
	Sprite[] itChr=new Sprite[9];

	/// <summary>
	/// Per-screen rotation in degrees, added to every object's bearing in bgscr.
	/// </summary>
	public static float[] bgan=new float[2];//角度制御変数
	/// <summary>
	/// 0 makes the screen follow the kart's heading; any other value spins the background by 1
	/// degree per call.
	/// </summary>
	public static int[] bgmode=new int[2];//表示モード(カートの位置固定か背景が動くか)
	BGParent[] mainBGP=new BGParent[2];
	void Awake(){
		// The second controller is only looked up in 2P mode, so bgscr must not be called with
		// bnum 1 otherwise.
		if(Game_TimePlus.gamem==1){//2P対戦
			for(int a=0;a<2;a++){
				mainBGP[a]=GameObject.Find("BGParent_Main"+a).GetComponent<BGParent>();//闘技場背景画像
			}
		}else{
			mainBGP[0]=GameObject.Find("BGParent_Main").GetComponent<BGParent>();//闘技場背景画像
		}
		irc=0;//処理順番絵画像
	}
	void Start()
	{
		for(int a=0;a<63;a++){
			for(int b=0;b<16;b++){
				Sprite[] all=Resources.LoadAll<Sprite>("Images/drivers/driver_"+a+"/");
				// Find leaves the entry null if no sprite in the folder has the expected name.
				ktChr[a,b]=System.Array.Find<Sprite>(all,sprite=>sprite.name.Equals("game_driver_"+a+"_"+b));//対応する画像を配列に記録
			}
		}
		for(int a=0;a<9;a++){
			Sprite[] all=Resources.LoadAll<Sprite>("Images/other/");
			itChr[a]=System.Array.Find<Sprite>(all,sprite=>sprite.name.Equals("game_itemc_"+a));
		}
	}

	// Update is called once per frame
	void Update()
	{
		if(Game_TimePlus.gamef!=4&&!Game_TimePlus.pausef){
			// Screen 0 follows kart 0 and, in 2P, screen 1 follows kart 1.
			bgscr(0,0,irc);//背景スクロール一件目
			if(Game_TimePlus.gamem==1){//2P対戦
				bgscr(1,1,irc);//背景スクロール二件目
			}
			// irc flips between 0 and 1 on every frame that is processed.
			if(irc==0){
				irc=1;
			}else{
				irc=0;
			}
		}
	}
	public void bgscr(int bnum,int ckid,int irc)
	{
		// Example: ktan 90 gives bgan 0 and ktan 180 gives -90, cancelling the followed kart's own
		// heading.
		if(bgmode[bnum]==0){//自機の角度から画面が回転するように設定
			bgan[bnum]=-(Game_KartBorn.ktOB[ckid].GetComponent<Game_KartCtrl>().ktan-90);
		}else{//背景のみ回転するように
			bgan[bnum]=bgan[bnum]-1;
		}
		// Passes the followed kart's position in world units (×0.01), the point (x, -0.88) that
		// the placement below also uses as its anchor, and two corner points:
		// (-2.24,-1.44)–(0,1.44) with x -1.04 for screen 0, and (0,-1.44)–(2.24,1.44) with x 1.04
		// for screen 1.
		if(Game_TimePlus.gamem==1){//2P対戦
			mainBGP[bnum].CRotBG(new Vector3(Game_KartBorn.ktOB[ckid].GetComponent<Game_KartCtrl>().ktx*0.01f,Game_KartBorn.ktOB[ckid].GetComponent<Game_KartCtrl>().kty*0.01f,0),new Vector3((bnum*2.08f)-1.04f,-0.88f,0),new Vector3((bnum*2.24f)-2.24f,-1.44f,0),new Vector3(bnum*2.24f,1.44f,0),bgan[bnum]);//背景用関数実行
		}else{//1P対戦
			mainBGP[bnum].CRotBG(new Vector3(Game_KartBorn.ktOB[ckid].GetComponent<Game_KartCtrl>().ktx*0.01f,Game_KartBorn.ktOB[ckid].GetComponent<Game_KartCtrl>().kty*0.01f,0),new Vector3(0,-0.88f,0),new Vector3(-2.24f,-1.44f,0),new Vector3(2.24f,1.44f,0),bgan[bnum]);//背景用関数実行
		}
		//カートの位置計算
		for(int b=0;b<Game_KartBorn.ktm;b++){
			// angl is the bearing from kart b to the followed kart; negating leng below turns it
			// into the offset from the followed kart to kart b, rotated by bgan degrees around the
			// anchor. The followed kart has leng 0 and sits exactly on the anchor.
			float angl=Mathf.Atan2(Game_KartBorn.ktOB[ckid].GetComponent<Game_KartCtrl>().kty*0.01f-Game_KartBorn.ktOB[b].GetComponent<Game_KartCtrl>().kty*0.01f,Game_KartBorn.ktOB[ckid].GetComponent<Game_KartCtrl>().ktx*0.01f-Game_KartBorn.ktOB[b].GetComponent<Game_KartCtrl>().ktx*0.01f);//表示位置の角度
			float leng=Mathf.Sqrt(Mathf.Pow(Game_KartBorn.ktOB[ckid].GetComponent<Game_KartCtrl>().ktx*0.01f-Game_KartBorn.ktOB[b].GetComponent<Game_KartCtrl>().ktx*0.01f,2)+Mathf.Pow(Game_KartBorn.ktOB[ckid].GetComponent<Game_KartCtrl>().kty*0.01f-Game_KartBorn.ktOB[b].GetComponent<Game_KartCtrl>().kty*0.01f,2));//表示位置の距離
			float cx;
			if(Game_TimePlus.gamem==1){//2P対戦
				cx=Mathf.Cos(angl+((bgan[bnum]*Mathf.PI)/180))*(-leng)+(bnum*2.08f)-1.04f;//座標を角度から算出
			}else{//1P対戦
				cx=Mathf.Cos(angl+((bgan[bnum]*Mathf.PI)/180))*(-leng);//座標を角度から算出
			}
			float cy=Mathf.Sin(angl+((bgan[bnum]*Mathf.PI)/180))*(-leng)+(-0.88f);
			Game_KartBorn.ktvOB[bnum,b].transform.position=new Vector3(cx,cy,0);//画像位置更新
			// Lower on screen draws in front: cy -0.88 gives 72-(-22+30)=64; results are clamped
			// to 10..78, so cy 1.52 gives 4, which is raised to 10.
			Game_KartBorn.ktvOB[bnum,b].GetComponent<SpriteRenderer>().sortingOrder=Mathf.Min(Mathf.Max(10,Mathf.RoundToInt(72-(cy*25+30))),78);
			// Position is set even while hidden, so an object reappears once it re-enters the
			// rectangle: x in [-2.32,-0.08) for screen 0 or [0.08,2.32) for screen 1 in 2P,
			// [-2.32,2.32) in 1P, and y in [-1.52,1.52).
			if(Game_TimePlus.gamem==1){//2P対戦
				if(Game_KartBorn.ktvOB[bnum,b].activeSelf){
					if(cx<(bnum*2.4f)-2.32f||(bnum*2.4f)-0.08f<=cx||cy<-1.52f||1.52f<=cy){
						Game_KartBorn.ktvOB[bnum,b].SetActive(false);//非表示
					}
				}else{
					if((bnum*2.4f)-2.32f<=cx&&cx<(bnum*2.4f)-0.08f&&-1.52f<=cy&&cy<1.52f){
						Game_KartBorn.ktvOB[bnum,b].SetActive(true);//表示
					}
				}
			}else{
				if(Game_KartBorn.ktvOB[bnum,b].activeSelf){
					if(cx<-2.32f||2.32f<=cx||cy<-1.52f||1.52f<=cy){
						Game_KartBorn.ktvOB[bnum,b].SetActive(false);//非表示
					}
				}else{
					if(-2.32f<=cx&&cx<2.32f&&-1.52f<=cy&&cy<1.52f){
						Game_KartBorn.ktvOB[bnum,b].SetActive(true);//表示
					}
				}
			}
			if(Game_KartBorn.ktvOB[bnum,b].activeSelf){//表示中のカートのみ処理
				// ktdamg%18*20 adds a spin of 0–340 degrees while damaged. For the followed kart
				// in mode 0, ktan+bgan-90 is 0, so it shows frame 0 unless spinning. The int cast
				// truncates toward zero.
				int aa=(int)((Game_KartBorn.ktOB[b].GetComponent<Game_KartCtrl>().ktan-Game_KartBorn.ktOB[b].GetComponent<Game_KartCtrl>().ktdamg%18*20+(bgan[bnum]-90f))/22.5f);//カートの角度と背景回転の角度から、どの画像を採用するか計算
				// Adds or subtracts 16 until the frame is in 0..15, e.g. -40 becomes -24, then -8,
				// then 8.
				do{
					if(aa<0){
						aa+=16;
					}
					if(aa>=16){
						aa-=16;
					}
				}while(aa<0||16<=aa);
				Game_KartBorn.ktvOB[bnum,b].GetComponent<SpriteRenderer>().sprite=ktChr[Game_KartBorn.ktOB[b].GetComponent<Game_KartCtrl>().ktdn,aa];//計算したように画像更新
				Game_KartBorn.ktvOB[bnum,b].GetComponent<SpriteRenderer>().flipX=!(aa%8==0);//aaが0か8のとき以外は左右反転した画像を表示
				if(Game_KartBorn.ktOB[b].GetComponent<Game_KartCtrl>().kttelp>0){//無敵状態ならば、被ダメ時ビカビカ演出
					// Alpha is |kttelp-36|*7/255: kttelp 36 is fully transparent and kttelp 1
					// gives 245/255, so alpha dips to 0 at 36 and rises on either side.
					Game_KartBorn.ktvOB[bnum,b].GetComponent<SpriteRenderer>().color=new Color(1,1,1,Mathf.Abs((Game_KartBorn.ktOB[b].GetComponent<Game_KartCtrl>().kttelp-36)*7)/255f);//点滅
				}else if(Game_KartBorn.ktOB[b].GetComponent<Game_KartCtrl>().ktmtk>0){//何かの状態異常ならば、カートをそれっぽい色に変える範囲
					// Each tint covers two consecutive values of ktmtk%12, so the colour steps
					// through six tints as ktmtk changes.
					switch(Game_KartBorn.ktOB[b].GetComponent<Game_KartCtrl>().ktmtk%12){//絵のチェンジ要素
					case 10:
					case 11:
						Game_KartBorn.ktvOB[bnum,b].GetComponent<SpriteRenderer>().color=new Color(1f,0.5f,0.5f,1);//赤
						break;
					case 8:
					case 9:
						Game_KartBorn.ktvOB[bnum,b].GetComponent<SpriteRenderer>().color=new Color(0.75f,0.75f,0.5f,1);//黄
						break;
					case 6:
					case 7:
						Game_KartBorn.ktvOB[bnum,b].GetComponent<SpriteRenderer>().color=new Color(0.5f,1f,0.5f,1);//緑
						break;
					case 4:
					case 5:
						Game_KartBorn.ktvOB[bnum,b].GetComponent<SpriteRenderer>().color=new Color(0.5f,0.75f,0.75f,1);//シアン
						break;
					case 2:
					case 3:
						Game_KartBorn.ktvOB[bnum,b].GetComponent<SpriteRenderer>().color=new Color(0.5f,0.5f,1f,1);//青
						break;
					case 0:
					case 1:
						Game_KartBorn.ktvOB[bnum,b].GetComponent<SpriteRenderer>().color=new Color(0.75f,0.5f,0.75f,1);//マゼンタ
						break;
					}
				}else{
					// Colour stays on the renderer, so it has to be reset once an effect ends.
					Game_KartBorn.ktvOB[bnum,b].GetComponent<SpriteRenderer>().color=new Color(1,1,1,1);
				}
				if(Game_KartBorn.ktOB[b].GetComponent<Game_KartCtrl>().ktmini>0){//ミニ化状態の場合、大きさを半分にする
					Game_KartBorn.ktvOB[bnum,b].transform.localScale=new Vector3(0.005f,0.005f,0);//大きさを半分に
				}else{
					Game_KartBorn.ktvOB[bnum,b].transform.localScale=new Vector3(0.01f,0.01f,0);
				}
			}
		}
		// Items use the same placement, sorting and visibility rules as karts. Null slots are
		// skipped, and their display objects are left untouched.
		for(int b=0;b<Game_ItemBorn.itm;b++){
			if(Game_ItemBorn.itOB[b]!=null){//消滅したアイテムは処理しない
			float angl=Mathf.Atan2(Game_KartBorn.ktOB[ckid].GetComponent<Game_KartCtrl>().kty*0.01f-Game_ItemBorn.itOB[b].GetComponent<Game_ItemCtrl>().ity*0.01f,Game_KartBorn.ktOB[ckid].GetComponent<Game_KartCtrl>().ktx*0.01f-Game_ItemBorn.itOB[b].GetComponent<Game_ItemCtrl>().itx*0.01f);
			float leng=Mathf.Sqrt(Mathf.Pow(Game_KartBorn.ktOB[ckid].GetComponent<Game_KartCtrl>().ktx*0.01f-Game_ItemBorn.itOB[b].GetComponent<Game_ItemCtrl>().itx*0.01f,2)+Mathf.Pow(Game_KartBorn.ktOB[ckid].GetComponent<Game_KartCtrl>().kty*0.01f-Game_ItemBorn.itOB[b].GetComponent<Game_ItemCtrl>().ity*0.01f,2));//表示位置の距離
			float cx;
			if(Game_TimePlus.gamem==1){//2P対戦
				cx=Mathf.Cos(angl+((bgan[bnum]*Mathf.PI)/180))*(-leng)+(bnum*2.08f)-1.04f;
			}else{//1P対戦
				cx=Mathf.Cos(angl+((bgan[bnum]*Mathf.PI)/180))*(-leng);
			}
			float cy=Mathf.Sin(angl+((bgan[bnum]*Mathf.PI)/180))*(-leng)+(-0.88f);
			Game_ItemBorn.itvOB[bnum,b].transform.position=new Vector3(cx,cy,0);
			Game_ItemBorn.itvOB[bnum,b].GetComponent<SpriteRenderer>().sortingOrder=Mathf.Min(Mathf.Max(10,Mathf.RoundToInt(72-(cy*25+30))),78);
			if(Game_TimePlus.gamem==1){//2P対戦
				if(Game_ItemBorn.itvOB[bnum,b].activeSelf){
					if(cx<(bnum*2.4f)-2.32f||(bnum*2.4f)-0.08f<=cx||cy<-1.52f||1.52f<=cy){
						Game_ItemBorn.itvOB[bnum,b].SetActive(false);
					}
				}else{
					if((bnum*2.4f)-2.32f<=cx&&cx<(bnum*2.4f)-0.08f&&-1.52f<=cy&&cy<1.52f){
						Game_ItemBorn.itvOB[bnum,b].SetActive(true);
					}
				}
			}else{//1P対戦
				if(Game_ItemBorn.itvOB[bnum,b].activeSelf){
					if(cx<-2.32f||2.32f<=cx||cy<-1.52f||1.52f<=cy){
						Game_ItemBorn.itvOB[bnum,b].SetActive(false);
					}
				}else{
					if(-2.32f<=cx&&cx<2.32f&&-1.52f<=cy&&cy<1.52f){
						Game_ItemBorn.itvOB[bnum,b].SetActive(true);
					}
				}
			}
			if(Game_ItemBorn.itvOB[bnum,b].activeSelf){
				// Types 5, 6 and 7 reuse the sprites of 0, 1 and 2. Type 8 advances through
				// sprites 5–8 every 4 steps of itt and stays on 8 from itt 12 upward. Any other
				// type keeps its previous sprite.
				switch(Game_ItemBorn.itOB[b].GetComponent<Game_ItemCtrl>().itn){
				case 0:
				case 5:
					Game_ItemBorn.itvOB[bnum,b].GetComponent<SpriteRenderer>().sprite=itChr[0];
					break;
				case 1:
				case 6:
					Game_ItemBorn.itvOB[bnum,b].GetComponent<SpriteRenderer>().sprite=itChr[1];
					break;
				case 2:
				case 7:
					Game_ItemBorn.itvOB[bnum,b].GetComponent<SpriteRenderer>().sprite=itChr[2];
					break;
				case 3:
					Game_ItemBorn.itvOB[bnum,b].GetComponent<SpriteRenderer>().sprite=itChr[3];
					break;
				case 4:
					Game_ItemBorn.itvOB[bnum,b].GetComponent<SpriteRenderer>().sprite=itChr[4];
					break;
				case 8:
					if(Game_ItemBorn.itOB[b].GetComponent<Game_ItemCtrl>().itt<4){
						Game_ItemBorn.itvOB[bnum,b].GetComponent<SpriteRenderer>().sprite=itChr[5];
					}else if(Game_ItemBorn.itOB[b].GetComponent<Game_ItemCtrl>().itt<8){
						Game_ItemBorn.itvOB[bnum,b].GetComponent<SpriteRenderer>().sprite=itChr[6];
					}else if(Game_ItemBorn.itOB[b].GetComponent<Game_ItemCtrl>().itt<12){
						Game_ItemBorn.itvOB[bnum,b].GetComponent<SpriteRenderer>().sprite=itChr[7];
					}else{
						Game_ItemBorn.itvOB[bnum,b].GetComponent<SpriteRenderer>().sprite=itChr[8];
					}
					break;
				}
			}
			}
		}
	}
}
