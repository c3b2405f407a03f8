/*
 * Shows the best course times of one selectable driver and lets the player cycle through drivers
 * or go back. Start labels the screen, falls back to driver 0 if the stored driver is not
 * available, and fills twenty rows from the shared record table. Update waits for a click while
 * pbn is -1. Once OK is hit, it counts pbc down, starting the fade at 45 and loading the modesel
 * scene at 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BestRec_ButtonCtrl : MonoBehaviour {
  /// <summary>
  /// One text line per course, found by the names CharParent_BRec_0 to CharParent_BRec_19.
  /// </summary>
  private CharParent[] brCP = new CharParent[20];
  private int pbn, pbc;
  private Vector2 tp;
  private Collider2D col;
  public Sprite[] icChr;
  private SpriteRenderer icSR;
  private Text dnameTX;
  private SoundManager soundM;
  void Start(){
    GameObject.Find("CharParent_BestRecNC").GetComponent<CharParent>().SetText("BEST RECODE", 1f, 1f, 1f);
    GameObject.Find("CharParent_ButtonBackNC").GetComponent<CharParent>().SetText("BACK", .875f, .875f, .75f);

    icSR = GameObject.Find("Icon").GetComponent<SpriteRenderer>();
    dnameTX = GameObject.Find("DName").GetComponent<Text>();
    for(int i = 0; i < 20; i++){
      brCP[i] = GameObject.Find("CharParent_BRec_" + i.ToString()).GetComponent<CharParent>();
    }
    soundM = GameObject.Find("SoundManager").GetComponent<SoundManager>();
    if(!soundM.bgmCheck(0))soundM.bgmPlay(0, 1, .5f); 
    
    pbn = -1;
    pbc = 46;
    // drem flags which drivers are available; an unavailable stored driver is replaced by driver
    // 0.
    if(!Title_ButtonCtrl.drem[Game_TimePlus.pldn[0]]){
      Game_TimePlus.pldn[0] = 0;
    }
    icSR.sprite = icChr[Game_TimePlus.pldn[0]];
    dnameTX.text = DriverSel_ButtonCtrl.b_dname[Game_TimePlus.pldn[0]];
    for(int i = 0; i < 20; i++){
      // Records are stored 20 per driver, indexed driver*20+course; -1 means no time yet and is
      // shown as dashes.
      int ctime = Title_ButtonCtrl.brec[Game_TimePlus.pldn[0]*20+i];
      if(ctime == -1){
        // (char)(i+0x41) labels the rows A to T.
        brCP[i].SetText(("" + (char)(i+0x41)) + " -\'--\"-", 1f, 1f, 1f);
      }else{
        // ctime counts sixtieths of a second. For 4567: minutes 4567/3600 = 1, tens 967/600 = 1,
        // units 367/60 = 6, tenths 7/6 = 1, printed as 1'16"1. The minutes digit wraps at 10.
        brCP[i].SetText(("" + (char)(i+0x41)) + " " + (ctime%36000/3600) + "\'" + (ctime%3600/600) + (ctime%600/60) + "\"" + (ctime%60/6), 1f, 1f, 1f);
      }
    }
    FadeChange.isFadeIn = true;
  }
  void Update (){
    if(pbn == -1){
      if (Input.GetMouseButtonDown(0)) {
        tp = Camera.main.ScreenToWorldPoint (Input.mousePosition);
        col = Physics2D.OverlapPoint(tp);
        if (col != null) {
          if(col.gameObject.tag == "Button_OK"){
            soundM.sePlay(2, .75f);
            pbn = 0;
          }else if(col.gameObject.tag == "Button_BNext"){
            soundM.sePlay(0, .75f);
            // Steps forward through the 63 drivers, wrapping to 0 and skipping unavailable ones.
            do{
              Game_TimePlus.pldn[0] = (Game_TimePlus.pldn[0] + 1) % 63;
            }while(!Title_ButtonCtrl.drem[Game_TimePlus.pldn[0]]);
            icSR.sprite = icChr[Game_TimePlus.pldn[0]];
            dnameTX.text = DriverSel_ButtonCtrl.b_dname[Game_TimePlus.pldn[0]];
            for(int i = 0; i < 20; i++){
              int ctime = Title_ButtonCtrl.brec[Game_TimePlus.pldn[0]*20+i];
              if(ctime == -1){
                brCP[i].SetText(("" + (char)(i+0x41)) + " -\'--\"-", 1f, 1f, 1f);
              }else{
                brCP[i].SetText(("" + (char)(i+0x41)) + " " + (ctime%36000/3600) + "\'" + (ctime%3600/600) + (ctime%600/60) + "\"" + (ctime%60/6), 1f, 1f, 1f);
              }
            }
          }else if(col.gameObject.tag == "Button_BPrev"){
            soundM.sePlay(0, .75f);
            do{
              // Adding 62 mod 63 steps back one, so driver 0 wraps to 62.
              Game_TimePlus.pldn[0] = (Game_TimePlus.pldn[0] + 62) % 63;
            }while(!Title_ButtonCtrl.drem[Game_TimePlus.pldn[0]]);
            icSR.sprite = icChr[Game_TimePlus.pldn[0]];
            dnameTX.text = DriverSel_ButtonCtrl.b_dname[Game_TimePlus.pldn[0]];
            for(int i = 0; i < 20; i++){
              int ctime = Title_ButtonCtrl.brec[Game_TimePlus.pldn[0]*20+i];
              if(ctime == -1){
                brCP[i].SetText(("" + (char)(i+0x41)) + " -\'--\"-", 1f, 1f, 1f);
              }else{
                brCP[i].SetText(("" + (char)(i+0x41)) + " " + (ctime%36000/3600) + "\'" + (ctime%3600/600) + (ctime%600/60) + "\"" + (ctime%60/6), 1f, 1f, 1f);
              }
            }
          }
        }
      }
    }else{
      pbc--;
      if(pbc == 45){
        FadeChange.isFadeOut = true;
      }else if(pbc <= 0){
        // Keeps the sound manager alive into the next scene.
        DontDestroyOnLoad(GameObject.Find("SoundManager"));
        SceneManager.LoadScene("modesel");
      }
    }
  }
}
