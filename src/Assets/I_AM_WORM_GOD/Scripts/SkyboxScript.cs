using UnityEngine;

public class SkyboxScript : MonoBehaviour 
{
	//designer vars
	public GameObject skybox;
	public float rotationSpeed;

	//func variabels
	private float currentRotation;

	// Update is called once per frame
	void Update () 
	{
		//update my rotation
		if(Time.frameCount % rotationSpeed == 0)
		{
			// Every rotationSpeed-th frame, the skybox turns deltaTime degrees about its local up
			// axis.
			currentRotation++;
			currentRotation %= 360;

			//increment the rotation
			skybox.transform.Rotate(Vector3.up * Time.deltaTime);
		}
	}
}
