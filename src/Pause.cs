/*
 * Toggles a pause state on Escape. Pausing shows PauseMenu, mutes audio, slows time and shows the
 * cursor, and UnPause undoes each of these; Start sets the same globals so the scene begins
 * unpaused.
 */
using UnityEngine;

public class Pause : MonoBehaviour {
	
	public Font pauseMenuFont;

	public bool pauseEnabled;
	
	
	
	
	public GameObject pauseLabel;
	public GameObject PlayBtn;
	public GameObject QuitBtn;
	public GameObject RecalibrateBtn;
	public GameObject Background;
	public GameObject HowToCalibrate;
	public GameObject GyroBtn;
	public GameObject BackBtn;
	
	public GameManager GM;

	// Use this for initialization
	void Start () {
		
		pauseEnabled = false;
		Time.timeScale = 1;
		AudioListener.volume = 1;		
		Screen.showCursor = false;
		
		
		GM = (GameManager)GameObject.FindWithTag("GameManager").GetComponent("GameManager");
		
		
	}
	
	public GameObject PauseMenu;
	public GameObject GyroLevel;
	public GameObject MenuLevel;
	// Update is called once per frame
	void Update () {
		
	

		if(Input.GetKeyDown("escape")) {		
		
			if(pauseEnabled == true) {
				UnPause();		
			}
			else {		
				if(pauseEnabled == false) {		
					pauseEnabled = true;
					
					if(PauseMenu)
						PauseMenu.gameObject.active = true;
					
					AudioListener.volume = 0;
					// Time runs at a tenth of normal speed rather than stopping.
					Time.timeScale = 0.1f;
					Screen.showCursor = true;
				}
			}	
		}
	}
	
	public void UnPause() {
		
		pauseEnabled = false;
		
		Time.timeScale = 1;
		
		AudioListener.volume = 1;
		
		Screen.showCursor = false;
		
		
		if(PauseMenu) {
			PauseMenu.gameObject.active = false;		
			
			// GyroLevel is read only when PauseMenu is set, so it must be assigned too; an open
			// gyro panel is swapped back to MenuLevel for the next pause.
			if(GyroLevel.gameObject.active == true) {
				GyroLevel.gameObject.active = false;
				MenuLevel.gameObject.active = true;
			}
		}
		
		
	}
	
	
}
