/*
 * Loads a CSV text asset from Resources into rows of comma-split fields, and writes the rows back
 * to a .csv file under the project's Resources folder.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class CSVReader : MonoBehaviour {

  public List<string[]> csvDatas = new List<string[]>();
  public void CSVRead(string FileName){
    csvDatas.Clear();
    TextAsset csv = Resources.Load(FileName) as TextAsset;
    StringReader reader = new StringReader(csv.text);
    while(reader.Peek() > -1){
      string line = reader.ReadLine();
      // Splits on every comma, with no special handling of quoted fields.
      csvDatas.Add(line.Split(','));
    }
  }
  public void CSVWrite(string FileName){
	  string outStr = string.Empty;
    for(int i = 0; i < csvDatas.Count; i++){
      for(int j = 0; j < csvDatas[i].Length; j++){
        outStr += csvDatas[i][j];
        if(j < csvDatas[i].Length - 1){
          outStr += ",";
        }
      }
      if(i < csvDatas.Count - 1){
        outStr += "\r\n";
      }
    }
    StreamWriter sw;
    FileInfo fi = new FileInfo (Application.dataPath + "/Resources/" + FileName + ".csv");
    sw = fi.CreateText();
    // WriteLine adds a line ending after the last row.
    sw.WriteLine(outStr);
    sw.Flush();
    sw.Close();
  }
}
