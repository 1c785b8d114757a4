using UnityEngine;

/// <summary>
/// Keeps this object turned toward the camera every physics step. With flip set, it faces the
/// mirrored vertical offset instead.
/// </summary>
public class BillboardScript : MonoBehaviour 
{
	//designer variables
	public bool flip;

	void FixedUpdate()
	{
		//compute difference
		Vector3 direction = Camera.main.transform.position - this.transform.position;

		//make sure we dont flip because that would be bad
		if(flip)
		{
			direction *= -1;
		}

		//so we stay flush with the ground.
		direction.x = 0;
		// With only y left, the look target is the camera at this object's height, so it turns
		// only about the vertical axis.
		direction.z = 0;

		print(direction);

		//look away from direction 
		//I havent found out a way to directly set all of the angles so this will do
		this.transform.LookAt(Camera.main.transform.position - direction);
	}
}
