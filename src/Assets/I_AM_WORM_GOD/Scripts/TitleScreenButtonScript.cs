/*
 * Draws a centered title menu: PLAY locks and hides the cursor, then loads scene index 1, and QUIT
 * exits the application.
 */
using UnityEngine;

public class TitleScreenButtonScript : MonoBehaviour 
{
	void OnGUI()
	{
		if(GUI.Button(new Rect(Screen.width / 2 - 30, Screen.height / 2, 60, 30), "PLAY!"))
		{
			Cursor.lockState = CursorLockMode.Locked;
			Cursor.visible = false;

			Application.LoadLevel(1);
		}

		if(GUI.Button(new Rect(Screen.width / 2 - 30, Screen.height / 2 + 40, 60, 30), "QUIT!"))
		{
			Application.Quit();
		}
	}
}
