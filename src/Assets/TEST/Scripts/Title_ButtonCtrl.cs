/*
 * Runs the title screen and loads saved progress from PlayerPrefs into static arrays that other
 * screens read: records per driver and course, play counts, and course-win and extra-mission bit
 * flags. A click plays a sound and starts the 46-frame countdown to the modesel scene. DriverBan
 * derives the boolean tables drem and crem from the counts and flags and can write the counts and
 * flags back.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Title_ButtonCtrl : MonoBehaviour
{
	/// <summary>
	/// 63 x 20 records stored at 20 * i + j; a missing key reads as -1.
	/// </summary>
	public static int[] brec=new int[1260];

	/// <summary>
	/// One flag per bit 0..19 of CourseWinFlag.
	/// </summary>
	public static bool[] cwin=new bool[20];
	public static int tplc;

	/// <summary>
	/// One flag per bit 0..5 of ExtraMissionFlag.
	/// </summary>
	public static bool[] emis=new bool[6];
	public static int rplc;

	/// <summary>
	/// Filled by DriverBan: entries 0..19 are set to true, and the rest come from flags or
	/// play-count thresholds.
	/// </summary>
	public static bool[] drem=new bool[63];
	public static bool[] crem=new bool[20];

	public static int crank_r=0;
	public static int crank_c=0;

	private int pbn;
	private int pbc;

	private SoundManager soundM;

	// Use this for initialization
	void Start()
	{
		if(Input.touchSupported){
			GameObject.Find("CharParent_TapSNC").GetComponent<CharParent>().SetText( " TAP SCREEN! ", 200.00f / 255.00f, 200.00f / 255.00f, 200.00f / 255.00f );
		}else{
			GameObject.Find("CharParent_TapSNC").GetComponent<CharParent>().SetText( "CLICK SCREEN!", 200.00f / 255.00f, 200.00f / 255.00f, 200.00f / 255.00f );
		}

		GameObject.Find("Copyright").GetComponent<Text>().text = "(C) TJ-ralvedor 2018-" + System.DateTime.Now.Year.ToString();

		soundM = GameObject.Find ("SoundManager").GetComponent<SoundManager>();
		soundM.bgmStop( 0 );

		pbn = -1;
		pbc = 46;

		int i;
		for( i = 0; i < 63; i++ ){
			for( int j = 0; j < 20; j++ ){
				// The key pads both indexes, so i = 5, j = 12 reads Record_05_12.
				brec[20 * i + j] = PlayerPrefs.GetInt ("Record_" + i.ToString ("D2") + "_" + j.ToString ("D2"), -1);
			}
		}

		rplc = PlayerPrefs.GetInt ("RacePlayCount", 0);
		tplc = PlayerPrefs.GetInt ("TAttackPlayCount", 0);

		int cwgh = PlayerPrefs.GetInt ("CourseWinFlag", 0);
		for (i = 0; i < 20; i++) {
			// Tests bit i. Mathf.Pow gives a float that is cast back to int, so i = 3 gives mask
			// 8.
			cwin [i] = !((cwgh & (int)Mathf.Pow (2.00000f, i)) == 0);
		}

		int emig = PlayerPrefs.GetInt ("ExtraMissionFlag", 0);
		for (i = 0; i < 6; i++) {
			emis [i] = !((emig & (int)Mathf.Pow (2.00000f, i)) == 0);
		}

		// Passes false, so loading only rebuilds drem and crem without saving.
		DriverBan (false);

		FadeChange.isFadeIn = true;
	}
	
	// Update is called once per frame
	void Update()
	{
		if( pbn == -1 ){
			if( Input.GetMouseButtonDown( 0 ) ){
				soundM.sePlay( 1, 0.75f );
				pbn = 0;
			}
		}else {
			pbc--;

			if (pbc == 45) {
				FadeChange.isFadeOut = true;
			}
			else if (pbc <= 0) {
				DontDestroyOnLoad (GameObject.Find ("SoundManager"));

				SceneManager.LoadScene ("modesel");
			}
		}
	}

	public static void DriverBan( bool savef ){
		int i;
		int cwgh = 0;
		int emig = 0;

		for( i = 0; i < 20; i++ ){
			drem[i] = true;
		}

		for (i = 0; i < 10; i++) {
			crem [i] = true;
		}

		// Thresholds alternate between the two arrays every 5 plays. At rplc 25, crem 10..12 and
		// drem 46..47 are true.
		crem [10] = (rplc >= 5);
		drem [46] = (rplc >= 10);
		crem [11] = (rplc >= 15);
		drem [47] = (rplc >= 20);
		crem [12] = (rplc >= 25);
		drem [48] = (rplc >= 30);
		crem [13] = (rplc >= 35);
		drem [49] = (rplc >= 40);
		crem [14] = (rplc >= 45);
		drem [50] = (rplc >= 50);
		drem [51] = (rplc >= 60);
		drem [52] = (rplc >= 80);
		drem [53] = (rplc >= 100);
		crem [15] = (tplc >= 5);
		drem [54] = (tplc >= 10);
		crem [16] = (tplc >= 15);
		drem [55] = (tplc >= 20);
		crem [17] = (tplc >= 25);
		drem [56] = (tplc >= 30);
		crem [18] = (tplc >= 35);
		drem [57] = (tplc >= 40);
		crem [19] = (tplc >= 45);
		drem [58] = (tplc >= 50);
		drem [59] = (tplc >= 60);
		drem [60] = (tplc >= 80);
		drem [61] = (tplc >= 100);

		// Copies cwin into drem 20..39 while rebuilding the CourseWinFlag mask from it.
		for ( i = 0; i < 20; i++) {
			drem [i + 20] = cwin [i];

			if (cwin [i]) {
				cwgh += (int)Mathf.Pow (2.00000f, i);
			}
		}

		for (i = 0; i < 6; i++) {
			drem [i + 40] = emis [i];

			if (emis [i]) {
				emig += (int)Mathf.Pow (2.00000f, i);
			}
		}

		// 1048575 is 2^20 - 1, meaning all 20 course bits, and 63 is 2^6 - 1, meaning all six
		// mission bits.
		drem [62] = rplc >= 100 && tplc >= 100 && cwgh == 1048575 && emig == 63;

		// Saves rplc and tplc as they stand and rebuilds only the masks from cwin and emis, so
		// callers must update all four before calling with true.
		if (savef) {
			PlayerPrefs.SetInt ("RacePlayCount", rplc);
			PlayerPrefs.SetInt ("TAttackPlayCount", tplc);
			PlayerPrefs.SetInt ("CourseWinFlag", cwgh);
			PlayerPrefs.SetInt ("ExtraMissionFlag", emig);

			PlayerPrefs.Save ();
		}
	}
}
