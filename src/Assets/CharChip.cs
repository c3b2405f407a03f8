/*
 * Sets this chip's sprite to the one named "font_" plus the index, searched among sprites under
 * Images/font.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CharChip : MonoBehaviour {
  public void SetChar(int idx){
    string sName = "font_" + idx;
    SpriteRenderer sr = GetComponent<SpriteRenderer>();
    Sprite[] sps = Resources.LoadAll<Sprite>("Images/font/");
    Sprite sp = System.Array.Find(sps, sprite => sprite.name.Equals(sName));
    sr.sprite = sp;
  }
}
