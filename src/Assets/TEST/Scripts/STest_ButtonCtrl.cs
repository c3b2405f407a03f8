/*
 * Runs the sound test screen. Clicks on tagged 2D colliders step a BGM number through 0..6 and an
 * SE number through 0..16, show each one as two digits and play it through the shared
 * SoundManager. A BACK click plays a sound and starts a frame countdown. The countdown raises the
 * fade-out flag, then stops the music and loads the option scene while keeping the SoundManager
 * object alive.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class STest_ButtonCtrl : MonoBehaviour
{
	/// <summary>
	/// Selected BGM entry, 0 to 6. Entry 0 means silence and entry n plays clip n-1, so the entries
	/// cover six BGM clips.
	/// </summary>
	private int bgmtrack;
	/// <summary>
	/// Selected SE clip index, 0 to 16, one per clip of a 17-clip SE list.
	/// </summary>
	private int setrack;

	/// <summary>
	/// Stays -1 while the screen waits for input and becomes 0 once BACK is clicked, which switches
	/// Update to the exit countdown.
	/// </summary>
	private int pbn;
	/// <summary>
	/// Frames left in the exit countdown. Starting at 46 means the first countdown frame reaches 45
	/// and raises the fade-out, and the scene loads at 0.
	/// </summary>
	private int pbc;

	private Vector2 tp;
	private Collider2D col;

	private CharParent charPBGM;
	private CharParent charPSE;

	private SoundManager soundM;

	// Use this for initialization
	void Start()
	{
		GameObject.Find ("CharParent_STestNC").GetComponent<CharParent> ().SetText ("SOUND TEST MODE", 1.00f, 1.00f, 1.00f);
		GameObject.Find ("CharParent_BGMNC").GetComponent<CharParent> ().SetText ("BGM", 0.50f, 0.50f, 0.75f);
		GameObject.Find ("CharParent_SENC").GetComponent<CharParent> ().SetText ("SE", 0.75f, 0.50f, 0.50f);
		GameObject.Find ("CharParent_ButtonBGMPlayNC").GetComponent<CharParent> ().SetText ("PLAY", 0.875f, 0.75f, 0.875f);
		GameObject.Find ("CharParent_ButtonSEPlayNC").GetComponent<CharParent> ().SetText ("PLAY", 0.875f, 0.75f, 0.875f);
		GameObject.Find ("CharParent_ButtonOKNC").GetComponent<CharParent> ().SetText ("BACK", 0.875f, 0.875f, 0.75f);

		charPBGM = GameObject.Find ("CharParent_BGMTrack").GetComponent<CharParent>();
		charPSE= GameObject.Find ("CharParent_SETrack").GetComponent<CharParent>();

		soundM = GameObject.Find ("SoundManager").GetComponent<SoundManager>();
		// Silences channel 0 so the screen starts in step with the displayed track 00.
		soundM.bgmStop( 0 );

		bgmtrack		= 0;
		setrack			= 0;

		// D2 pads to two digits, so 7 shows as 07.
		charPBGM.SetText( bgmtrack.ToString("D2"), 1.00f, 1.00f, 1.00f );
		charPSE.SetText( setrack.ToString("D2"), 1.00f, 1.00f, 1.00f );

		pbn		= -1;
		pbc		= 46;

		FadeChange.isFadeIn = true;
	}

	// Update is called once per frame
	void Update()
	{
		if( pbn == -1 )
		{
			if( Input.GetMouseButtonDown( 0 ) )
			{
				// Converts the mouse position to world space so OverlapPoint can hit the 2D button
				// colliders.
				tp = Camera.main.ScreenToWorldPoint( Input.mousePosition );
				col = Physics2D.OverlapPoint( tp );
				
				if( col != null )
				{
					if( col.gameObject.tag == "Button_OK" )
					{
						soundM.sePlay( 2, 0.75f );
						pbn = 0;
					}
					else if( col.gameObject.tag == "Button_BNext" )
					{
						// Wraps forward: from 6, (6 + 1) % 7 = 0.
						bgmtrack = (bgmtrack + 1) % 7;
						charPBGM.SetText( bgmtrack.ToString("D2"), 1.00f, 1.00f, 1.00f );
					}
					else if( col.gameObject.tag == "Button_BPrev" )
					{
						// Adding 6 instead of subtracting 1 keeps the operand non-negative, so
						// from 0 the result is (0 + 6) % 7 = 6.
						bgmtrack = (bgmtrack + 6) % 7;
						charPBGM.SetText( bgmtrack.ToString("D2"), 1.00f, 1.00f, 1.00f );
					}
					else if( col.gameObject.tag == "Button_BPlay" )
					{
						if( bgmtrack == 0 ){
							soundM.bgmStop( 0 );
						} else {
							// Display number 1 plays clip 0, so the shown numbers run one above
							// the clip indexes.
							soundM.bgmPlay( 0, bgmtrack - 1, 0.50f );
						}
					}
					else if( col.gameObject.tag == "Button_SNext" )
					{
						setrack = (setrack + 1) % 17;
						charPSE.SetText( setrack.ToString("D2"), 1.00f, 1.00f, 1.00f );
					}
					else if( col.gameObject.tag == "Button_SPrev" )
					{
						// From 0, (0 + 16) % 17 = 16, which wraps back to the last SE.
						setrack = (setrack + 16) % 17;
						charPSE.SetText( setrack.ToString("D2"), 1.00f, 1.00f, 1.00f );
					}
					else if( col.gameObject.tag == "Button_SPlay" )
					{
						soundM.sePlay( setrack, 0.75f );
					}
				}
			}
		}
		else
		{
			// One step per frame, so the exit delay is counted in frames, not seconds.
			pbc--;
			
			if(pbc==45){
				FadeChange.isFadeOut = true;
			}
			else if(pbc<=0){
				soundM.bgmStop( 0 );

				// Keeps the SoundManager object through the scene load so the next scene can find
				// it by name.
				DontDestroyOnLoad( GameObject.Find("SoundManager") );
				SceneManager.LoadScene ("option");
			}
		}
	}
}
