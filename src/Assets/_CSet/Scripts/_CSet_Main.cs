/*
 * Lets a course author move a cursor over a tile map read from a Courses/f file and place an
 * ordered list of points on an overlay layer. Arrow keys move one tile per press, or one tile per
 * frame while Z is held. Space appends a point and Right Control removes the last one. Return
 * writes the points to a Courses/l file, then writes a Courses/n file holding the index of the
 * nearest point for each tile, and plays BGM 2 as confirmation.
 */
using UnityEngine;
using UnityEngine.UI;

public class _CSet_Main : MonoBehaviour
{
	/// <summary>
	/// Course slot. File names use saves + 1, so 19 reads and writes the files numbered 20.
	/// </summary>
	private int saves = 19;

	private int fldw;
	private int fldh;
	private int[] fld=new int[16383];

	private int scrx;
	private int scry;

	private int cpull;
	/// <summary>
	/// Point list in placement order, up to 1024 points. cpull is the count, so indexes 0..cpull-1
	/// are in use.
	/// </summary>
	private int[] cpulx=new int[1024];
	private int[] cpuly=new int[1024];

	private BGParent mainBGP;
	private BGParent csetBGP;

	private SoundManager soundM;

	private CSVReader csvCB = new CSVReader ();

	// Use this for initialization
	void Start()
	{
		mainBGP = GameObject.Find ("BGParent_Main").GetComponent<BGParent>();
		csetBGP = GameObject.Find ("BGParent_CSet").GetComponent<BGParent>();

		soundM = GameObject.Find ("SoundManager").GetComponent<SoundManager>();

		csvCB.CSVRead( "Courses/f" + (saves + 1).ToString() );

		// Row 0 holds width and height in columns 1 and 2, and the tile rows follow.
		fldw = int.Parse (csvCB.csvDatas [0] [1]);
		fldh = int.Parse (csvCB.csvDatas [0] [2]);

		mainBGP.ChangeScr( fldw, fldh );

		for (int i = 0; i < fldh; i++) {
	       		for (int j = 0; j < fldw; j++) {
				// CSV rows run top to bottom, so map row i reads CSV row fldh - i. Each tile
				// combines columns 3j+1 and 3j+2 as second * 26 + first, so values 1 and 2 give
				// chip 53.
				mainBGP.SetChip( j, i, int.Parse (csvCB.csvDatas [fldh - 1 - i + 1] [j * 3 + 2]) * 26 + int.Parse (csvCB.csvDatas [fldh - 1 - i + 1] [j * 3 + 1]), 1.00f, 1.00f, 1.00f );
			}
		}

		csetBGP.ChangeScr( fldw, fldh );
		csetBGP.PrioBG( 190 );

		// Offsets both layers from the cursor at 16 units per tile and 100 units per world unit,
		// so scrx 12, scry 7 gives offset (-2.0, -1.2).
		mainBGP.OfsBG( new Vector3( (-scrx + 12)*16 / 100.000f - 2.000f, (-scry + 7) * 16 / 100.000f - 1.200f, 0.000f ) );
		csetBGP.OfsBG( new Vector3( (-scrx + 12)*16 / 100.000f - 2.000f, (-scry + 7) * 16 / 100.000f - 1.200f, 0.000f ) );
	}
	
	// Update is called once per frame
	void Update()
	{
		int i;
		int j;
		int k;

		string[] lsta;

		int scrsx = 0;
		int scrsy = 0;

		if (Input.GetKey (KeyCode.Z)) {
			if (Input.GetKey (KeyCode.DownArrow)) {
				scrsy = -1;
			}

			if (Input.GetKey (KeyCode.UpArrow)) {
				scrsy = 1;
			}

			if (Input.GetKey (KeyCode.LeftArrow)) {
				scrsx = -1;
			}

			if (Input.GetKey (KeyCode.RightArrow)) {
				scrsx = 1;
			}
		}else {
			if (Input.GetKeyDown (KeyCode.DownArrow)) {
				soundM.sePlay( 0, 0.75f );

				scrsy = -1;
			}

			if (Input.GetKeyDown (KeyCode.UpArrow)) {
				soundM.sePlay( 0, 0.75f );

				scrsy = 1;
			}

			if (Input.GetKeyDown (KeyCode.LeftArrow)) {
				soundM.sePlay( 0, 0.75f );

				scrsx = -1;
			}

			if (Input.GetKeyDown (KeyCode.RightArrow)) {
				soundM.sePlay( 0, 0.75f );

				scrsx = 1;
			}
		}

		if (scrsx != 0 || scrsy != 0) {
			// Clamps the cursor to 0..fldw-1 and 0..fldh-1.
			scrx = Mathf.Min(Mathf.Max(0,scrx + scrsx),fldw - 1);
			scry = Mathf.Min(Mathf.Max(0,scry + scrsy),fldh - 1);

			mainBGP.OfsBG( new Vector3( (-scrx + 12)* 16 / 100.000f - 2.000f, (-scry + 7) * 16 / 100.000f - 1.190f, 0.000f ) );
			csetBGP.OfsBG( new Vector3( (-scrx + 12)* 16 / 100.000f - 2.000f, (-scry + 7) * 16 / 100.000f - 1.190f, 0.000f ) );

			mainBGP.OfsBG( new Vector3( (-scrx + 12)* 16 / 100.000f - 2.000f, (-scry + 7) * 16 / 100.000f - 1.200f, 0.000f ) );
			csetBGP.OfsBG( new Vector3( (-scrx + 12)* 16 / 100.000f - 2.000f, (-scry + 7) * 16 / 100.000f - 1.200f, 0.000f ) );
		}

		if (Input.GetKeyDown (KeyCode.Space)) {
			soundM.sePlay( 1, 0.75f );

			// Every tenth point (indexes 9, 19, ...) uses chip 51, and the others use chip 50.
			if (cpull % 10 == 9) {
				csetBGP.SetChip (scrx, scry, 51, 1.000f, 1.000f, 1.000f);
			} else {
				csetBGP.SetChip (scrx, scry, 50, 1.000f, 1.000f, 1.000f);
			}

			cpulx [cpull] = scrx;
			cpuly [cpull] = scry;

			cpull++;
		}

		if (Input.GetKeyDown (KeyCode.RightControl) && cpull > 0) {
			soundM.sePlay( 2, 0.75f );

			// Undo moves the cursor back to the removed point and sets its overlay tile to chip 0.
			cpull--;

			scrx = cpulx [cpull];
			scry = cpuly [cpull];

			csetBGP.SetChip (scrx, scry, 0, 1.000f, 1.000f, 1.000f);
		}

		if (Input.GetKeyDown (KeyCode.Return)) {
			csvCB.csvDatas.Clear ();
			for (i = 0; i < cpull; i++) {
				// Flips y back to file order, top row first.
				csvCB.csvDatas.Add (new string[]{ cpulx [i].ToString (), (fldh - 1 - cpuly [i]).ToString () });
			}
			csvCB.CSVWrite( "Courses/l" + (saves + 1).ToString() );

			csvCB.csvDatas.Clear();
			csvCB.csvDatas.Add ( new string[]{ 0.ToString(), fldw.ToString(), fldh.ToString() } );
			// After a header of 0, width and height, writes rows from the top (i = fldh - 1) down,
			// matching the input layout.
			for (i = fldh - 1; i >= 0; i--) {
				lsta = new string[fldw];
				for (j = 0; j < fldw; j++) {
					k = 0;
					// k starts at 0 and moves only on a strictly smaller squared distance, so ties
					// keep the earliest point. Tile (2,0) with points (0,0) and (4,0) gets 0, and
					// with no points every tile gets 0.
					for (int l = 0; l < cpull; l++) {
						if ((cpulx [l] - j) * (cpulx [l] - j) + (cpuly [l] - i) * (cpuly [l] - i) <
						   (cpulx [k] - j) * (cpulx [k] - j) + (cpuly [k] - i) * (cpuly [k] - i)) {
							k = l;
						}
					}

					lsta [j] = k.ToString ();
				}
				csvCB.csvDatas.Add (lsta);
			}
			csvCB.CSVWrite ("Courses/n" + (saves + 1).ToString ());

			soundM.bgmPlay( 0, 2, 0.50f );
		}
	}
}
