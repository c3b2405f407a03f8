/*
 * Spawns an item into the first empty slot below itm: a logic object from Prefabs/Item plus one
 * Prefabs/ItemD display object per screen, all parented here. Game_ItemCtrl.IBorn then initialises
 * it with the slot index.
 */
using UnityEngine;

public class Game_ItemBorn : MonoBehaviour
{
	public static GameObject[] itOB=new GameObject[32];//アイテムのゲームオブジェクト
	public static int itm=0;
	public static GameObject[,] itvOB=new GameObject[2,32];
	public void ItemBorn(int num,float x,float y,float angle,float act0,float act1)
	{
		GameObject obj=(GameObject)Resources.Load("Prefabs/Item");//プレハブ
		int bn=0;
		int i=0;
		while(i<itm){
			if(itOB[i]==null){
				bn=i;
				break;
			}
			i++;
		}
		// If every slot below itm is occupied, nothing is created and itm is unchanged.
		if(i<itm){
			GameObject instobj=(GameObject)Instantiate(obj);//プレハブから
			instobj.transform.parent=transform;
			instobj.tag="Item";
			itOB[bn]=instobj;
			obj=(GameObject)Resources.Load("Prefabs/ItemD");//プレハブ
			instobj=(GameObject)Instantiate(obj);//プレハブから
			instobj.transform.parent=transform;
			itvOB[0,bn]=instobj;
			if(Game_TimePlus.gamem==1){//2P対戦
				instobj=(GameObject)Instantiate(obj);//プレハブから
				instobj.transform.parent=transform;
				itvOB[1,bn]=instobj;
			}
			itOB[bn].GetComponent<Game_ItemCtrl>().IBorn(bn,num,x,y,angle,act0,act1);
		}
	}
}
