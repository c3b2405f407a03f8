/*
 * Fades this object's sprite from black to clear over 45 frames while isFadeIn is set, or from
 * clear to black while isFadeOut is set, and each flag resets itself when its fade ends.
 */
using UnityEngine;

public class FadeChange : MonoBehaviour {
  public static bool isFadeIn, isFadeOut;
  private int fic, foc;
  private SpriteRenderer fdSR;
  void Start(){
    fdSR = GetComponent<SpriteRenderer>();
  }
  void Update(){
    if(isFadeIn){
      fic++;
      fdSR.color = new Color(0f, 0f, 0f, 1f - fic / 45f);
      if(fic >= 45){
        fic = 0;
        isFadeIn = false;
      }
    }
    if(isFadeOut){
      foc++;
      fdSR.color = new Color(0f, 0f, 0f, foc / 45f);
      if(foc >= 45){
        foc = 0;
        isFadeOut = false;
      }
    }
  }
}
