/*
 * Raises its object 0.005 units per frame until the staff roll reaches stage 4, and destroys it
 * once y reaches 1.52.
 */
using UnityEngine;

public class StaffR_ObjectScrl : MonoBehaviour
{
	// Update is called once per frame
	void Update()
	{
		if( StaffR_ButtonCtrl.srf != 4 ){
			transform.position = new Vector3( transform.position.x, transform.position.y + 0.005f, transform.position.z );
		
			if( transform.position.y >= 1.520f ){
				Destroy( gameObject );
			}
		}
	}
}
