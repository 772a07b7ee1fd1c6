/*
 * Draws a centred menu box with Play, a volume slider, a mouse sensitivity slider, and Exit
 * outside web and Flash players. Slider values live in static fields, so they carry over scene
 * loads and are reapplied in Start.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {

	/// <summary>
	/// These are static so the chosen values survive leaving the game scene and returning.
	/// </summary>
	static float vol = 0.8f;
	static float sensitivity = 10;

	// Use this for initialization
	void Start () {
		Screen.showCursor = true;
		AudioListener.volume = vol;
		MouseLook.sensitivityX = sensitivity;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnGUI(){
		float w = Screen.width/2;
		float h = Screen.height/2;
		float width = 200;
		float height = 220;
		if (Application.platform == RuntimePlatform.OSXWebPlayer ||
			Application.platform == RuntimePlatform.WindowsWebPlayer ||
			Application.platform == RuntimePlatform.FlashPlayer) {
			
			// Shrinks the box because no Exit button is drawn on these platforms.
			height -= 50;
		}
		float left = w - width/2;
		float top = h - height/2;
		
		GUI.Box (new Rect(left,top,width,height), "Menu");
		left += 20;
		top += 20;
		if(GUI.Button (new Rect(left,top,width-40,30), "Play")){
			Application.LoadLevel("DefaultScene");
		}
		top += 40;
		// Centres the label by offsetting it half its width, 22.5, from the screen centre.
		GUI.Label(new Rect(w - 22.5f, top, 45 ,30), "Volume");
		top += 20;
		vol = GUI.HorizontalSlider (new Rect(left,top,width-40,30), vol, 0.0f, 1.0f);
		AudioListener.volume = vol;
		top += 30;

		GUI.Label(new Rect(w - 55, top, 110 ,30), "Mouse Sensitivity");
		top += 20;
		// Ranges from 1 to 20 and is pushed to both axes on every GUI pass, while Start sets only
		// X.
		float val = GUI.HorizontalSlider (new Rect(left,top,width-40,30), sensitivity, 1.0f, 20.0f);
		sensitivity = val;
		MouseLook.sensitivityX = val;
		MouseLook.sensitivityY = val;
		top += 40;

		if (Application.platform != RuntimePlatform.OSXWebPlayer &&
			Application.platform != RuntimePlatform.WindowsWebPlayer &&
			Application.platform != RuntimePlatform.FlashPlayer) {
			
			if (GUI.Button (new Rect(left,top,width-40,30), "Exit")) {
				Application.Quit ();
			}
		}
	}
}
