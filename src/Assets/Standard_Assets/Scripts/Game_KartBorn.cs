/*
 * Spawns karts and their display copies into static arrays that the item scripts read, and ranks
 * the karts by race progress.
 */
using UnityEngine;

public class Game_KartBorn : MonoBehaviour {
	public static GameObject[] ktOB	= new GameObject[8];
	public static GameObject[,] ktvOB	= new GameObject[2, 8];

	public static int ktm;
	public static int ktglm;
	public static int rankc;


	/// <summary>
	/// Stores a kart tagged Kart in ktOB and one display copy, or two when gamem is 1, then calls
	/// KBorn(id) once the arrays are filled.
	/// </summary>
	public void KartBorn( int id ){
		GameObject prefab = Resources.Load( "Prefabs/Kart" ) as GameObject;
		GameObject kart = Instantiate( prefab ) as GameObject;
		kart.transform.parent = gameObject.transform;
		kart.tag = "Kart";
		ktOB[id] = kart;

		prefab = Resources.Load( "Prefabs/KartD" ) as GameObject;
		kart = Instantiate( prefab ) as GameObject;
		kart.transform.parent = gameObject.transform;
		ktvOB[0, id] = kart;

		if( Game_TimePlus.gamem == 1 ){
			kart = Instantiate( prefab ) as GameObject;
			kart.transform.parent = gameObject.transform;
			ktvOB[1, id] = kart;
		}

		ktOB [id].GetComponent<Game_KartCtrl> ().KBorn (id);

	}

	public void RankChk(){
		int i, j;
		int[] ktarr = new int[8];
		int[] ktarr2 = new int[8];

		for( i=0; i<ktm; i++ ){
			if( ktOB[i].GetComponent<Game_KartCtrl>().ktgoal > 0 ){
				// A finished kart scores cpull*5 plus 9 minus ktgoal, so a smaller ktgoal ranks
				// higher.
				ktarr[i] = Game_CourseInit.cpull*5 + ( 9 - ktOB[i].GetComponent<Game_KartCtrl>().ktgoal );
			} else {
				ktarr[i] = ktOB[i].GetComponent<Game_KartCtrl>().ktlap*Game_CourseInit.cpull + ktOB[i].GetComponent<Game_KartCtrl>().ktcl;
				if( ktOB[i].GetComponent<Game_KartCtrl>().ktrgl ){
					ktarr[i] -= Game_CourseInit.cpull;
				}
			}
			ktarr2[i] = ktarr[i];
		}
		// Sorted descending. Each kart takes the first matching rank and that entry becomes
		// int.MinValue, so tied karts get distinct ranks in index order.
		System.Array.Sort( ktarr2, 0, ktm );
		System.Array.Reverse( ktarr2, 0, ktm );

		for( i=0; i<ktm; i++ ){
			for( j=0; j<ktm; j++ ){
				if( ktarr[i] == ktarr2[j] ){
					ktOB[i].GetComponent<Game_KartCtrl>().ktrank = j;
					ktarr2[j] = int.MinValue;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Returns the index of the kart with 0-based rank myrank-1, or 8 when myrank is 0 or no kart
	/// holds that rank.
	/// </summary>
	public int RankChkT( int myrank ){
		if( myrank == 0 ){
			return 8;
		}
		for( int i=0; i<ktm; i++ ){
			if( ktOB[i].GetComponent<Game_KartCtrl>().ktrank == myrank - 1 ){
				return i;
			}
		}
		return 8;
	}
}
