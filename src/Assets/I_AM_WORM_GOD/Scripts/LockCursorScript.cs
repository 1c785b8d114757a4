using UnityEngine;

/// <summary>
/// Click locks the cursor. Escape only frees it and stays in this scene.
/// </summary>
public class LockCursorScript : MonoBehaviour 
{
	void Update()
	{
		//click on mouse to reopen
		if(Input.GetMouseButton(0))
		{
			Cursor.lockState = CursorLockMode.Locked;
			Cursor.visible = false;
		}

		//press escape to give the cursor back
		if(Input.GetKeyDown("escape"))
		{	
			Cursor.lockState = CursorLockMode.None;
			Cursor.visible = true;
		}
	}
}
