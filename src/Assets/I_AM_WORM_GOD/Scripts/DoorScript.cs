using UnityEngine;

public class DoorScript : MonoBehaviour 
{
	//designer variables
	public BoxCollider myCollider;
	public Animator myAnimator;

	//func
	private bool readyToBeKnockedOn;

	//start
	void Start()
	{
		readyToBeKnockedOn = false;
	}

	//update
	void Update()
	{
	}

	//using ontriggerstay so that we never exceed a frame that we are not knockable
	void OnTriggerStay(Collider other)
	{
		//do raycast toward our door here
		readyToBeKnockedOn = false;

		// Reset and rechecked each frame a collider stays inside. This is true only while the
		// camera's forward ray first hits myCollider within 100 units.
		Ray ray = new Ray(Camera.main.transform.position, Camera.main.transform.forward);
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit, 100))
		{
			if(hit.collider == myCollider)
			{
				readyToBeKnockedOn = true;
			}
		}

	}//OTS

	//OTE
	void OnTriggerExit()
	{
		readyToBeKnockedOn = false;
	}
}
