/*
 * b_dname shares StaffR_ButtonCtrl's b_drivers array; b_dperf starts as 63 zeroed rows of three.
 */
using UnityEngine;

public class DriverSel_ButtonCtrl : MonoBehaviour {
  public static string[] b_dname = StaffR_ButtonCtrl.b_drivers;
  public static int[,] b_dperf = new int[63, 3];
}
