/*
 * Swaps this chip's sprite for the one named "game_backg_" plus the index, searched among sprites
 * loaded from Images/backg.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BGChip : MonoBehaviour {
  public void SetChip(int idx){
    string sName = "game_backg_" + idx;
    SpriteRenderer sr = GetComponent<SpriteRenderer>();
    Sprite[] sps = Resources.LoadAll<Sprite>("Images/backg/");
    Sprite sp = System.Array.Find(sps, sprite => sprite.name.Equals(sName));
    sr.sprite = sp;
  }
}
