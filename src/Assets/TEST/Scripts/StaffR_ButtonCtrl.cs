/*
 * Runs the staff roll as a frame-counted sequence of stages kept in srf: a short pause, a title
 * card with music, the 63 drivers shown four at a time, then staff lines spawned from a prefab.
 * srt counts frames within the current stage and is reset to -1 at each switch, so the next stage
 * starts at 0. srf is static so scrolling objects can read it and stop once the roll reaches stage
 * 4. In stage 4, a click is accepted once the music has ended; it fades out and loads the option
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StaffR_ButtonCtrl : MonoBehaviour
{
	private int pbn;
	private int pbc;

	/// <summary>
	/// Frame counter within the current stage.
	/// </summary>
	private int srt;
	/// <summary>
	/// Stage 0..4. It is static, so StaffR_ObjectScrl can halt scrolling at 4.
	/// </summary>
	public static int srf;

	/// <summary>
	/// Driver sprites: entries 0..62 follow the driver order, and entry 63 is put in each slot when
	/// a page is cleared.
	/// </summary>
	public Sprite[] ktChr;

	private SoundManager soundM;

	private SpriteRenderer[] ktSR = new SpriteRenderer[4];
	private CharParent[] dnuCP = new CharParent[4];
	private CharParent[] dnaCP = new CharParent[4];

	private Transform[] dnaTR = new Transform[4];

	/// <summary>
	/// 63 entries, indexed the same way as ktChr and shown with the number index + 1.
	/// </summary>
	public static string[] b_drivers=new string[]{
		"NAITOU HORIZON", "DOKUO", "PUGYA", "NAITOU YARUO", "SYOBON", "GEORGE NAGAOKA", "TSUN", "DADDY COOL",
		"ARAMAKI SCARCINOV", "JINSEI OWATA", "YARANAIO",      "SYAKIN", "SUGIURA ROMANESQUE", "KUMAR", "NYUSO-KUN",
		"NYUT", "CHINPOPPO", "WAKANNAINDESU", "WAKATTEMASU", "NISHIKAWA HORIZUN", "BOON-II", "OKOTOWARI SHIMASU",
		"DETTEIU", "CHAHAN TSUKURUYO", "BOOM-KUN", "IYOU", "MIYAKOMURA TOSON", "KENMOU-KUN", "FOON-ANI", 
		"FOON-OTO", "NAITOU YARUMI", "GOMEIFUKU", "KACHAN", "ITOKONO YUTAROU", "HEINRICH TAKAOKA", "MAGAO", 
		"YARU OPUNA", "DEKIRUO", "OEEBIRD", "MINUS-KUN", "SUNAO COOL", "SUNAO HEAT", "SUNAO SURRE", "SUNAO CUTE", 
		"SUNAO HEEL", "SUNAO TALL", "TENGU", "HIKKI", "KABAWO", "LION", "NISHIKAWA YARUTA", "USAGI",
		"HELICAL SAWACHIKA", "ZOU", "YARANAIKO", "SANAE STROGANOFF", "TONKY", "PENISAS ITOU", "KOITSUTTE NANNAN",
		"MORIOKA DEMITAS", "MISERI","WATANABE-SAN", "MONA"
	};
	
	/// <summary>
	/// Staff lines, one per 64-frame slot in stage 3. Empty entries leave a gap, and the "*****"
	/// entry ends the roll, so it must stay last.
	/// </summary>
	private string[] b_staff=new string[]{
		string.Empty,"STAFF",string.Empty,
		string.Empty,string.Empty,string.Empty,
		"PLANNER",string.Empty,"ralvedor",
		string.Empty,string.Empty,string.Empty,
		"MAIN PROGRAMMER",string.Empty,"ralvedor",
		string.Empty,string.Empty,string.Empty,
		"GRAPHIC DESIGNER",string.Empty,"ralvedor",
		string.Empty,string.Empty,string.Empty,
		"COURSE EDITOR",string.Empty,"ralvedor",
		string.Empty,string.Empty,string.Empty,
		"SOUND EDITOR",string.Empty,
		"(C) SORA NAKAHARA","(C) ON-JIN","(C) PANICPUMPKIN",string.Empty,
		string.Empty,string.Empty,
		"SPECIAL THANKS",string.Empty,
		"5-CHANNEL","MAPARRANGER",string.Empty,
		string.Empty,string.Empty,string.Empty,
		string.Empty,string.Empty,string.Empty,
		string.Empty,string.Empty,"THANKS FOR PLAYING!!",
		string.Empty,"PRESENTED BY","TJ-ralvedor",
		string.Empty,string.Empty,"*****"
	};

	// Use this for initialization
	void Start()
	{
		for (int i = 0; i < 4; i++) {
			ktSR[0] = GameObject.Find ("Kart_0").GetComponent<SpriteRenderer> ();
			ktSR[1] = GameObject.Find ("Kart_1").GetComponent<SpriteRenderer> ();
			ktSR[2] = GameObject.Find ("Kart_2").GetComponent<SpriteRenderer> ();
			ktSR[3] = GameObject.Find ("Kart_3").GetComponent<SpriteRenderer> ();

			dnuCP[0] = GameObject.Find ("CharParent_DNum_0").GetComponent<CharParent> ();
			dnuCP[1] = GameObject.Find ("CharParent_DNum_1").GetComponent<CharParent> ();
			dnuCP[2] = GameObject.Find ("CharParent_DNum_2").GetComponent<CharParent> ();
			dnuCP[3] = GameObject.Find ("CharParent_DNum_3").GetComponent<CharParent> ();
			dnaCP[0] = GameObject.Find ("CharParent_DName_0").GetComponent<CharParent> ();
			dnaCP[1] = GameObject.Find ("CharParent_DName_1").GetComponent<CharParent> ();
			dnaCP[2] = GameObject.Find ("CharParent_DName_2").GetComponent<CharParent> ();
			dnaCP[3] = GameObject.Find ("CharParent_DName_3").GetComponent<CharParent> ();

			dnaTR[0] = GameObject.Find ("CharParent_DName_0").transform;
			dnaTR[1] = GameObject.Find ("CharParent_DName_1").transform;
			dnaTR[2] = GameObject.Find ("CharParent_DName_2").transform;
			dnaTR[3] = GameObject.Find ("CharParent_DName_3").transform;
		}

		soundM = GameObject.Find ("SoundManager").GetComponent<SoundManager>();
		// Music stays off through the opening pause; stage 0 starts it after 90 frames.
		soundM.bgmStop( 0 );

		pbn		= -1;
		pbc		= 46;
		srt		= -1;
		// srf is static and keeps its value across scene loads, so it must be reset here or a
		// return visit would resume at the last stage.
		srf		= 0;

		FadeChange.isFadeIn = true;
	}

	// Update is called once per frame
	void Update()
	{
		int i;

		// Frames per page of four drivers in stage 2.
		int j = 330;
		// Frames between staff lines in stage 3.
		int k = 64;

		if (srf == 0) {
			srt++;
			// With the default loop flags, clip 5 does not loop, which lets bgmCheck in stage 4
			// later report that it has ended.
			if (srt >= 90) { srt = -1; srf = 1; soundM.bgmPlay (0, 5, 0.50f); GameObject.Find ("CharParent_VipK").GetComponent<CharParent> ().SetText ("VIPPER KART", 1.00f, 1.00f, 1.00f); GameObject.Find ("CharParent_AllD").GetComponent<CharParent> ().SetText ("ALL DRIVERS", 1.00f, 1.00f, 1.00f); }
		}
		else if (srf == 1) {
			srt++;
			// The title card stays up for 287 frames of stage 1 before it is cleared.
			if (srt >= 287) { srt = -1; srf = 2; GameObject.Find ("CharParent_VipK").GetComponent<CharParent> ().ClrText (); GameObject.Find ("CharParent_AllD").GetComponent<CharParent> ().ClrText (); }
		}
		else if (srf == 2) {
			srt++;
			// srt / j is integer division, so the page is srt / 330. Pages 0..15 give 64 slots,
			// enough for 63 drivers; for example, srt 660 is page 2, showing drivers 8..11.
			if( Mathf.FloorToInt(srt / j) < 16 ){
				// The first frame of each page fills all four slots at once.
				if (srt % j == 0) {
				for (i = 0; i < 4; i++) {
					// Skips slots past driver 62: page 15 fills drivers 60, 61 and 62 and leaves
					// slot 3 as it was.
					if (Mathf.FloorToInt (srt / j) * 4 + i < 63) {
						ktSR [i].sprite = ktChr [Mathf.FloorToInt (srt / j) * 4 + i];
						dnuCP [i].SetText ("NO_" + (Mathf.FloorToInt (srt / j) * 4 + i + 1).ToString ("D2"), 1.00f, 1.00f, 1.00f);
						dnaCP [i].SetText (b_drivers [Mathf.FloorToInt (srt / j) * 4 + i], 1.00f, 1.00f, 1.00f);

						if (i % 2 == 1) {
							// Odd slots are right-aligned: the name starts 0.16 per character left
							// of 1.28, so a 4-letter name starts at 0.64.
							dnaTR [i].position = new Vector3 (1.28f - b_drivers [Mathf.FloorToInt (srt / j) * 4 + i].Length * 0.16f, dnaTR [i].position.y, dnaTR [i].position.z);
						}
					}
				}
			}
			else if (srt % j == j - 15) {
				// Fifteen frames before the next page (frame 315 of every 330), the used slots get
				// the blank sprite and empty text.
				for (i = 0; i < 4; i++) {
					if (Mathf.FloorToInt (srt / j) * 4 + i < 63) {
						ktSR [i].sprite = ktChr [63];
						dnuCP [i].ClrText ();
						dnaCP [i].ClrText ();
					}
				}
			}
			}
			else { srt = -1; srf = 3; }
		}
		else if (srf == 3) {
			srt++;
			// One staff entry is considered every 64 frames, and index srt / 64 walks b_staff in
			// order.
			if( srt % k == 0 ){
				if( b_staff[Mathf.FloorToInt(srt / k)] == "*****" ){
					srt = -1;
					srf = 4;
				}
				else if( b_staff[Mathf.FloorToInt(srt / k)] != string.Empty ){
					// The spawned lines are not kept in any field here.
					UnityEngine.Object prefabB		= Resources.Load("Prefabs/CharParent_SR");
					GameObject created	= Instantiate(prefabB) as GameObject;
					// Centers the text on x = 0 at 0.16 per character, so a 5-letter line starts
					// at -(5 - 1) * 0.08 = -0.32. Lines start at y -1.52.
					created.transform.position = new Vector3( -(b_staff[Mathf.FloorToInt(srt / k)].Length - 1) * 0.08f, -1.52f, 0.00f );
					if (b_staff [Mathf.FloorToInt (srt / k)] == "TJ-ralvedor") {
						// One specific entry is drawn with red set to 0.25 instead of white.
						created.GetComponent<CharParent> ().SetText (b_staff [Mathf.FloorToInt (srt / k)], 0.25f, 1.00f, 1.00f);
					}
					else {
						created.GetComponent<CharParent> ().SetText (b_staff [Mathf.FloorToInt (srt / k)], 1.00f, 1.00f, 1.00f);
					}
				}
			}
		}
		else if (srf == 4) {
			if( pbn == -1 ){
				// Ignores clicks until the non-looping BGM has finished.
				if( !soundM.bgmCheck( 0 ) && Input.GetMouseButtonDown( 0 ) ){
					soundM.sePlay( 2, 0.75f );
					pbn = 0;
				}
			}else {
				pbc--;
				
				// Same 46-frame exit countdown as the other screens: the fade-out starts at 45 and
				// the scene loads at 0.
				if (pbc == 45) {
					FadeChange.isFadeOut = true;
				}
				else if (pbc <= 0) {
					// Keeps the SoundManager object alive so the option scene can find it.
					DontDestroyOnLoad (GameObject.Find ("SoundManager"));

					Application.LoadLevel ("option");
				}
			}
		}
	}
}
