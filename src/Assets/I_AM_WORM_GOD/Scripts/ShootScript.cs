using UnityEngine;
using System.Collections;

public class ShootScript : MonoBehaviour 
{
	//designer variables
	public GameObject zangyShot;
	public AudioSource zangAudio;

	//how long til next one fires!
	public float shotDelay;
	
	//more functional vars
	private bool shotReady;
	private float savedTime;
	private AudioSource laserAudio;

	void Start()
	{
		shotReady = false;
		savedTime = Time.time;
	}

	// Update is called once per frame
	void Update () 
	{
		//check input
		if(Time.time - savedTime > shotDelay)
		{
			// Ready only after more than shotDelay seconds since the last beam frame.
			shotReady = true;
		}
		else
		{
			shotReady = false;
		}

		//single Shot
		if(Input.GetButtonDown("Fire1") && shotReady)
		{
			// Stopping by name first keeps a single beam loop running.
			StopCoroutine("FireLaser");
			StartCoroutine("FireLaser");
		}

		else
		{
			// While the button is held, the coroutine resumes after Update and sets the volume
			// back to 1.
			zangAudio.volume = 0;
		}
	}

	//laser coroutine!
	IEnumerator FireLaser()
	{
		while(Input.GetButton("Fire1"))
		{
			//our audio is making sound b/c we are shootin
			zangAudio.volume = 1;

			//temp for laser measurement
			Vector3 tzPos = transform.forward;
			float tzScale = 0;


			//do a quick raycast so we can find out how far away our target is!
			Ray ray = new Ray(transform.position, transform.up);
			Debug.DrawRay(transform.position, transform.up, Color.cyan, 2, false);
			RaycastHit hit;
			if(Physics.Raycast(ray, out hit, 500))
			{
				// A hit at 10 gives a centre 5 along up and a y scale of 5. On a miss the scale
				// stays 0.
				tzScale = hit.distance / 2;

				//up times distance over 2 is the center of that raycast / projected image!
				tzPos = transform.up.normalized * (hit.distance / 2);
			}

			//time to fire
			GameObject pewPew = (GameObject)Instantiate(zangyShot, transform.position + tzPos, transform.rotation);

			//resize our laser!
			pewPew.transform.localScale = new Vector3(.5f, tzScale, .5f);


			//cd before we can fire again!
            shotReady = false;
            // Refreshed every beam frame, so the cooldown counts from release.
            savedTime = Time.time;

			// One beam is spawned per frame while held.
			yield return null;
		}//while
	}//ienum

}
