/*
 * Drives the course select screen: the player picks one of 20 courses, sees its minimap and road
 * type, toggles mirroring, and leaves for a game scene or driver select. Start shows the stored
 * course, greys out locked ones and resets mirroring. Update handles clicks while pbn is -1.
 * Setting pbn starts a countdown that begins the fade at 45 and, at 0, loads the scene pbn
 * selects.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CourseSel_ButtonCtrl : MonoBehaviour {
  private GameObject[] cnOB = new GameObject[20];
  private int pbn, pbc;
  private Vector2 tp;
  private Collider2D col;
  public Sprite[] cmChr;
  private SpriteRenderer cmSR;
  private Transform csrTR;
  private CharParent roCP;
  private SoundManager soundM;
  /// <summary>
  /// Road type per course, matching the labels below: 0 asphalt, 1 soil, 2 snow.
  /// </summary>
  public static int[] b_croad = new int[] { 0, 0, 0, 0, 0, 0, 1, 0, 1, 0, 0, 1, 1, 2, 1 ,2, 0, 2, 2, 0 };
  void Start(){
    GameObject.Find("CharParent_CourseSelNC").GetComponent<CharParent>().SetText("COURSE SELECT", 1f, 1f, 1f);
    GameObject.Find("CharParent_ButtonBackNC").GetComponent<CharParent>().SetText("BACK", .875f, .875f, .75f);
    for(int i = 0; i < 20; i++){
      cnOB[i] = GameObject.Find("CharParent_Course_" + i);
    }
    
    cmSR = GameObject.Find("MiniMap").GetComponent<SpriteRenderer>();
    csrTR = GameObject.Find("Cursor").transform;
    roCP = GameObject.Find("CharParent_Road").GetComponent<CharParent>();

    soundM = GameObject.Find("SoundManager").GetComponent<SoundManager>();
    if(!soundM.bgmCheck(0))soundM.bgmPlay(0, 1, .5f);
    
    pbn = -1;
    pbc = 46;
    // Mirroring resets to off each time this screen opens.
    Game_TimePlus.mirrorf = false;
    if(Title_ButtonCtrl.crem[Game_TimePlus.course]){
      cmSR.sprite = cmChr[Game_TimePlus.course];

      if(b_croad[Game_TimePlus.course] == 0){
        roCP.SetText("ASPHALT FIELD", .875f, .875f, .875f);
      }else if(b_croad[Game_TimePlus.course] == 1){
        // Labels are padded to 13 characters so shorter text overwrites every chip left by the
        // longer asphalt label.
        roCP.SetText("SOIL FIELD   ", 1f, .875f, .75f);
      }else{
        roCP.SetText("SNOW FIELD   ", .75f, .875f, 1f);
      }
    }else{
      // Index 20 holds the sprite shown for a locked course.
      cmSR.sprite = cmChr[20];
      roCP.ClrText();
    }
    cmSR.flipX = Game_TimePlus.mirrorf;
    for(int i = 0; i < 20; i++){
      if(Title_ButtonCtrl.crem[i]) {
        cnOB[i].GetComponent<CharParent>().SetText("" + (char)(i + 0x41), 1f, 1f, 1f);
      }else{
        cnOB[i].GetComponent<CharParent>().SetText("" + (char)(i + 0x41), .5f, .5f, .5f);
      }
    }
    // The cursor starts over the stored course's label.
    csrTR.position = cnOB[Game_TimePlus.course].transform.position;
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
            pbn = 1;
          }else if(col.gameObject.tag == "Button_NG"){
            // Mirroring cannot be toggled when gamem is 2.
            if(Game_TimePlus.gamem != 2){
              soundM.sePlay(1, .75f);
              Game_TimePlus.mirrorf = !Game_TimePlus.mirrorf;
              cmSR.flipX = Game_TimePlus.mirrorf;
            }
          }else{
            for(int i = 0; i < 20; i++){
              // The first click on a course selects it and moves the cursor. A second click on the
              // selected course sets pbn to 0 if the course is unlocked; otherwise it only plays
              // sound 3.
              if(col.gameObject == cnOB[i]){
                if(Game_TimePlus.course == i){
                  if(Title_ButtonCtrl.crem[Game_TimePlus.course]){
                    soundM.sePlay(1, .75f);
                    pbn=0;
                  }else{
                    soundM.sePlay(3, .75f);
                  }
                }else{
                  soundM.sePlay(0, .75f);
                  Game_TimePlus.course = i;
                  if(Title_ButtonCtrl.crem[Game_TimePlus.course]){
                    cmSR.sprite = cmChr[Game_TimePlus.course];
                    if(b_croad[Game_TimePlus.course] == 0){
                      roCP.SetText("ASPHALT FIELD", .875f, .875f, .875f);
                    }else if(b_croad[Game_TimePlus.course] == 1){
                      roCP.SetText("SOIL FIELD   ", 1f, .875f, .75f);
                    }else{
                      roCP.SetText("SNOW FIELD   ", .75f, .875f, 1f);
                    }
                  }else{
                    cmSR.sprite = cmChr[20];
                    roCP.ClrText();
                  }
                  csrTR.position = cnOB[i].transform.position;
                }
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
        DontDestroyOnLoad(GameObject.Find("SoundManager"));
        // pbn 0 loads game2p when gamem is 1 and game otherwise; pbn 1, set by OK, loads
        // driversel.
        if(pbn == 0){
          if(Game_TimePlus.gamem == 1){
            SceneManager.LoadScene("game2p");
          }else{
            SceneManager.LoadScene("game");
          }
        }else if(pbn == 1){
          SceneManager.LoadScene("driversel");
        }
      }
    }
  }
}
