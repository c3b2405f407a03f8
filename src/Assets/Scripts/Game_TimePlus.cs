/*
 * Steps a race through phases held in the static gamef, counting frames in gamec: 180 frames of
 * countdown, then racing while time gains one a frame, then 240 frames after the goal, then a
 * 45-frame fade before modesel loads. Start resets the per-race statics, builds the chosen course
 * and starts the fade-in. Pause toggles only while racing and freezes every count, ranking
 * included.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Game_TimePlus : MonoBehaviour {
	public static int gamem;	//ゲームモード(0:レース 1:2P対戦 2:タイムアタック)
	public static int gamef;	//進行状態(0:カウントダウン 1:レース中 2:ゴール 3:終了中 4:停止)
	public static bool pausef;	//ポーズ中かどうか
	public static int course;	//コース番号
	public static bool mirrorf;	//ミラーコースかどうか
	public static int[] pldn = new int[2];	//プレイヤー1と2のドライバー番号
	public static int time;	//経過時間(1分=3600)
	public static bool nrecf;	//新記録フラグ
	private int gamec;	//状態ごとのカウント
	private Game_KartBorn kpKB;
	private SoundManager soundM;
	void Start () {
		gamef = 0;
		pausef = false;
		time = 0;
		nrecf = false;
		gamec = 0;
		kpKB = GameObject.Find("KartParent").GetComponent<Game_KartBorn>();
		soundM = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		GameObject.Find("GameCtrl").GetComponent<Game_CourseInit>().MapInit(course, mirrorf);
		FadeChange.isFadeIn = true;
	}
	void Update () {
		if(gamef == 1 && Game_GetButton.btn[0, 1, 7]){	//レース中にポーズボタンを押したら
			pausef = !pausef;
		}
		if(pausef){
			return;
		}
		gamec++;
		switch(gamef){
		case 0:	//3秒のカウントダウン
			if(gamec >= 180){
				gamef = 1;
				gamec = 0;
				soundM.bgmPlay(0, 0, 0.5f);
			}
			break;
		case 1:
			time++;
			// Holding gamec at zero while racing makes it 1 on the first phase-2 frame, so Result
			// runs once.
			gamec = 0;
			break;
		case 2:	//ゴールしたら結果を記録して数秒後に終了させる
			if(gamec == 1){
				Result();
			}
			if(gamec >= 240){
				gamef = 3;
				gamec = 0;
				FadeChange.isFadeOut = true;
			}
			break;
		case 3:
			if(gamec >= 45){
				// Phase 4 has no case and skips RankChk, so nothing counts while the scene load
				// waits.
				gamef = 4;
				soundM.bgmStop(0);
				DontDestroyOnLoad(GameObject.Find("SoundManager"));
				SceneManager.LoadScene("modesel");
			}
			break;
		}
		if(gamef != 0 && gamef != 4){
			kpKB.RankChk();
		}
	}
	void Result () {
		if(gamem == 2){
			Title_ButtonCtrl.tplc++;
			if(nrecf){
				// Driver 3 on course 5 writes brec[65] and the key Record_03_05.
				Title_ButtonCtrl.brec[pldn[0] * 20 + course] = time;
				PlayerPrefs.SetInt("Record_" + pldn[0].ToString("D2") + "_" + course.ToString("D2"), time);
			}
		}else{
			Title_ButtonCtrl.rplc++;
			if(gamem == 0 && Game_KartBorn.ktOB[0].GetComponent<Game_KartCtrl>().ktgoal == 1){
				Title_ButtonCtrl.cwin[course] = true;
			}
		}
		Title_ButtonCtrl.DriverBan(true);
	}
}
