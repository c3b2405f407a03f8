/*
 * Builds a race from course data files: CourseLoad reads the tile map, a list of coordinate pairs,
 * a per-cell grid, the goal and start slots into shared static arrays, flipping every row index so
 * the file's first row ends up at the top (highest y). MapInit calls CourseLoad, then edits the
 * tiles for mode 2, optionally mirrors everything through MirrorC, and draws the tiles onto one
 * background layer (two when gamem is 1). It then spawns the karts, gives the player and CPU karts
 * drivers, stats and start slots, and resets their state. Finally it sets the item count and the
 * starting scroll. Awake must run first, because MapInit uses the components it finds.
 */
using UnityEngine;

public class Game_CourseInit : MonoBehaviour
{
		/// <summary>
		/// Field width and height in tiles, set by CourseLoad; every grid below is indexed as y *
		/// fldw + x.
		/// </summary>
		public static int fldw;
		public static int fldh;
		public static int cpull;
		/// <summary>
		/// Tile id per cell; fldw * fldh must not exceed the array's 16383 entries.
		/// </summary>
		public static int[] fld = new int[16383];
		/// <summary>
		/// Pairs of x, y values, one pair per row of the "l" file; cpull holds the number of pairs,
		/// so at most 1024 rows fit.
		/// </summary>
		public static int[] cpul = new int[2048];
		/// <summary>
		/// Per-cell values from the "n" file, laid out like fld and mirrored with it.
		/// </summary>
		public static int[] cpuf = new int[16383];
		/// <summary>
		/// Nine start slots as x, y pairs; slot 0 is used in mode 2 and slots 1 to 8 otherwise.
		/// </summary>
		public static int[] startp = new int[18];

		public static int goalx;
		public static int goaly;
		public static int goall;

		public Sprite[] cmChr;

		/// <summary>
		/// Driver availability for this race: true means the driver can still be handed to a CPU
		/// kart.
		/// </summary>
		bool[] dused = new bool[63];

		Game_KartBorn kpKB;
		SpriteRenderer mmSR;
		Game_TimePlus bgTP;
		SoundManager soundM;

		CSVReader csvCB = new CSVReader ();
		BGParent[] mainBGP = new BGParent[2];

		void Awake()
		{
				// Mode 1 has two background layers named with a 0 or 1 suffix; any other mode uses
				// a single unsuffixed one.
				if (Game_TimePlus.gamem == 1)
				{
						for (int bgn = 0; bgn < 2; bgn++)
						{
								mainBGP[bgn] = GameObject.Find ("BGParent_Main" + bgn.ToString ()).GetComponent<BGParent> ();
						}
						bgTP = GameObject.Find ("BGParent_Main0").GetComponent<Game_TimePlus> ();
				}
				else
				{
						mainBGP[0] = GameObject.Find ("BGParent_Main").GetComponent<BGParent> ();
						bgTP = GameObject.Find ("BGParent_Main").GetComponent<Game_TimePlus> ();
				}
				kpKB = GameObject.Find ("KartParent").GetComponent<Game_KartBorn> ();
				mmSR = GameObject.Find ("MiniMap").GetComponent<SpriteRenderer> ();
				soundM = GameObject.Find ("SoundManager").GetComponent<SoundManager> ();
		}

		public void MapInit(int course, bool mirrorf)
		{
				CourseLoad (course);
				// In mode 2, tiles 1 and 26 are turned into 27 before mirroring and drawing, so
				// both steps only see 27.
				if (Game_TimePlus.gamem == 2)
				{
						for (int fy = 0; fy < fldh; fy++)
						{
								for (int fx = 0; fx < fldw; fx++)
								{
										if (fld [fy * fldw + fx] == 1 || fld [fy * fldw + fx] == 26)
										{
												fld [fy * fldw + fx] = 27;
										}
								}
						}
				}
				// The road type picks the camera clear colour here and the minimap tint and chip
				// offset further down.
				if (CourseSel_ButtonCtrl.b_croad [course] == 2)
				{
						GameObject.Find ("Main Camera").GetComponent<Camera> ().backgroundColor = new Color (0.875f, 0.875f, 0.875f, 1f);
				}
				else
				{
						GameObject.Find ("Main Camera").GetComponent<Camera> ().backgroundColor = new Color (0.125f, 0.625f, 0.125f, 1f);
				}
				// Mirroring must come before drawing and before the karts read startp, so the
				// tiles and start slots match; the minimap is not rebuilt, only flipped.
				if (mirrorf) MirrorC ();
				mmSR.sprite = cmChr [course];
				mmSR.flipX = mirrorf;
				if (CourseSel_ButtonCtrl.b_croad [course] == 2)
				{
						mmSR.color = new Color (0.625f, 0.625f, 0.625f, 1f);
				}
				else
				{
						mmSR.color = new Color (1f, 1f, 1f, 1f);
				}
				mainBGP [0].ChangeScr (fldw, fldh);
				for (int fy = 0; fy < fldh; fy++)
				{
						for (int fx = 0; fx < fldw; fx++)
						{
								// Only ids of 26 and above depend on road type: type 1 adds 26 and
								// type 2 adds 52, so id 30 is drawn as chip 56 or 82. A road type
								// other than 0 to 2 leaves these cells without a SetChip call.
								if (fld [fy * fldw + fx] >= 26)
								{
										if (CourseSel_ButtonCtrl.b_croad [course] == 0)
										{
												mainBGP [0].SetChip (fx, fy, fld [fy * fldw + fx], 1f, 1f, 1f);
										}
										else if (CourseSel_ButtonCtrl.b_croad [course] == 1)
										{
												mainBGP [0].SetChip (fx, fy, fld [fy * fldw + fx] + 26, 1f, 1f, 1f);
										}
										else if (CourseSel_ButtonCtrl.b_croad [course] == 2)
										{
												mainBGP [0].SetChip (fx, fy, fld [fy * fldw + fx] + 52, 1f, 1f, 1f);
										}
								}
								else
								{
										mainBGP [0].SetChip (fx, fy, fld [fy * fldw + fx], 1f, 1f, 1f);
								}
						}
				}
				mainBGP [0].PrioBG (0);
				if (Game_TimePlus.gamem == 1)
				{
						// The second layer gets the same tiles as the first.
						mainBGP [1].ChangeScr (fldw, fldh);
						for (int fy = 0; fy < fldh; fy++)
						{
								for (int fx = 0; fx < fldw; fx++)
								{
										if (fld [fy * fldw + fx] >= 26)
										{
												if (CourseSel_ButtonCtrl.b_croad [course] == 0)
												{
														mainBGP [1].SetChip (fx, fy, fld [fy * fldw + fx], 1f, 1f, 1f);
												}
												else if (CourseSel_ButtonCtrl.b_croad [course] == 1)
												{
														mainBGP [1].SetChip (fx, fy, fld [fy * fldw + fx] + 26, 1f, 1f, 1f);
												}
												else if (CourseSel_ButtonCtrl.b_croad [course] == 2)
												{
														mainBGP [1].SetChip (fx, fy, fld [fy * fldw + fx] + 52, 1f, 1f, 1f);
												}
										}
										else
										{
												mainBGP [1].SetChip (fx, fy, fld [fy * fldw + fx], 1f, 1f, 1f);
										}
								}
						}
						mainBGP [1].PrioBG (0);
				}
				// Mode 2 spawns a single kart; other modes spawn eight.
				if (Game_TimePlus.gamem == 2) Game_KartBorn.ktm = 1;
				else Game_KartBorn.ktm = 8;
				Game_KartBorn.ktglm = 0;
				for (int im = 0; im < Game_KartBorn.ktm; im++)
				{
						kpKB.KartBorn (im);
				}
				// Copies the availability list instead of aliasing it, so marking drivers as taken
				// here leaves Title_ButtonCtrl.drem unchanged.
				for (int im = 0; im < 63; im++)
				{
						dused [im] = Title_ButtonCtrl.drem [im];
				}
				// Kart 0 is the first player: ktpn 0, the driver from pldn[0], and a cyan tint.
				// That driver is marked taken so no CPU kart gets it.
				Game_KartBorn.ktOB [0].GetComponent<Game_KartCtrl> ().ktpn = 0;
				Game_KartBorn.ktOB [0].GetComponent<Game_KartCtrl> ().ktdn = Game_TimePlus.pldn[0];
				dused [Game_TimePlus.pldn [0]] = false;
				Game_KartBorn.ktOB [0].GetComponent<SpriteRenderer> ().color = new Color (0.25f, 0.75f, 0.75f, 1f);
				if (Game_TimePlus.gamem == 1)
				{
						Game_KartBorn.ktOB [1].GetComponent<Game_KartCtrl> ().ktpn = 1;
						Game_KartBorn.ktOB [1].GetComponent<Game_KartCtrl> ().ktdn = Game_TimePlus.pldn[1];
						dused [Game_TimePlus.pldn [1]] = false;
						Game_KartBorn.ktOB [1].GetComponent<SpriteRenderer> ().color = new Color (0.75f, 0.25f, 0.75f, 1f);
				}
				for (int im = 0; im < Game_KartBorn.ktm; im++)
				{
						// Karts not owned by a player (index 1 and up, or 2 and up in mode 1)
						// become CPU karts with ktpn 2 and a random driver.
						if ((Game_TimePlus.gamem != 1 && im >= 1) || (Game_TimePlus.gamem == 1 && im >= 2))
						{
								int d;
								// Draws again until it hits a free index, so drem must leave at
								// least one free driver for each CPU kart or this loop never ends.
								do
								{
										d = Random.Range (0, 63);
								}while (!dused [d]);
								dused [d] = false;
								Game_KartBorn.ktOB [im].GetComponent<Game_KartCtrl> ().ktpn = 2;
								Game_KartBorn.ktOB [im].GetComponent<Game_KartCtrl> ().ktdn = d;
								Game_KartBorn.ktOB [im].GetComponent<SpriteRenderer> ().color = new Color (0.75f, 0.75f, 0.25f, 1f);
						}
						// Turns the driver's three stats into kart values; a stat of 4 gives 4 *
						// 0.025 + 0.15 = 0.25, 4 * 1.25 + 75 = 80 and 4 * 0.0625 + 1.25 = 1.5.
						Game_KartBorn.ktOB [im].GetComponent<Game_KartCtrl> ().ktpf [0] = DriverSel_ButtonCtrl.b_dperf [Game_KartBorn.ktOB [im].GetComponent<Game_KartCtrl> ().ktdn, 0] * 0.025f + 0.15f;
						Game_KartBorn.ktOB [im].GetComponent<Game_KartCtrl> ().ktpf [1] = DriverSel_ButtonCtrl.b_dperf [Game_KartBorn.ktOB [im].GetComponent<Game_KartCtrl> ().ktdn, 1] * 1.25f + 75f;
						Game_KartBorn.ktOB [im].GetComponent<Game_KartCtrl> ().ktpf [2] = DriverSel_ButtonCtrl.b_dperf [Game_KartBorn.ktOB [im].GetComponent<Game_KartCtrl> ().ktdn, 2] * 0.0625f + 1.25f;
						if (Game_TimePlus.gamem == 2)
						{
								// Start slots are stored in tiles; multiplying by 16 turns slot x
								// 5 into 80.
								Game_KartBorn.ktOB [im].GetComponent<Game_KartCtrl> ().ktx = startp [0] * 16f;
								Game_KartBorn.ktOB [im].GetComponent<Game_KartCtrl> ().kty = startp [1] * 16f;
						}
						else
						{
								// Kart index counts down the slots: with 8 karts, kart 0 takes
								// slot 8 (startp[16], startp[17]) and kart 7 takes slot 1, so slot
								// 0 is left unused.
								Game_KartBorn.ktOB [im].GetComponent<Game_KartCtrl> ().ktx = startp [(Game_KartBorn.ktm - im) * 2] * 16f;
								Game_KartBorn.ktOB [im].GetComponent<Game_KartCtrl> ().kty = startp [(Game_KartBorn.ktm - im) * 2 + 1] * 16f;
						}
						Game_KartBorn.ktOB [im].GetComponent<Game_KartCtrl> ().ktox = 0f;
						Game_KartBorn.ktOB [im].GetComponent<Game_KartCtrl> ().ktoy = 0f;
						Game_KartBorn.ktOB [im].GetComponent<Game_KartCtrl> ().ktsp = 0f;
						Game_KartBorn.ktOB [im].GetComponent<Game_KartCtrl> ().ktan = 90f;
						Game_KartBorn.ktOB [im].GetComponent<Game_KartCtrl> ().ktslip = 0f;
						Game_KartBorn.ktOB [im].GetComponent<Game_KartCtrl> ().ktcl = 0;
						Game_KartBorn.ktOB [im].GetComponent<Game_KartCtrl> ().ktcpp = 0f;
						for (int ia = 0; ia < 5; ia++)
						{
								Game_KartBorn.ktOB [im].GetComponent<Game_KartCtrl> ().ktbtn [ia] = false;
						}
						Game_KartBorn.ktOB [im].GetComponent<Game_KartCtrl> ().ktac = 0f;
						Game_KartBorn.ktOB [im].GetComponent<Game_KartCtrl> ().ktgr = 0f;
						Game_KartBorn.ktOB [im].GetComponent<Game_KartCtrl> ().ktdt = false;
						Game_KartBorn.ktOB [im].GetComponent<Game_KartCtrl> ().ktoffl = 0;
						Game_KartBorn.ktOB [im].GetComponent<Game_KartCtrl> ().ktmtk = 0;
						Game_KartBorn.ktOB [im].GetComponent<Game_KartCtrl> ().ktmini = 0;
						Game_KartBorn.ktOB [im].GetComponent<Game_KartCtrl> ().ktdamg = 0;
						Game_KartBorn.ktOB [im].GetComponent<Game_KartCtrl> ().kttelp = 0;
						Game_KartBorn.ktOB [im].GetComponent<Game_KartCtrl> ().ktwhc = 0;
						Game_KartBorn.ktOB [im].GetComponent<Game_KartCtrl> ().ktwht = 0;
						for (int iw = 0; iw < 3; iw++)
						{
								Game_KartBorn.ktOB [im].GetComponent<Game_KartCtrl> ().ktblsp [iw] = null;
						}
						// The starting rank follows the same reversed order: with 8 karts, kart 0
						// starts at rank 7 and kart 7 at rank 0.
						Game_KartBorn.ktOB [im].GetComponent<Game_KartCtrl> ().ktrank = Game_KartBorn.ktm - 1 - im;
						Game_KartBorn.ktOB [im].GetComponent<Game_KartCtrl> ().ktrev = false;
						Game_KartBorn.ktOB [im].GetComponent<Game_KartCtrl> ().ktlap = 0;
						Game_KartBorn.ktOB [im].GetComponent<Game_KartCtrl> ().ktrgl = true;
						Game_KartBorn.ktOB [im].GetComponent<Game_KartCtrl> ().ktgoal = 0;
						Game_KartBorn.ktOB [im].GetComponent<Game_KartCtrl> ().ktitem = 0;
						Game_KartBorn.ktOB [im].GetComponent<Game_KartCtrl> ().kttdt = 0;
						Game_KartBorn.ktOB [im].GetComponent<Game_KartCtrl> ().ktstar = 0;
						Game_KartBorn.ktOB [im].GetComponent<Game_KartCtrl> ().ktiusef = false;
						Game_KartBorn.ktOB [im].GetComponent<Game_KartCtrl> ().ktclashf = false;
						Game_KartBorn.ktOB [im].GetComponent<Game_KartCtrl> ().ktcoutf = false;
				}
				// Mode 1 gets 16 items and the other modes 32.
				if (Game_TimePlus.gamem == 1) Game_ItemBorn.itm = 16;
				else Game_ItemBorn.itm = 32;
				// Resets the angle and mode of view 0 before the two bgscr calls lay out its
				// scroll; mode 1 does the same for view 1.
				Game_FieldScrl.bgan [0] = 0f;
				Game_FieldScrl.bgmode [0] = 0;
				gameObject.GetComponent<Game_FieldScrl> ().bgscr (0, 0, 0);
				gameObject.GetComponent<Game_FieldScrl> ().bgscr (0, 0, 1);
				if (Game_TimePlus.gamem == 1)
				{
						Game_FieldScrl.bgan [1] = 0f;
						Game_FieldScrl.bgmode [1] = 0;
						gameObject.GetComponent<Game_FieldScrl> ().bgscr (1, 1, 0);
						gameObject.GetComponent<Game_FieldScrl> ().bgscr (1, 1, 1);
				}
		}

		/// <summary>
		/// The loader uses course + 1 in the file names, so course 0 reads f1, l1, n1 and g1. Rows
		/// of every file are stored with y = fldh - 1 - row, so the first file row becomes the top
		/// row of the grid.
		/// </summary>
		public void CourseLoad(int course)
		{
				csvCB.CSVRead ("Courses/f" + (course + 1).ToString ());
				// Row 0 of the tile file is a header; columns 1 and 2 hold width and height, and
				// they must be read first because every later y flip depends on fldh.
				fldw = int.Parse (csvCB.csvDatas[0][1]);
				fldh = int.Parse (csvCB.csvDatas[0][2]);
				for (int fy = 0; fy < fldh; fy++)
				{
						for (int fx = 0; fx < fldw; fx++)
						{
								// Each cell takes three columns. The id is column 3x+2 times 26
								// plus column 3x+1, so values 1 and 4 give 4 * 26 + 1 = 105.
								fld [(fldh - 1 - fy) * fldw + fx] = int.Parse (csvCB.csvDatas[fy + 1][fx * 3 + 2]) * 26 + int.Parse (csvCB.csvDatas[fy + 1][fx * 3 + 1]);
						}
				}
				csvCB.CSVRead ("Courses/l" + (course + 1).ToString ());
				// The "l" file has no header: every row is one x, y pair.
				cpull = csvCB.csvDatas.Count;
				for (int cy = 0; cy < cpull; cy++)
				{
						cpul [cy * 2] = int.Parse (csvCB.csvDatas[cy][0]);
						cpul [cy * 2 + 1] = fldh - 1 - int.Parse (csvCB.csvDatas[cy][1]);
				}
				csvCB.CSVRead ("Courses/n" + (course + 1).ToString ());
				for (int cy = 0; cy < fldh; cy++)
				{
						for (int cx = 0; cx < fldw; cx++)
						{
								// The "n" file has a header row and one column per cell.
								cpuf [(fldh - 1 - cy) * fldw + cx] = int.Parse (csvCB.csvDatas[cy + 1][cx]);
						}
				}
				// Row 0 of the "g" file holds goal x, goal y and goall; rows 1 to 9 hold the nine
				// start slots.
				csvCB.CSVRead ("Courses/g" + (course + 1).ToString ());
				goalx = int.Parse (csvCB.csvDatas [0] [0]);
				goaly = fldh - 1 - int.Parse (csvCB.csvDatas [0] [1]);
				goall = int.Parse (csvCB.csvDatas [0] [2]);
				for (int t = 0; t < 9; t++)
				{
						startp [t * 2] = int.Parse (csvCB.csvDatas [t + 1] [0]);
						startp [t * 2 + 1] = fldh - 1 - int.Parse (csvCB.csvDatas [t + 1] [1]);
				}
		}

		/// <summary>
		/// Mirrors the loaded course left to right: it swaps direction-specific tile ids, reverses
		/// each row of fld and cpuf, and then reflects the x values in cpul, the goal and startp.
		/// It should run only once per load, because a second call restores the original layout.
		/// </summary>
		public void MirrorC()
		{
				int g;
				for (int fy = 0; fy < fldh; fy++)
				{
						for (int fx = 0; fx < fldw; fx++)
						{
								// Ids are swapped in fixed pairs (6 and 7, 10 and 13, 11 and 12,
								// and so on up to 47), so each tile's mirrored counterpart
								// replaces it before the rows are reversed. Ids outside these
								// pairs stay as they are.
								switch (fld[fy * fldw + fx])
								{
										case 6:
												fld [fy * fldw + fx] = 7;
												break;
										case 7:
												fld [fy * fldw + fx] = 6;
												break;
										case 8:
												fld [fy * fldw + fx] = 9;
												break;
										case 9:
												fld [fy * fldw + fx] = 8;
												break;
										case 10:
												fld [fy * fldw + fx] = 13;
												break;
										case 11:
												fld [fy * fldw + fx] = 12;
												break;
										case 12:
												fld [fy * fldw + fx] = 11;
												break;
										case 13:
												fld [fy * fldw + fx] = 10;
												break;
										case 14:
												fld [fy * fldw + fx] = 17;
												break;
										case 15:
												fld [fy * fldw + fx] = 16;
												break;
										case 16:
												fld [fy * fldw + fx] = 15;
												break;
										case 17:
												fld [fy * fldw + fx] = 14;
												break;
										case 18:
												fld [fy * fldw + fx] = 21;
												break;
										case 19:
												fld [fy * fldw + fx] = 20;
												break;
										case 20:
												fld [fy * fldw + fx] = 19;
												break;
										case 21:
												fld [fy * fldw + fx] = 18;
												break;
										case 22:
												fld [fy * fldw + fx] = 25;
												break;
										case 23:
												fld [fy * fldw + fx] = 24;
												break;
										case 24:
												fld [fy * fldw + fx] = 23;
												break;
										case 25:
												fld [fy * fldw + fx] = 22;
												break;
										case 28:
												fld [fy * fldw + fx] = 29;
												break;
										case 29:
												fld [fy * fldw + fx] = 28;
												break;
										case 30:
												fld [fy * fldw + fx] = 31;
												break;
										case 31:
												fld [fy * fldw + fx] = 30;
												break;
										case 32:
												fld [fy * fldw + fx] = 35;
												break;
										case 33:
												fld [fy * fldw + fx] = 34;
												break;
										case 34:
												fld [fy * fldw + fx] = 33;
												break;
										case 35:
												fld [fy * fldw + fx] = 32;
												break;
										case 36:
												fld [fy * fldw + fx] = 39;
												break;
										case 37:
												fld [fy * fldw + fx] = 38;
												break;
										case 38:
												fld [fy * fldw + fx] = 37;
												break;
										case 39:
												fld [fy * fldw + fx] = 36;
												break;
										case 40:
												fld [fy * fldw + fx] = 43;
												break;
										case 41:
												fld [fy * fldw + fx] = 42;
												break;
										case 42:
												fld [fy * fldw + fx] = 41;
												break;
										case 43:
												fld [fy * fldw + fx] = 40;
												break;
										case 44:
												fld [fy * fldw + fx] = 47;
												break;
										case 45:
												fld [fy * fldw + fx] = 46;
												break;
										case 46:
												fld [fy * fldw + fx] = 45;
												break;
										case 47:
												fld [fy * fldw + fx] = 44;
												break;
								}
						}
				}
				for (int fy = 0; fy < fldh; fy++)
				{
						// Swaps only the left half with the right half; for an odd width the
						// middle column stays put.
						for (int fx = 0; fx < Mathf.FloorToInt (fldw / 2); fx++)
						{
								g = fld [fy * fldw + fx];
								fld [fy * fldw + fx] = fld [fy * fldw + (fldw - 1 - fx)];
								fld [fy * fldw + (fldw - 1 - fx)] = g;
								g = cpuf [fy * fldw + fx];
								cpuf [fy * fldw + fx] = cpuf [fy * fldw + (fldw - 1 - fx)];
								cpuf [fy * fldw + (fldw - 1 - fx)] = g;
						}
				}
				for (int cy = 0; cy < cpull * 2; cy = cy + 2)
				{
						// Reflects each stored x across the field: with fldw 64, x 10 becomes 53.
						cpul [cy] = fldw - 1 - cpul [cy];
				}
				// Also subtracts goall - 1: with fldw 64, goalx 10 and goall 4, the result is 64 -
				// 10 - 3 = 51.
				goalx = fldw - goalx - (goall - 1);
				for (int t = 0; t < 18; t = t + 2)
				{
						// Start slot x values use fldw - x without the extra minus 1, so with fldw
						// 64, x 10 becomes 54.
						startp [t] = fldw - startp [t];
				}
		}
}
