/*
 * Builds and manages a grid of background chips as children of this object, spaced 0.16 units
 * apart. ChangeScr must run first: it destroys the old grid and records the width and height that
 * every other method uses to index chipGO row by row as y*width+x. SetChip and FillChip set tile
 * sprites and tints, and PrioBG sets draw order. OfsBG and CRotBG move or rotate the whole grid,
 * then hide chips outside a visible window and show those inside it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BGParent : MonoBehaviour {
  private int bgw;
  private int bgh;
  /// <summary>
  /// Row-major chip store shared by every method; the w*h passed to ChangeScr must stay within its
  /// 16383 slots.
  /// </summary>
  private GameObject[] chipGO = new GameObject[16383];
  /// <summary>
  /// Chip (i, j) sits at local (j*0.16, i*0.16) because each 16-pixel chip is scaled to 0.01; for
  /// example, row 2, column 3 lands at (0.48, 0.32). New chips start active.
  /// </summary>
  public void ChangeScr(int w, int h){
    GameObject chip = null;
    Vector3 cpos;

    GameObject prefab;
    // Uses the previous bgw and bgh, so on the first call there is nothing to clear.
    ClrBG();
    for(int i = 0; i < h; i++){
      for(int j = 0; j < w; j++){
        prefab = Resources.Load("Prefabs/BGChip") as GameObject;
        cpos = new Vector3(j * 0.01f * 16f, i * 0.01f * 16f, 0);
        chip = Instantiate(prefab) as GameObject;
        chip.name = "BGChip_" + i + "_" + j;
        chip.transform.parent = this.transform;
        chip.transform.localPosition = cpos;
        chip.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        chipGO[i*w+j] = chip;
      }
    }
    bgw = w;
    bgh = h;
  }
  /// <summary>
  /// x is the column and y the row; both must lie inside the current grid.
  /// </summary>
  public void SetChip(int x, int y, int num, float tr, float tg, float tb){
    BGChip bgc = chipGO[y*bgw+x].GetComponent<BGChip>();
    bgc.SetChip(num);
    (chipGO[y*bgw+x].GetComponent<SpriteRenderer>()).color = new Color(tr, tg, tb, 1f);

  }
  /// <summary>
  /// Both corners are inclusive, so (0,0) to (1,1) sets four chips.
  /// </summary>
  public void FillChip(int sx, int sy, int ex, int ey, int num, float tr, float tg, float tb){
    for(int i = sy; i <= ey; i++){
      for(int j = sx; j <= ex; j++){
        SetChip(j, i, num, tr, tg, tb);
      }
    }
  }
  public void ClrBG(){
    for(int i = 0; i < bgh; i++){
      for(int j = 0; j < bgw; j++){
        chipGO[i*bgw+j].SetActive(false);
        Destroy(chipGO[i*bgw+j]);
      }
    }
  }
  /// <summary>
  /// Visibility is rechecked only when x or y crosses into another hundredth of a unit, so smaller
  /// moves just shift the grid. Each chip's world position is the grid origin plus (j*0.16,
  /// i*0.16). It is tested against x in [-2.16, 2) and y in [-1.36, 1.2): chips that leave this
  /// window are deactivated, and chips that enter it are reactivated.
  /// </summary>
  public void OfsBG(Vector3 pos){
    Vector3 cpos = this.transform.position;
    float cposx, cposy;
    float chposx, chposy;

    cposx = cpos.x;
    cposy = cpos.y;
    this.transform.position = pos;

    if((int)Mathf.Floor(cposx * 100) != (int)Mathf.Floor(pos.x * 100) ||
       (int)Mathf.Floor(cposy * 100) != (int)Mathf.Floor(pos.y * 100)){
      for(int i = 0; i < bgh; i++){
        for(int j = 0; j < bgw; j++){
          chposx = this.transform.position.x + j * 0.16f;
          chposy = this.transform.position.y + i * 0.16f;
          if(chipGO[i*bgw+j].gameObject.activeSelf){
            if(chposx < -2.16f || 2f <= chposx || chposy < -1.36f|| 1.2f <= chposy){
              chipGO[i*bgw+j].SetActive(false);
            }
          }else{
            if(-2.16f <= chposx && chposx < 2f && -1.36f <= chposy && chposy < 1.2f){
              chipGO[i*bgw+j].SetActive(true);
            }
          }
        }
      }
    }
  }
  /// <summary>
  /// Places the grid so that its local point bcen, turned by rot degrees, lands on scen; the
  /// position is scen minus bcen rotated through rotS. The window corners chs and che are then
  /// shifted and compared with each chip's actual world position.
  /// </summary>
  public void CRotBG(Vector3 bcen, Vector3 scen, Vector3 chs, Vector3 che, float rot){
    float rotS = rot * Mathf.PI/180;
    float brotS = Mathf.Atan2(bcen.y, bcen.x);
    float brotL = Mathf.Sqrt(Mathf.Pow(bcen.x,2)+Mathf.Pow(bcen.y,2));
    this.transform.position = new Vector3(Mathf.Cos(brotS + rotS) * -brotL + scen.x, Mathf.Sin(brotS + rotS) * -brotL + scen.y, scen.z);
    this.transform.rotation = Quaternion.Euler(new Vector3(0, 0, rot));
    // Picks one of 16 sectors of 22.5 degrees, centred on multiples of 22.5. For rot 0,
    // 371.25/22.5 = 16.5, which truncates to 16, and 16 mod 16 = 0; rot 90 gives 20 mod 16 = 4.
    // Each case shifts both corners by (-0.08, -0.08) turned through that sector's angle, so case
    // 4 uses (+0.08, -0.08).
    switch((int)((rot + 371.25f) / 22.5f) % 16){
    case 0:
      chs = new Vector3(chs.x - 0.080000f, chs.y - 0.080000f, 0);
      che = new Vector3(che.x - 0.080000f, che.y - 0.080000f, 0);
      break;
    case 1:
      chs = new Vector3(chs.x - 0.043200f, chs.y - 0.104500f, 0);
      che = new Vector3(che.x - 0.043200f, che.y - 0.104500f, 0);
      break;
    case 2:
      chs = new Vector3(chs.x + 0.000000f, chs.y - 0.113100f, 0);
      che = new Vector3(che.x + 0.000000f, che.y - 0.113100f, 0);
      break;
    case 3:
      chs = new Vector3(chs.x + 0.043200f, chs.y - 0.104500f, 0);
      che = new Vector3(che.x + 0.043200f, che.y - 0.104500f, 0);
      break;
    case 4:
      chs = new Vector3(chs.x + 0.080000f, chs.y - 0.080000f, 0);
      che = new Vector3(che.x + 0.080000f, che.y - 0.080000f, 0);
      break;
    case 5:
      chs = new Vector3(chs.x + 0.104500f, chs.y - 0.043200f, 0);
      che = new Vector3(che.x + 0.104500f, che.y - 0.043200f, 0);
      break;
    case 6:
      chs = new Vector3(chs.x + 0.113100f, chs.y + 0.000000f, 0);
      che = new Vector3(che.x + 0.113100f, che.y + 0.000000f, 0);
      break;
    case 7:
      chs = new Vector3(chs.x + 0.104500f, chs.y + 0.043200f, 0);
      che = new Vector3(che.x + 0.104500f, che.y + 0.043200f, 0);
      break;
    case 8:
      chs = new Vector3(chs.x + 0.080000f, chs.y + 0.080000f, 0);
      che = new Vector3(che.x + 0.080000f, che.y + 0.080000f, 0);
      break;
    case 9:
      chs = new Vector3(chs.x + 0.043200f, chs.y + 0.104500f, 0);
      che = new Vector3(che.x + 0.043200f, che.y + 0.104500f, 0);
      break;
    case 10:
      chs = new Vector3(chs.x + 0.000000f, chs.y + 0.113100f, 0);
      che = new Vector3(che.x + 0.000000f, che.y + 0.113100f, 0);
      break;
    case 11:
      chs = new Vector3(chs.x - 0.043200f, chs.y + 0.104500f, 0);
      che = new Vector3(che.x - 0.043200f, che.y + 0.104500f, 0);
      break;
    case 12:
      chs = new Vector3(chs.x - 0.080000f, chs.y + 0.080000f, 0);
      che = new Vector3(che.x - 0.080000f, che.y + 0.080000f, 0);
      break;
    case 13:
      chs = new Vector3(chs.x - 0.104500f, chs.y + 0.043200f, 0);
      che = new Vector3(che.x - 0.104500f, che.y + 0.043200f, 0);
      break;
    case 14:
      chs = new Vector3(chs.x - 0.113100f, chs.y + 0.000000f, 0);
      che = new Vector3(che.x - 0.113100f, che.y + 0.000000f, 0);
      break;
    case 15:
      chs = new Vector3(chs.x - 0.104500f, chs.y - 0.043200f, 0);
      che = new Vector3(che.x - 0.104500f, che.y - 0.043200f, 0);
      break;
    }
    for(int i = 0; i < bgh; i++){
      for(int j = 0; j < bgw; j++){
        Vector3 cpos = chipGO[i*bgw+j].transform.position;
        float chposx = cpos.x;
        float chposy = chipGO[i*bgw+j].transform.position.y;
        if(chipGO[i*bgw+j].gameObject.activeSelf){
          if(chposx < chs.x || che.x <= chposx || chposy < chs.y|| che.y <= chposy){
            chipGO[i*bgw+j].SetActive(false);
          }
        }else{
          if(chs.x <= chposx && chposx < che.x && chs.y <= chposy && chposy < che.y){
            chipGO[i*bgw+j].SetActive(true);
          }
        }
      }
    }
  }
  /// <summary>
  /// Sets the same sorting order on every chip's renderer; higher values draw over lower ones.
  /// </summary>
  public void PrioBG(int prio){
    for(int i = 0; i < bgh; i++){
      for(int j = 0; j < bgw; j++){
        chipGO[i*bgw+j].GetComponent<SpriteRenderer>().sortingOrder = prio;
      }
    }
  }
}
