/*
 * Moves one spawned item per frame on a grid course, picks its behaviour from itn, and removes it
 * on cell hits, timeouts or item collisions. IBorn must be called first so the parent lookups and
 * itac slots are set. Update then runs the per-kind routine, advances itt, steps the position
 * along itan by itsp clamped to the field, and maps field units to a world position. Homing kinds
 * steer 15 degrees per frame toward a kart from Game_KartBorn.ktOB, and orbiting kinds overwrite
 * itx/ity from their owner kart. DestroyItem also removes the matching display objects kept by
 * Game_ItemBorn.
 */
using UnityEngine;

public class Game_ItemCtrl : MonoBehaviour {
	public int itn;
	public int itt;
	public float itx;
	public float ity;
	public float itox;
	public float itoy;
	public float itsp;
	public float itan;
	public float[] itac = new float[5];

	private Game_KartBorn kpKB;
	private Game_ItemBorn ipIB;
	private SoundManager soundM;

	void Update () {
		// Nothing moves while gamef is 4 or the game is paused, so itt also stops counting.
		if( Game_TimePlus.gamef != 4 && !Game_TimePlus.pausef ){
			// Kinds 0 and 3 share the bouncing routine and 5 and 6 share the orbit routine; any
			// other value only moves along itan.
			switch(itn){
			case 0 :
				GBall();
				break;
			case 1 :
				RBall();
				break;
			case 2 :
				Shrimp();
				break;
			case 3 :
				GBall();
				break;
			case 4 :
				BBall();
				break;
			case 5 :
			case 6 :
				TBall();
				break;
			case 7 :
				TShrimp();
				break;
			case 8 :
				Clash ();
				break;
			}
			
			// itt is bumped after the kind routine, so each routine sees itt == 0 on its first
			// frame and sets its speed then.
			itt++;
			float ia = itan * Mathf.PI / 180f;
			// Position is clamped to 0..fldw*16-1 (fldh for y); with fldw 40 the x range is 0 to
			// 639. Orbiting kinds pass through here too, but with itsp 0 this only clamps the
			// position they just set.
			itx = Mathf.Min( Mathf.Max( 0f, itx + Mathf.Cos( ia ) * itsp ), Game_CourseInit.fldw*16-1 );
			ity = Mathf.Min( Mathf.Max( 0f, ity + Mathf.Sin( ia ) * itsp ), Game_CourseInit.fldh*16-1 );
			itox = itx;
			itoy = ity;
			// Cells are 16 units and the cell index is row*fldw+column, both clamped into the
			// grid; only kinds below 5 are removed on cell value 5. Destroy is deferred to frame
			// end, so the position update below still runs.
			if( itn < 5 && Game_CourseInit.fld[ Mathf.Min( Mathf.Max( 0, Mathf.FloorToInt(ity/16f) ), Game_CourseInit.fldh-1 ) * Game_CourseInit.fldw + Mathf.Min( Mathf.Max( 0, Mathf.FloorToInt(itx/16f) ), Game_CourseInit.fldw-1 )] == 5 ){
				DestroyItem();
			}

			// World units are field units divided by 3200; gamem 1 uses a different x offset.
			if( Game_TimePlus.gamem == 1 ){
				transform.position = new Vector3( itx/3200f-0.32f, ity/3200f+0.52f, 0f );
			} else {
				transform.position = new Vector3( itx/3200f-1.96f, ity/3200f+0.52f, 0f );
			}
		}
	}

	/// <summary>
	/// Each axis is probed one step ahead for cell value 4. A y hit mirrors the angle (30 becomes
	/// -30), an x hit reflects it around 90 (30 becomes 150), each bounce decrements itac[0], and
	/// the ball is removed once it reaches 0.
	/// </summary>
	void GBall(){
		if( itt == 0 ){
			itsp = 8f;
		}
		float iba = itan * Mathf.PI / 180f;
		if( Game_CourseInit.fld[ Mathf.Min( Mathf.Max( 0, Mathf.FloorToInt((ity+Mathf.Sin(iba)*itsp)/16f) ), Game_CourseInit.fldh-1 ) * Game_CourseInit.fldw + Mathf.Min( Mathf.Max( 0, Mathf.FloorToInt(itx/16f) ), Game_CourseInit.fldw-1 )] == 4 ){
			itan = -itan;
			itac[0]--;
		}
		if( Game_CourseInit.fld[ Mathf.Min( Mathf.Max( 0, Mathf.FloorToInt(ity/16f) ), Game_CourseInit.fldh-1 ) * Game_CourseInit.fldw + Mathf.Min( Mathf.Max( 0, Mathf.FloorToInt((itx+Mathf.Cos(iba)*itsp)/16f) ), Game_CourseInit.fldw-1 )] == 4 ){
			itan = -(itan-90) + 90;
			itac[0]--;
		}
		if( itac[0] <= 0 ){
			DestroyItem();
		}
	}

	/// <summary>
	/// When itac[0] holds a kart index rather than 8 it turns 15 degrees per frame toward that
	/// kart; touching cell value 4 on either probed axis removes it instead of bouncing.
	/// </summary>
	void RBall(){
		if( itt == 0 ){
			itsp = 8f;
		}

		if( itac[0] != 8 ){
			Game_KartCtrl ktrg = Game_KartBorn.ktOB[(int)itac[0]].GetComponent<Game_KartCtrl>();
			float chkan = Mathf.Atan2( ktrg.kty - ity, ktrg.ktx - itx ) * 180f / Mathf.PI;
			// The heading error is wrapped into [-180,180); e.g. target 170 and heading -170 give
			// 340, then -20, so it turns by -15. A zero error still turns +15, so the heading
			// swings around the target.
			float gsa = chkan - itan;
			do {
				if( gsa < -180 ){
					gsa += 360;
				}
				if( gsa >= 180 ){
					gsa -= 360;
				}
			} while( gsa < -180 || 180 <= gsa );
			if( gsa < 0 ){
				itan -= 15;
			} else if( 0 <= gsa ){
				itan += 15;
			}
		}

		float iba = itan * Mathf.PI / 180f;

		if( Game_CourseInit.fld[ Mathf.Min( Mathf.Max( 0, Mathf.FloorToInt((ity+Mathf.Sin(iba)*itsp)/16f) ), Game_CourseInit.fldh-1 ) * Game_CourseInit.fldw + Mathf.Min( Mathf.Max( 0, Mathf.FloorToInt(itx/16f) ), Game_CourseInit.fldw-1 )] == 4 ){
			DestroyItem();
		}
		if( Game_CourseInit.fld[ Mathf.Min( Mathf.Max( 0, Mathf.FloorToInt(ity/16f) ), Game_CourseInit.fldh-1 ) * Game_CourseInit.fldw + Mathf.Min( Mathf.Max( 0, Mathf.FloorToInt((itx+Mathf.Cos(iba)*itsp)/16f) ), Game_CourseInit.fldw-1 )] == 4 ){
			DestroyItem();
		}
	}


	/// <summary>
	/// Speed 0 and no removal of its own, so only cell value 5 or a collision removes it.
	/// </summary>
	void Shrimp(){
		if( itt == 0 ){
			itsp = 0f;
		}
	}

	/// <summary>
	/// Faster than RBall. Without a target it follows the CPU route, and every 4th frame it locks
	/// on to the kart RankChkT(1) returns if that kart is within 96 units.
	/// </summary>
	void BBall(){
		if( itt == 0 ){
			itsp = 12f;
		}

		if( itac[0] != 8 ){
			Game_KartCtrl ktrg = Game_KartBorn.ktOB[(int)itac[0]].GetComponent<Game_KartCtrl>();
			float chkan = Mathf.Atan2( ktrg.kty - ity, ktrg.ktx - itx ) * 180f / Mathf.PI;
			float gsa = chkan - itan;
			do {
				if( gsa < -180 ){
					gsa += 360;
				}
				if( gsa >= 180 ){
					gsa -= 360;
				}
			} while( gsa < -180 || 180 <= gsa );
			if( gsa < 0 ){
				itan -= 15;
			} else if( 0 <= gsa ){
				itan += 15;
			}
		} else {
			int iccs = Game_CourseInit.cpuf[ Mathf.Min( Mathf.Max( 0, Mathf.FloorToInt(ity/16f) ), Game_CourseInit.fldh-1 ) * Game_CourseInit.fldw + Mathf.Min( Mathf.Max( 0, Mathf.FloorToInt(itx/16f) ), Game_CourseInit.fldw-1 ) ];
			// Aims five route points past the one cpuf gives for the current cell. cpul holds x,y
			// pairs in cell units, hence the *2 indexing and the *16, and the index wraps modulo
			// cpull.
			itan = Mathf.Atan2( Game_CourseInit.cpul[(iccs+5)%Game_CourseInit.cpull*2+1]*16-ity, Game_CourseInit.cpul[(iccs+5)%Game_CourseInit.cpull*2]*16-itx ) * 180f / Mathf.PI;
			if( itt % 4 == 0 ){
				int ichk = kpKB.RankChkT( 1 );
				Game_KartCtrl iKCC = Game_KartBorn.ktOB[ichk].GetComponent<Game_KartCtrl>();
				// Squared distance is compared with 96*96, so no square root is needed.
				if( Mathf.Pow( itx - iKCC.ktx, 2f ) + Mathf.Pow( ity - iKCC.kty, 2f ) <= 96f*96f ){
					itac[0] = ichk;
				}
			}
		}
		float iba = itan * Mathf.PI / 180f;

		if( Game_CourseInit.fld[ Mathf.Min( Mathf.Max( 0, Mathf.FloorToInt((ity+Mathf.Sin(iba)*itsp)/16f) ), Game_CourseInit.fldh-1 ) * Game_CourseInit.fldw + Mathf.Min( Mathf.Max( 0, Mathf.FloorToInt(itx/16f) ), Game_CourseInit.fldw-1 )] == 4 ){
			DestroyItem();
		}
		if( Game_CourseInit.fld[ Mathf.Min( Mathf.Max( 0, Mathf.FloorToInt(ity/16f) ), Game_CourseInit.fldh-1 ) * Game_CourseInit.fldw + Mathf.Min( Mathf.Max( 0, Mathf.FloorToInt((itx+Mathf.Cos(iba)*itsp)/16f) ), Game_CourseInit.fldw-1 )] == 4 ){
			DestroyItem();
		}
	}

	/// <summary>
	/// Orbits kart itac[0] at radius 24. Slot itac[1] starts at (slot-1)*120 degrees, so slots sit
	/// 120 apart, and steps -15 degrees per frame, 24 frames per turn. On its first frame it
	/// registers itself in the kart's ktblsp slot.
	/// </summary>
	void TBall(){
		Game_KartCtrl iSC = Game_KartBorn.ktOB[(int)itac[0]].GetComponent<Game_KartCtrl>();
		if( itt == 0 ){
			itsp = 0f;
			itac[2] = ( itac[1] - 1 ) * 120f;
			iSC.ktblsp[(int)itac[1]] = gameObject;
		}
		itac[2] -= 15f;
		if( itac[2] < -180f ){
			itac[2] += 360f;
		}
		float iba = itac[2] * Mathf.PI / 180f;

		itx = Mathf.Cos( iba ) * 24 + iSC.ktx;
		ity = Mathf.Sin( iba ) * 24 + iSC.kty;
	}

	/// <summary>
	/// Trails behind kart itac[0], opposite its heading ktan, at distance itac[1]*10+16 (16, 26, 36
	/// for slots 0 to 2).
	/// </summary>
	void TShrimp(){
		Game_KartCtrl iSC = Game_KartBorn.ktOB[(int)itac[0]].GetComponent<Game_KartCtrl>();
		if( itt == 0 ){
			itsp = 0f;
			iSC.ktblsp[(int)itac[1]] = gameObject;
		}
		float iba = iSC.ktan * Mathf.PI / 180f;

		itx = Mathf.Cos( iba + Mathf.PI ) * ( itac[1]*10f + 16f ) + iSC.ktx;
		ity = Mathf.Sin( iba + Mathf.PI ) * ( itac[1]*10f + 16f ) + iSC.kty;
	}

	void Clash(){
		if( itt == 0 ){
			itsp = 0f;
		}

		// Lives 17 Update calls: itt runs 0 to 16 and the item is removed at 16.
		if( itt == 16 ){
			DestroyItem();
		}
	}

	/// <summary>
	/// Each side scores irk from both kinds. Kind 4 adds one for itself and takes one from its
	/// opponent, and kind 3 does the reverse. An item survives only with irk above 0: 4 beats
	/// everything but another 4, 3 loses to all, and two other kinds destroy each other. Each loser
	/// spawns a kind 8 item at its spot, and kind 8 items take no part.
	/// </summary>
	void OnTriggerStay2D( Collider2D col ){
		int irk = 0;
		if( Game_TimePlus.gamef != 4 && !Game_TimePlus.pausef ){
			if( itn == 8 ){
				return;
			}
			if( col.gameObject.tag == "Item" ){
				Game_ItemCtrl iIC = col.gameObject.GetComponent<Game_ItemCtrl>();
				if( iIC.itn == 8 ){
					return;
				}
				irk = 0;
				if( itn == 4 ){
					irk++;
				}
				if( itn == 3 ){
					irk--;
				}
				if( iIC.itn == 4 ){
					irk--;
				}
				if( iIC.itn == 3 ){
					irk++;
				}

				if( irk <= 0 ){
					ipIB.ItemBorn( 8, itx, ity, 0f, 0f, 0f );
					DestroyItem ();
				}
			}
		}
	}

	/// <summary>
	/// Must run before the first Update: it caches the three parents by scene name and resets itt
	/// and every itac slot. id is not stored.
	/// </summary>
	public void IBorn( int id, int num, float x, float y, float angle, float act0, float act1 ){
		kpKB = GameObject.Find( "KartParent" ).GetComponent<Game_KartBorn>();
		ipIB = GameObject.Find( "ItemParent" ).GetComponent<Game_ItemBorn>();
		soundM = GameObject.Find( "SoundManager" ).GetComponent<SoundManager>();

		itn = num;
		itt = 0;
		itx = x;
		ity = y;
		itan = angle;
		itac [0] = act0;
		itac [1] = act1;
		itac[2] = 0f;
		itac[3] = 0f;
		itac[4] = 0f;
	}

	/// <summary>
	/// Searches the 32 slots of Game_ItemBorn.itOB for this item to remove its display object, plus
	/// the second one when gamem is 1. If no slot matches, only the item itself is destroyed.
	/// </summary>
	public void DestroyItem(){
		for( int i=0; i<32; i++ ){
			if( gameObject == Game_ItemBorn.itOB[i] ){
				Destroy( Game_ItemBorn.itvOB[0, i] );
				if( Game_TimePlus.gamem == 1 ){
					Destroy( Game_ItemBorn.itvOB[1, i] );
				}
				break;
			}
		}
		Destroy( gameObject );
	}
}
