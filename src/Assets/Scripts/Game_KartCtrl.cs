/*
 * Runs one kart each frame. It takes input from a player's buttons or from CPU steering toward a
 * checkpoint ahead, then updates acceleration, steering, item use and timers. It moves the kart on
 * a grid of 16-pixel tiles, detects laps and the finish, applies tile effects, and resolves
 * trigger contacts with other karts and items. State is shared through static fields of
 * Game_CourseInit (grid and checkpoints), Game_KartBorn.ktOB (all karts) and Game_TimePlus (mode
 * and flags). KBorn must run before gameplay Update, because Update uses the sound, item and
 * display references that KBorn looks up.
 */
using UnityEngine;

public class Game_KartCtrl : MonoBehaviour {
	/// <summary>
	/// ktpn selects the control path in Update: 0 is player 1, 1 is player 2, 2 is CPU. ktdn is
	/// used only to index the best-record table.
	/// </summary>
	public int ktpn,ktdn;
	public float ktx,kty,ktox,ktoy,ktsp,ktan,ktslip;	//X座標,Y座標,元のX座標,元のY座標,移動速度,移動角度,横滑り移動量
	public int ktcl;	//次のチェックポイント通過までの残り走行距離
	public float ktcpp;	//次のチェックポイントがある方角(単位は°)
	public float ktac,ktacm,ktgr;	//アクセル,最大アクセル,ハンドル量
	public bool ktdt;	//未舗装路にいるかどうか
	public int ktoffl;	//横滑り量の倍率
	public int ktmtk;	//★中用タイマー
	public int ktmini;	//ミニ化中用タイマー
	public int ktdamg;	//ダメージ時タイマー
	public int kttelp;	//テレポート中用タイマー
	public int ktwhc,ktwht;	//穴床に落ちた回数(ktwhc)/穴床に落ちてからのカウント(ktwht)
	public int ktrank;	//順位
	public float[] ktpf = new float[3];	//車の性能(順に加速・最高速・曲がれる速さ)
	public bool[] ktbtn = new bool[5];	//コントローラ(左・右・アクセル・ブレーキ・アイテム)
	public bool ktrev;	//逆走判定
	public int ktlap;	//表示ラップ数
	public bool ktrgl;	//ゴール線を逆向きに通ったかどうか
	public int ktgoal,ktitem,ktstar;	//ゴール順位,アイテム番号,スター所持数
	public int kttdt;	//持続アイテムの持続カウント
	public bool ktiusef;	//アイテム使用時にT
	public bool ktclashf;	//集計用フラグ
	public bool ktcoutf;	//集計用フラグ
	private Game_StateDraw stSD;
	private Game_KartBorn kpKB;
	private Game_ItemBorn ipIB;
	private SoundManager soundM;
	/// <summary>
	/// Three slots for deployed persistent items. While any slot is non-null, the item button fires
	/// from these slots instead of from ktitem.
	/// </summary>
	public GameObject[] ktblsp = new GameObject[3];
	/// <summary>
	/// Slot 1 is filled and drawn only in split-screen mode (gamem 1).
	/// </summary>
	private BGParent[] mainBGP = new BGParent[2];
	void Update () {
		if(Game_TimePlus.gamef!=4 && !Game_TimePlus.pausef){	//ゲームの進行が停止してなかったら
			// Tile index is clampedRow*fldw+clampedCol. For example ktx=40, kty=20 gives column 2,
			// row 1, index fldw+2. Clamping keeps positions on the field edge inside the array.
			ktcl=Game_CourseInit.cpuf[Mathf.Min(
				Mathf.Max(
				0,
				Mathf.FloorToInt(kty/16)
				),
			Game_CourseInit.fldh-1)*Game_CourseInit.fldw+Mathf.Min(
				Mathf.Max(
					0,
				Mathf.FloorToInt(ktx/16)
				),
			Game_CourseInit.fldw-1)];	//現在いるブロックから次のチェックポイント通過までの残り走行距離を取得させる
			// cpul holds checkpoint x,y tile pairs, scaled by 16 to pixels. The target is 10
			// entries past ktcl, wrapping by cpull. For example cpull=50 and ktcl=45 gives entry
			// 5, read at indices 10 and 11. The result is in degrees, from -180 to 180.
			ktcpp=Mathf.Atan2(Game_CourseInit.cpul[(ktcl+10)%Game_CourseInit.cpull*2+1]*16-kty,Game_CourseInit.cpul[(ktcl+10)%Game_CourseInit.cpull*2]*16-ktx)*180/Mathf.PI;	//次のチェックポイントがある方角を計算させる
			//ゴールしたかどうかで処理を判断させる
			//ゴールしてない場合はコントローラを操作させる
			if(Game_TimePlus.gamef==1 || Game_TimePlus.gamef==2 || Game_TimePlus.gamef==3){	//ゲームの進行中または変わろうとしてる場合
				if(ktgoal<=0){	//ゴールしてないなら
					if(ktpn==0){	//プレイヤー1なら
						KartCtrl_1P();
					}
					if(ktpn==1){	//プレイヤー2なら
						KartCtrl_2P();
					}
					if(ktpn==2){	//CPUなら
						KartCtrl_CP();
					}
				}else{	//ゴールしたなら
					// A kart that has finished keeps driving on the CPU steering logic.
					KartCtrl_CP();
				}
			}
			//ダメージを受けてる途中でなければ処理させる
			if(ktdamg>0){
				// While damaged, acceleration, steering, item use and the kttdt countdown are
				// frozen. Movement below still applies the current ktac and ktgr.
				ktdamg--;
			}else{
				//★中なら超高速で
				if(ktmtk>0){
					ktacm=110;
				}else if(ktdt){	//未舗装路上なら遅く
					ktacm=32;
				}else{
					// Top speed stat plus up to 15 from stars. For example ktpf[1]=80 and
					// ktstar=20 gives a cap of 95.
					ktacm=ktpf[1]+Mathf.Min(ktstar,15);
				}
				if(ktmini>0){	//ミニ化中なら最大アクセルを半分に
					ktacm/=2;
				}
				if(ktbtn[3]){	//ブレーキをかけてたら
					//走行中にブレーキをかけると効果音が鳴る
					if(ktac>0 && ktpn!=2){
						soundM.sePlay(5,0.5f);
					}
					ktac=Mathf.Max(ktac-1,0);
				}else if(ktac<=ktacm){	//ブレーキしてないかつアクセルが最大アクセル以下なら
					if(ktbtn[2]){	//アクセルをかけてたら
						ktac=Mathf.Min(ktac+ktpf[0],ktacm);
					}else{	//かけてないなら
						ktac=Mathf.Max(ktac-ktpf[0]/2,0);
					}
				}else{	//最大アクセルを超えてたら減速させる
					if(ktdt){	//未舗装路上なら
						ktac=Mathf.Max(ktac-1,0);
					}else{
						ktac=Mathf.Max(ktac-ktpf[0]*2,0);
					}
				}
				//左右どっち方向に曲がるかハンドル量はどれだけ曲がるか決めさせる
				if(ktbtn[0]){	//左ハンドルを切ったら
					// Below ktac 32 the steering limit scales with speed. At ktac=16 it is half of
					// ktpf[2]. Each frame moves ktgr by ktpf[2]/15, so full lock from center takes
					// 15 frames.
					if(ktac<32){	//低速時は曲がれる量を速度に応じて抑える
						ktgr=Mathf.Min(ktgr+ktpf[2]/15,ktpf[2]*ktac/32);	//ゆっくり上昇
					}else{
						ktgr=Mathf.Min(ktgr+ktpf[2]/15,ktpf[2]);
					}
				}else if(ktbtn[1]){	//右ハンドルを切ったら
					if(ktac<32){
						ktgr=Mathf.Max(ktgr-ktpf[2]/15,-ktpf[2]*ktac/32);	//ゆっくり降下
					}else{
						ktgr=Mathf.Max(ktgr-ktpf[2]/15,-ktpf[2]);
					}
				}else if(ktgr>0){	//どっち方向にも曲がって無くて、ハンドルが左に切られてたら、ゆっくり降下
					ktgr=Mathf.Max(ktgr-ktpf[2]/15,0);
				}else if(ktgr<0){	//ハンドルが右に切られてたらゆっくり上昇
					ktgr=Mathf.Min(ktgr+ktpf[2]/15,0);
				}
				//ここでアイテム使用処理を行う
				//持続アイテムが出されてたら最後に出されたアイテムを使わせる
				if(ktblsp[0]!=null || ktblsp[1]!=null || ktblsp[2]!=null){	//出された持続アイテムがあるなら
					if(ktbtn[4]){	//アイテムを使ったら
						// Scans from slot 2 down and uses only the first filled slot per press.
						for(int i=2;i>=0;i--){
							if(ktblsp[i]!=null){	//持続アイテム欄に格納してるかを見てから
								//持続アイテムを使わせる
								if(ktpn!=2){	//CPUなら効果音を鳴らさない
									soundM.sePlay(12,0.75f);	//アイテム使用の効果音を鳴らす
								}
								float its=ktan*Mathf.PI/180;
								// Types 5 and 6 are relaunched forward, 24+ktsp pixels ahead. Any
								// other type is dropped as item type 2 at that item's own
								// position.
								switch(ktblsp[i].GetComponent<Game_ItemCtrl>().itn){
								case 5:	//緑甲羅なら前に発射する
									ipIB.ItemBorn(0,ktx+Mathf.Cos(its)*(24+ktsp),kty+Mathf.Sin(its)*(24+ktsp),ktan,10,0);
									break;
								case 6:	//赤甲羅なら追尾する相手を与える
									ipIB.ItemBorn(1,ktx+Mathf.Cos(its)*(24+ktsp),kty+Mathf.Sin(its)*(24+ktsp),ktan,kpKB.RankChkT(ktrank),0);
									break;
								default://残りはその場に置く
									ipIB.ItemBorn(2,ktblsp[i].GetComponent<Game_ItemCtrl>().itx,ktblsp[i].GetComponent<Game_ItemCtrl>().ity,0,0,0);
									break;
								}
								ktblsp[i].GetComponent<Game_ItemCtrl>().DestroyItem();	//持続アイテムを削除する
								ktblsp[i] = null;	//持続アイテム欄のデータを空にする
								break;
							}
						}
					}
				}else if(1<=ktitem && ktitem<16){	//持続アイテムがなくて通常アイテムが用意されてあるなら
					float its=ktan*Mathf.PI/180;
					int iHikoji=0;	//自分の番号
					if(ktbtn[4]){	//アイテムを使ったら
						ktiusef=true;
						switch(ktitem){
						case 1:
							if(ktpn!=2){
								soundM.sePlay(12,0.75f);
							}
							//緑甲羅
							ipIB.ItemBorn(0,ktx+Mathf.Cos(its)*(16+ktsp),kty+Mathf.Sin(its)*(16+ktsp),ktan,10,0);
							ktitem=0;
							break;
						case 2:
							if(ktpn!=2){
								soundM.sePlay(12,0.75f);
							}
							//赤甲羅
							ipIB.ItemBorn(1,ktx+Mathf.Cos(its)*(16+ktsp),kty+Mathf.Sin(its)*(16+ktsp),ktan,kpKB.RankChkT(ktrank),0);
							ktitem=0;
							break;
						case 3:
							if(ktpn!=2){
								soundM.sePlay(12,0.75f);
							}
							//バナナ
							ipIB.ItemBorn(2,ktx+Mathf.Cos(its)*(-16+ktsp),kty+Mathf.Sin(its)*(-16+ktsp),0,0,0);
							ktitem=0;
							break;
						case 4:
						case 10:
						case 14:
						case 15:
							if(ktpn!=2){
								soundM.sePlay(13,0.75f);
							}
							//キノコ
							ktac=130;
							// The chain 14, 15, 4, 0 gives three uses. Item 10 can be used
							// repeatedly until its 300-frame kttdt runs out, and then the
							// countdown below clears ktitem.
							if(ktitem==14){	//複数回使えるキノコは残り回数を減らす
								ktitem=15;
							}else if(ktitem==15){
								ktitem=4;
							}else if(ktitem==4){
								ktitem=0;
							}else if(ktitem==10 && kttdt<=0){	//持続型なら持続カウントを用意する
								kttdt=300;
							}
							break;
						case 5:
							//プレイヤーのみ★のBGMを鳴らす
							if(ktpn!=2){
								soundM.bgmPlay(1,3,0.375f);
							}
							//★
							ktmtk=300;	//5秒間超高速
							ktitem=0;
							break;
						case 6:
							//サンダーの効果音
							soundM.sePlay(14,0.75f);
							//稲妻
							for(int i=0;i<Game_KartBorn.ktm;i++){
								// In the karts this loop changes, ktitem is not touched.
								if(gameObject!=Game_KartBorn.ktOB[i]){
									if(Game_KartBorn.ktOB[i].GetComponent<Game_KartCtrl>().ktmtk<=0){	//★効果中ではなかったら
										//他のカートを止めてミニ化させる
										Game_KartBorn.ktOB[i].GetComponent<Game_KartCtrl>().ktac=0;
										Game_KartBorn.ktOB[i].GetComponent<Game_KartCtrl>().ktgr=0;
										Game_KartBorn.ktOB[i].GetComponent<Game_KartCtrl>().ktdamg=72;
										Game_KartBorn.ktOB[i].GetComponent<Game_KartCtrl>().ktmini=480;
										ipIB.ItemBorn(8,Game_KartBorn.ktOB[i].GetComponent<Game_KartCtrl>().ktx,
											Game_KartBorn.ktOB[i].GetComponent<Game_KartCtrl>().kty,0,0,0);//ダメージ演出を置く
									}
								}
							}
							ktitem=0;
							break;
						case 7:
							//野郎共
							if(ktpn!=2){
								soundM.sePlay(12,0.75f);
							}
							//持続カウントが残ってなかったら用意する
							if(kttdt<=0){
								kttdt=300;
							}
							ipIB.ItemBorn(3,ktx+Mathf.Cos(its)*(16+ktsp),kty+Mathf.Sin(its)*(16+ktsp),ktan,10,0);
							break;
						case 8:
							if(ktpn!=2){
								soundM.sePlay(15,0.75f);
							}
							//クラゲ
							//自分の番号を調べる
							for(int i=0;i<Game_KartBorn.ktm;i++){
								if(gameObject==Game_KartBorn.ktOB[i]){
									iHikoji=i;
									break;
								}
							}
							//自分以外のカート番号のリストと入れ替え用変数を置く
							int[] iHiko=new int[7];
							int itReplace;
							//リストを自分を除いて順に設定
							for(int i=0;i<Game_KartBorn.ktm-1;i++){
								// Skips this kart's own index. For example ktm=4 and iHikoji=1
								// gives 0, 2, 3.
								if(i>=iHikoji){
									iHiko[i]=i+1;
								}else{
									iHiko[i]=i;
								}
							}
							//リストをシャッフルさせる
							for(int i=0;i<Game_KartBorn.ktm-1;i++){
								for(int j=0;j<Game_KartBorn.ktm-1;j++){
									if(i==j){
										continue;
									}
									if(Random.value<0.5f){	//確率で入れ替える
										itReplace=iHiko[i];
										iHiko[i]=iHiko[j];
										iHiko[j]=itReplace;
									}
								}
							}
							//自分のアイテムを初期化する
							ktitem=0;
							//アイテムを持っていて持続カウントが残ってないカートから盗む
							for(int i=0;i<Game_KartBorn.ktm-1;i++){
								if(1<=Game_KartBorn.ktOB[iHiko[i]].GetComponent<Game_KartCtrl>().ktitem && Game_KartBorn.ktOB[iHiko[i]].GetComponent<Game_KartCtrl>().ktitem<16 && Game_KartBorn.ktOB[iHiko[i]].GetComponent<Game_KartCtrl>().kttdt<=0){
									//盗まれたのがプレイヤーなら効果音を鳴らす
									if(Game_KartBorn.ktOB[iHiko[i]].GetComponent<Game_KartCtrl>().ktpn!=2){
										soundM.sePlay(15,0.75f);
									}
									ktitem=Game_KartBorn.ktOB[iHiko[i]].GetComponent<Game_KartCtrl>().ktitem;	//盗んだアイテムを自分に格納して
									// The victim keeps 16 for 60 frames, and its kttdt countdown
									// then sets it to 0.
									Game_KartBorn.ktOB[iHiko[i]].GetComponent<Game_KartCtrl>().ktitem=16;	//削除待機状態にして
									Game_KartBorn.ktOB[iHiko[i]].GetComponent<Game_KartCtrl>().kttdt=60;	//持続カウントを与える
									break;
								}
							}
							break;
						case 9:
							if(ktpn!=2){
								soundM.sePlay(12,0.75f);
							}
							//トゲ甲羅
							ipIB.ItemBorn(4,ktx+Mathf.Cos(its)*(16+ktsp),kty+Mathf.Sin(its)*(16+ktsp),ktan,8,0);
							ktitem=0;
							break;
						case 11:
							if(ktpn!=2){
								soundM.sePlay(16,0.75f);
							}
							//自分の番号を調べる
							for(int i=0;i<Game_KartBorn.ktm;i++){
								if(gameObject==Game_KartBorn.ktOB[i]){
									iHikoji=i;
									break;
								}
							}
							// All three spawns get the owner index iHikoji and a sub-index of 0 to
							// 2. Items 5 to 7 use itac[0] to skip their owner in OnTriggerStay2D.
							for(int i=0;i<3;i++){
								//爆弾
								ipIB.ItemBorn(5,ktx+Mathf.Cos(its)*(16+ktsp),kty+Mathf.Sin(its)*(16+ktsp),ktan,iHikoji,i);
							}
							ktitem=0;
							break;
						case 12:
							if(ktpn!=2){
								soundM.sePlay(16,0.75f);
							}
							//自分の番号を調べる
							for(int i=0;i<Game_KartBorn.ktm;i++){
								if(gameObject==Game_KartBorn.ktOB[i]){
									iHikoji=i;
									break;
								}
							}
							for(int i=0;i<3;i++){
								//ダッシュきのこs
								ipIB.ItemBorn(6,ktx+Mathf.Cos(its)*(16+ktsp),kty+Mathf.Sin(its)*(16+ktsp),ktan,iHikoji,i);
							}
							ktitem=0;
							break;
						case 13:
							if(ktpn!=2){
								soundM.sePlay(16,0.75f);
							}
							//自分の番号を調べる
							for(int i=0;i<Game_KartBorn.ktm;i++){
								if(gameObject==Game_KartBorn.ktOB[i]){
									iHikoji=i;
									break;
								}
							}
							for(int i=0;i<3;i++){
								//コインを後ろに置く
								ipIB.ItemBorn(7,ktx+Mathf.Cos(its)*(-16+ktsp),kty+Mathf.Sin(its)*(-16+ktsp),0,iHikoji,i);
							}
							ktitem=0;
							break;
						}
					}
			}
			//持続カウントを消費させる
			if(kttdt>0){
				// This runs only when not damaged. On reaching 0 it ends item 10, item 7 or the
				// stolen marker 16 by clearing ktitem.
				kttdt--;
				if(kttdt==0){
					ktitem=0;
				}
			}
			}
			//★の持続カウントを消費させて★BGMを止める
			if(ktmtk>0){
				ktmtk--;
				if(ktmtk==0){
					if(Game_TimePlus.gamem==1){	//分割画面
						if(ktpn!=2){
							// Assumes ktOB[0] and ktOB[1] are the two players. The star music
							// stops only once both timers are 0.
							if(Game_KartBorn.ktOB[0].GetComponent<Game_KartCtrl>().ktmtk==0 && Game_KartBorn.ktOB[1].GetComponent<Game_KartCtrl>().ktmtk==0){	//プレイヤー1と2が両方0だったら★BGMを止める
								soundM.bgmStop(1);
							}
						}
					}else{	//一人用
						if(ktpn!=2){
							soundM.bgmStop(1);	//★BGMを止める
						}
					}
				}
			}
			//ミニ化持続カウントを消費させる
			if(ktmini>0){
				ktmini--;
			}
			//テレポート持続カウントを消費させる
			if(kttelp>0){
				kttelp--;
				// Teleport lasts 72 frames. At the halfway point, 36, the kart moves to checkpoint
				// ktcl and turns toward the checkpoint 5 entries ahead.
				if(kttelp==36){
					ktx=Game_CourseInit.cpul[ktcl*2]*16;
					kty=Game_CourseInit.cpul[ktcl*2+1]*16;
					//次のチェックポイントの方向に車体を向かせる
					ktan=Mathf.Atan2(Game_CourseInit.cpul[(ktcl+5)%Game_CourseInit.cpull*2+1]*16-kty,Game_CourseInit.cpul[(ktcl+5)%Game_CourseInit.cpull*2]*16-ktx)*180/Mathf.PI;
				}
			}
			//CPUが穴床に何度も落ちてたらテレポートさせる
			if(ktpn==2 && kttelp==0 && ktwhc>=20){
				ktac=0;
				ktgr=0;
				ktdamg=72;
				kttelp=72;
				ktwhc=0;
				ktwht=0;
			}
			if(ktwht>0){
				ktwht--;
			}
			if(ktwhc>0 && ktwht<=0){	//穴床に落ちた回数をリセットさせる
				ktwhc=0;
				ktwht=0;
			}
			//移動処理
			ktsp=ktac/16;	//アクセルから移動速度を割り出す
			ktan+=ktgr;
			// Sideways drift opposite to the steering, scaled by ktgr/ktpf[2] (from -1 to 1). With
			// full left lock and ktoffl=2 it is -1.5 pixels.
			ktslip=-ktgr/ktpf[2]*0.75f*ktoffl;
			float tan=ktan*Mathf.PI/180;
			// Movement is forward plus perpendicular drift, clamped to the field's pixel bounds.
			ktx=Mathf.Min(Mathf.Max(0,ktx+Mathf.Cos(tan)*ktsp+Mathf.Cos(tan+Mathf.PI/2)*ktslip),Game_CourseInit.fldw*16-1);
			kty=Mathf.Min(Mathf.Max(0,kty+Mathf.Sin(tan)*ktsp+Mathf.Sin(tan+Mathf.PI/2)*ktslip),Game_CourseInit.fldh*16-1);

			//ゴール線を踏んだかどうか
			//逆向きに通ってから戻った場合はラップ数を増やさない
			if(ktgoal==0 && Game_CourseInit.goalx*16<=ktx && ktx<(Game_CourseInit.goalx+Game_CourseInit.goall)*16){
				if(kty>Game_CourseInit.goaly*16+15 && Game_CourseInit.goaly*16+15>=ktoy){
					// A backward crossing sets ktrgl, and the next forward crossing only clears
					// it, so backing over the line cannot add a lap.
					if(ktrgl){	//逆向きに通ってたなら
						ktrgl=false;
					}else{
						//プレイヤーなら効果音を鳴らす
						if(ktgoal==0 && ktpn!=2){
							soundM.sePlay(1,0.75f);
						}
						//ラップ数について
						if(ktlap==4){	//ファイナルラップなら
							//プレイヤーならゴール時のメロディを鳴らす
							if(ktpn!=2){
								soundM.bgmPlay(1,4,0.5f);
							}
							//ゴール数を増やしてゴール順位にする
							Game_KartBorn.ktglm++;
							ktgoal=Game_KartBorn.ktglm;
							if(ktpn!=2){
								Game_FieldScrl.bgmode[ktpn]=1;
								if(Game_TimePlus.gamem==1){
									//分割画面なら両プレイヤーがゴールしたら終了させる
									if(Game_KartBorn.ktOB[0].GetComponent<Game_KartCtrl>().ktgoal>0 && Game_KartBorn.ktOB[1].GetComponent<Game_KartCtrl>().ktgoal>0){
										Game_TimePlus.gamef=2;
									}
								}else{
									Game_TimePlus.gamef=2;
								}
							}
							if(Game_TimePlus.gamem==2){
								//記録が無いか記録より速かったら
								if(Title_ButtonCtrl.brec[ktdn*20+Game_TimePlus.course]==-1 || Title_ButtonCtrl.brec[ktdn*20+Game_TimePlus.course]>Game_TimePlus.time){
									//新記録フラグを立てる
									Game_TimePlus.nrecf=true;
								}
							}
						}else{	//足りないならラップ数を増やさせる
							ktlap++;
						}
						//メッセージを表示させる
						if(Game_TimePlus.gamem==1){
						//分割画面ならプレイヤーごとに表示する座標を変える
							if(gameObject==Game_KartBorn.ktOB[0]){	//プレイヤー1なら
								if(ktgoal>0){	//ゴールしたら
									if(Game_TimePlus.nrecf){
										stSD.StateShow(0,-1.04f,"NEW RECORD!!",1,0.75f,0.75f);	//新記録だったら
									}else{
										stSD.StateShow(0,-1.04f,"GOAL!",0.5f,1f,1f);	//そうでないなら
									}
								}else{	//ゴールではないならラップ数を表示
									switch(ktlap){
									case 1:
										stSD.StateShow(80,-1.04f,"2ND LAP",1,1,0.5f);
										break;
									case 2:
										stSD.StateShow(80,-1.04f,"3RD LAP",1,1,0.5f);
										break;
									case 3:
										stSD.StateShow(80,-1.04f,"4TH LAP",1,1,0.5f);
										break;
									case 4:
										stSD.StateShow(80,-1.04f,"FINAL LAP",1,0.75f,0.75f);
										break;
									}
								}
							}else if(gameObject==Game_KartBorn.ktOB[1]){	//プレイヤー2なら
								if(ktgoal>0){
									if(Game_TimePlus.nrecf){
										stSD.StateShow(0,1.04f,"NEW RECORD!!",1,0.75f,0.75f);
									}else{
										stSD.StateShow(0,1.04f,"GOAL!",0.5f,1f,1f);
									}
								}else{
									switch(ktlap){
									case 1:
										stSD.StateShow(80,1.04f,"2ND LAP",1,1,0.5f);
										break;
									case 2:
										stSD.StateShow(80,1.04f,"3RD LAP",1,1,0.5f);
										break;
									case 3:
										stSD.StateShow(80,1.04f,"4TH LAP",1,1,0.5f);
										break;
									case 4:
										stSD.StateShow(80,1.04f,"FINAL LAP",1,0.75f,0.75f);
										break;
									}
								}
							}
						}else{
						//一人用
							if(gameObject==Game_KartBorn.ktOB[0]){	//プレイヤーだったら
								if(ktgoal>0){	//ゴールしてたら
									if(Game_TimePlus.nrecf){
										stSD.StateShow(0,0,"NEW RECORD!!",1,0.75f,0.75f);
									}else{
										stSD.StateShow(0,0,"GOAL!",0.5f,1f,1f);
									}
								}else{	//ゴールでなければラップ数を表示
									switch(ktlap){
									case 1:
										stSD.StateShow(80,0,"2ND LAP",1,1,0.5f);
										break;
									case 2:
										stSD.StateShow(80,0,"3RD LAP",1,1,0.5f);
										break;
									case 3:
										stSD.StateShow(80,0,"4TH LAP",1,1,0.5f);
										break;
									case 4:
										stSD.StateShow(80,0,"FINAL LAP",1,0.75f,0.75f);
										break;
									}
								}
							}
						}
					}
				}else if(Game_CourseInit.goaly*16+15>=kty && ktoy>Game_CourseInit.goaly*16+15){//ゴール線を逆向きに通った場合はフラグを立てる
					ktrgl=true;
				}
			}
			//逆走チェック
			ktrev=RevChk();
			//当たり判定を呼び出す
			KartHitBG();
			//カートの位置関連
			ktox=ktx;
			ktoy=kty;
			if(Game_TimePlus.gamem==1){	//分割画面かどうかで位置を変える
				// Pixel coordinates are scaled by 1/3200 into world units, with an x offset that
				// depends on the screen mode.
				transform.position=new Vector3(ktx/3200-0.32f,kty/3200+0.52f,0);
			}else{
				transform.position=new Vector3(ktx/3200-1.96f,kty/3200+0.52f,0);
			}
		}
	}
	//コントローラを操作させる
	void KartCtrl_1P(){
		//分割画面かどうかで参照する入力を変える
		if(Game_TimePlus.gamem==1){
			// Split screen reads input set 1, single play reads set 0, and player 2 reads set 2.
			// The item button uses a different second index from the other four.
			ktbtn[0] = Game_GetButton.btn[1, 0, 2];//左右アクセルブレーキアイテム
			ktbtn[1] = Game_GetButton.btn[1, 0, 3];
			ktbtn[2] = Game_GetButton.btn[1, 0, 4];
			ktbtn[3] = Game_GetButton.btn[1, 0, 5];
			ktbtn[4] = Game_GetButton.btn[1, 1, 6];
		}else{
			ktbtn[0] = Game_GetButton.btn[0, 0, 2];
			ktbtn[1] = Game_GetButton.btn[0, 0, 3];
			ktbtn[2] = Game_GetButton.btn[0, 0, 4];
			ktbtn[3] = Game_GetButton.btn[0, 0, 5];
			ktbtn[4] = Game_GetButton.btn[0, 1, 6];
		}
	}	
	void KartCtrl_2P(){
		ktbtn[0] = Game_GetButton.btn[2, 0, 2];
		ktbtn[1] = Game_GetButton.btn[2, 0, 3];
		ktbtn[2] = Game_GetButton.btn[2, 0, 4];
		ktbtn[3] = Game_GetButton.btn[2, 0, 5];
		ktbtn[4] = Game_GetButton.btn[2, 1, 6];
	}
	void KartCtrl_CP(){
		float its=ktcpp-ktan;	//次のチェックポイントの方角との差
		// Wraps the heading error into the range -180 to 180. For example ktcpp=170 and ktan=-170
		// gives 340, then -20, so the CPU steers right.
		do{
			if(its<-180){
				its+=360;
			}
			if(its>=180){
				its-=360;
			}
		}while(its<-180 || 180<=its);
		// Errors within 15 degrees either way are treated as straight ahead.
		if(-180<=its && its<-15){	//右にずれてたら
			ktbtn[0]=false;
			ktbtn[1]=true;
		}else if(15<=its && its<180){	//左にずれてたら
			ktbtn[0]=true;
			ktbtn[1]=false;
		}else{	//曲がる必要はない
			ktbtn[0]=false;
			ktbtn[1]=false;
		}
		// Brakes when the error is more than 60 degrees and ktac is over 32, otherwise
		// accelerates.
		if((its<-60 || 60<=its) && ktac>32){
			ktbtn[2]=false;
			ktbtn[3]=true;
		}else{
			ktbtn[2]=true;
			ktbtn[3]=false;
		}
		if(ktpn==2){	//CPUならアイテムを使う処理を入れる
			// A 0.5% chance per frame of pressing the item button.
			ktbtn[4]=(Random.value>=0.995f); //アイテム使用
			// Rank 1 gets 8 stars, and rank 5 or worse gets 0. This raises the CPU speed cap
			// through ktacm.
			ktstar=10-Mathf.Min(ktrank,5)*2;	//順位に応じたスター所持数を用意する
		}else{
			ktbtn[4]=false;
		}
	}
	//逆走処理
	bool RevChk(){
		float its=ktcpp-ktan;
		do{
			if(its<-180){
				its+=360;
			}
			if(its>=180){
				its-=360;
			}
		}while(its<-180 || 180<=its);
		// Reverse driving is a heading more than 105 degrees from the checkpoint direction.
		return((its<-105)||(105<=its));	//105度以上ずれている状態で逆走とする
	}
	void  KartHitBG () {	//マスの値で処理を割り当てる
		int itb=Game_CourseInit.fld[Mathf.Min(Mathf.Max(0,Mathf.FloorToInt(kty/16)),Game_CourseInit.fldh-1)*Game_CourseInit.fldw+Mathf.Min(Mathf.Max(0,Mathf.FloorToInt(ktx/16)),Game_CourseInit.fldw-1)];	//ブロックの値を取得してそれぞれ処理させる
		// Dirt is tile 0 or tiles 6 to 25.
		ktdt=(itb==0 || (6<=itb && itb<26));	//未舗装路かどうかを判定して未舗装路判定変数に反映させる
		if(ktdt){	//未舗装路上なら集計用フラグを立てる
			ktcoutf=true;
		}
		// Star and boost tiles act only on players who have not finished.
		if(ktpn!=2 && ktgoal==0){	//プレイヤーかつゴールしてないなら
			if(itb==26){	//星床なら
				if(ktpn!=2){
					soundM.sePlay(6,0.75f);	//星の効果音
				}
				ktstar=Mathf.Min(ktstar+1,99);	//星を増やして
				// Marks the tile as collected (27) so it yields only one star. The drawn chip is
				// offset by the course road setting times 26.
				Game_CourseInit.fld[Mathf.Min(Mathf.Max(0,Mathf.FloorToInt(kty/16)),Game_CourseInit.fldh-1)*Game_CourseInit.fldw+Mathf.Min(Mathf.Max(0,Mathf.FloorToInt(ktx/16)),Game_CourseInit.fldw-1)]=27;
				mainBGP[0].SetChip(Mathf.Min(Mathf.Max(0,Mathf.FloorToInt(ktx/16)),Game_CourseInit.fldw-1),Mathf.Min(Mathf.Max(0,Mathf.FloorToInt(kty/16)),Game_CourseInit.fldh-1),CourseSel_ButtonCtrl.b_croad[Game_TimePlus.course]*26+27,1,1,1);	//取得済みの床にする
				if(Game_TimePlus.gamem==1){	//分割画面だったら
					mainBGP[1].SetChip(Mathf.Min(Mathf.Max(0,Mathf.FloorToInt(ktx/16)),Game_CourseInit.fldw-1),Mathf.Min(Mathf.Max(0,Mathf.FloorToInt(kty/16)),Game_CourseInit.fldh-1),CourseSel_ButtonCtrl.b_croad[Game_TimePlus.course]*26+27,1,1,1);
				}
			}
			// Fires only at ktac 125 or below, and resets ktac to 130.
			if(itb==2 && ktac<=125){	//加速床なら
				if(ktpn!=2){
					soundM.sePlay(13,0.75f);	//キノコの効果音
				}
				ktac=130;
			}
		}
		// Gives an item only when none is held, which includes the stolen marker 16.
		if(itb==1 && ktitem==0 && ktgoal==0){	//アイテム床でアイテムを持ってなくてゴールしてない場合は
			if(ktpn!=2){
				soundM.sePlay(7,0.75f);	//アイテム床の効果音
			}
			ktitem=ItemSel(ktrank);	//アイテムを持たせる
		}
		if(itb==4){	//穴床なら
			if(ktpn!=2){
				soundM.sePlay(8,0.5f);	//ダメージの効果音
			}
			//来た方向に押し戻して
			float its=Mathf.Atan2(ktoy-kty,ktox-ktx);
			ktx+=Mathf.Cos(its)*16;
			kty+=Mathf.Sin(its)*16;
			//減速させる
			ktac=Mathf.Min(Mathf.Max(ktac-5,20),ktac);
			ktwhc++;	//穴床に落ちた回数
			ktwht=30;
			ktcoutf=true;
		}
		if(itb==5 && kttelp==0){	//テレポート床ならば
			if(ktpn!=2){
				soundM.sePlay(11,0.5f);	//テレポート効果音
			}
			ktac=0;	//加速や
			ktgr=0;	//ハンドリングを止めて
			ktdamg=72;	//ダメージ持続カウントを与える。
			kttelp=72;	//テレポート持続カウントを与える。
			ktcoutf=true;
		}
		//舗装路ならコースの路面設定に応じて横滑りさせる(CPUは横滑りしない)
		if(ktpn!=2){
			// Paved tiles are 1 to 4 and 26 to 47. They set drift from the course road setting.
			// Everything else, and every CPU, gets 0.
			if(1<=itb && itb<=4 || 26<=itb && itb<48){
				ktoffl=CourseSel_ButtonCtrl.b_croad[Game_TimePlus.course];
			}else{
				ktoffl=0;
			}
		}else{
			ktoffl=0;
		}
	}
	//アイテム取得処理
	int ItemSel(int rank){	//順位に応じて持たせるアイテムを決める
		int its;
		int[] ary=new int[14];
		int rad;
		int iit=0;
		//アイテムごとの出やすさ
		ary[0]=(7-rank)*8;
		ary[1]=42;
		ary[2]=(7-rank)*8;
		ary[3]=42;
		ary[4]=rank*4;
		ary[5]=rank;
		ary[6]=(7-rank)*8;
		ary[7]=21;
		ary[8]=rank*2;
		ary[9]=rank*4;
		ary[10]=(7-rank)*8;
		ary[11]=42;
		ary[12]=(7-rank)*8;
		ary[13]=42;
		its=ary[0]+ary[1]+ary[2]+ary[3]+ary[4]+ary[5]+ary[6]+ary[7]+ary[8]+ary[9]+ary[10]+ary[11]+ary[12]+ary[13];	//出やすさの合計
		rad=Random.Range(0,its);	//その範囲からランダム値を出す
		its=0;
		// Walks cumulative weights until rad falls inside one. Index i is returned as item i+1,
		// from 1 to 14.
		for(int i=0;i<14;i++){
			its+=ary[i];
			if(rad<its){	//ランダム値が入る範囲のアイテムを選ぶ
				iit=i;
				break;
			}
		}
		return iit+1;
	}
	//カートやアイテムとの当たり判定
	void OnTriggerStay2D(Collider2D col){
		int iup;
		float its=0;	//吹き飛ばされる角度
		if(Game_TimePlus.gamef!=4 && !Game_TimePlus.pausef){	//ゲームの進行が停止してなかったら
			if(col.gameObject.tag=="Kart"){	//カートであれば
				Game_KartCtrl iKCC = col.gameObject.GetComponent<Game_KartCtrl>();
				//吹き飛ばされる角度を決めさせて押し戻す
				its=Mathf.Atan2(iKCC.kty-kty,iKCC.ktx-ktx);
				ktx-=Mathf.Cos(its)*20;
				kty-=Mathf.Sin(its)*20;
				//ダメージを受けるかどうかの判定を行わせる
				iup=0;
				if(ktmtk>0){	//自分が★状態なら
					iup++;
				}
				if(ktmini>0){	//自分がミニ化状態なら
					iup--;
				}
				if(iKCC.ktmtk>0){	//相手が★状態なら
					iup--;
				}
				if(iKCC.ktmini>0){	//相手がミニ化状態なら
					iup++;
				}
				if(iup==0){	//互角なら
					//ぶつかった音(CPUは鳴らさない)
					if(ktpn!=2){
						soundM.sePlay(8,0.5f);
					}
					if(ktpn!=2 && ktgoal==0){	//スターを一枚減らさせる(CPUとゴール済はやらない)
						ktstar=Mathf.Max(ktstar-1,0);
					}
				}else if(iup<0 && ktdamg==0){	//不利ならダメージを受ける
					//ダメージの音(CPUは鳴らさない)
					if(ktpn!=2){
						soundM.sePlay(9,0.75f);
					}
					if(ktpn!=2 && ktgoal==0){	//スターを複数枚減らさせる(CPUとゴール済はやらない)
						ktstar=Mathf.Max(ktstar-3,0);
					}
					ktac=0;
					ktgr=0;
					ktdamg=72;
					ktclashf=true;
					ipIB.ItemBorn(8,ktx,kty,0,0,0);//ダメージ演出を置く
				}
			}
			//アイテムなら当たり判定を行わせる
			if(col.gameObject.tag=="Item"){
				Game_ItemCtrl iIC = col.gameObject.GetComponent<Game_ItemCtrl>();
				//ダメージ演出には当たらない
				if(iIC.itn==8){
					return;
				}
				//自分が出したアイテムには当たらない
				if(5<=iIC.itn && iIC.itn<8 && Game_KartBorn.ktOB[(int)iIC.itac[0]]==gameObject){
					return;
				}
				//★中でもダメージ中でもなければダメージを受ける
				if(ktmtk==0 && ktdamg==0){
					if(iIC.itn==3){
						//ヒットの音
						if(ktpn!=2){
							soundM.sePlay(10,0.625f);
						}
						if(ktpn!=2 && ktgoal==0){	//スターを一枚減らさせる(CPUとゴール済はやらない)
							ktstar=Mathf.Max(ktstar-1,0);
						}
						ktac=Mathf.Max(ktac-10,0);
						ktgr=0;
						ktdamg=18;
						ktclashf=true;
					}else{
						//ダメージの音(CPUは鳴らさない)
						if(ktpn!=2){
							soundM.sePlay(9,0.75f);
						}
						if(ktpn!=2 && ktgoal==0){	//スターを複数枚減らさせる(CPUとゴール済はやらない)
							ktstar=Mathf.Max(ktstar-3,0);
						}
						ktac=0;
						ktgr=0;
						ktdamg=72;
						ktclashf=true;
					}
				}
				// The damage effect spawns even when star or damage timers blocked the hit.
				ipIB.ItemBorn(8,ktx,kty,0,0,0);
				if(iIC.itn==4){	//トゲ甲羅は持ち主に当たった時だけ消す
					// A spiny shell (4) is removed only when it touches the kart at its itac[0]
					// index. The check against 8 comes before itac[0] is used as an index into
					// ktOB.
					if(iIC.itac[0]!=8 && Game_KartBorn.ktOB[(int)iIC.itac[0]]==gameObject){	//甲羅の持ち主が自分だったら
						iIC.DestroyItem();	//削除待機状態に
					}
				}else{
					iIC.DestroyItem();	//削除待機状態に
				}
			}
		}
	}
	//呼び出し関係
	public void KBorn (int id) {	//分割の有無はプレイヤーの番号で呼ぶ
		// In split screen both backgrounds are found, and id%2 picks which half's state display
		// this kart uses.
		if(Game_TimePlus.gamem==1){
			for(int i=0;i<2;i++){
				mainBGP[i] = GameObject.Find("BGParent_Main"+i.ToString()).GetComponent<BGParent>();
			}
			stSD = GameObject.Find("CharParent_State"+(id%2).ToString()).GetComponent<Game_StateDraw>();
		}else{
			mainBGP[0] = GameObject.Find("BGParent_Main").GetComponent<BGParent>();
			stSD = GameObject.Find("CharParent_State").GetComponent<Game_StateDraw>();
		}
		kpKB = GameObject.Find("KartParent").GetComponent<Game_KartBorn>();
		ipIB = GameObject.Find("ItemParent").GetComponent<Game_ItemBorn>();
		soundM = GameObject.Find("SoundManager").GetComponent<SoundManager>();
	}
}
