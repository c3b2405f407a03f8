/*
 * Renders a string as a row of font sprite chips under this object, one chip per character, spaced
 * 0.08 units apart.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CharParent : MonoBehaviour {
  /// <summary>
  /// A character's position in this string is the number passed to CharChip.SetChar.
  /// </summary>
  private static string _decode = " !\"#$%&\'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_`｡｢｣､･ｦｧｨｩｪｫｬｭｮｯｰｱｲｳｴｵｶｷｸｹｺｻｼｽｾｿﾀﾁﾂﾃﾄﾅﾆﾇﾈﾉﾊﾋﾌﾍﾎﾏﾐﾑﾒﾓﾔﾕﾖﾗﾘﾙﾚﾛﾜﾝﾞﾟ";
  public void SetText(string text, float tr, float tg, float tb){
    int idx = 0;
    GameObject chip = null;
    foreach(char c in text){
      // Existing children are reused and only missing ones are created. Chips beyond the new
      // text's length keep their old glyphs, so callers pad the text or call ClrText.
      if(idx < this.transform.childCount){
        chip = this.transform.GetChild(idx).gameObject;
      }else{
        GameObject prefab = Resources.Load("Prefabs/CharChip") as GameObject;
        Vector3 cpos = new Vector3(idx * 0.01f * 8f, 0, 0);
        chip = Instantiate(prefab) as GameObject;
        chip.transform.parent = this.transform;
        chip.transform.localPosition = cpos;
        chip.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
      }
      int i = _decode.IndexOf(c);
      CharChip cc = chip.GetComponent<CharChip>();
      cc.SetChar(i);
      (chip.GetComponent<SpriteRenderer>()).color = new Color(tr, tg, tb, 1f);
      idx++;
    }
  }

  public void ClrText(){
    foreach (Transform child in gameObject.transform){
      Destroy(child.gameObject);
    }
  }
}
