using UnityEngine;

public class FountainScript : MonoBehaviour 
{
	//designer vars
	public GameObject candyCorn;
	public int spawnSpeed;
	public float forceMultiplier;
    public float timeToLive;

	//update
	void FixedUpdate()
	{
		//spawn bois over time (gap by speed)
		if(Time.frameCount % spawnSpeed == 0)
		{
			// frameCount is read in FixedUpdate, so one frame can spawn several times or none.
			// spawnSpeed must be nonzero.
			GameObject cCorn = (GameObject)Instantiate(candyCorn, this.transform.position, Random.rotation);
			Rigidbody ccRigid = cCorn.GetComponent<Rigidbody>();

			//up and random xz direction toss
			Vector3 direction = new Vector3(0, Random.Range(-1, 1), 0);
			// The toss goes in a random direction, scaled by forceMultiplier.
			ccRigid.AddForce(Random.insideUnitSphere * forceMultiplier);

            // Each corn is removed after timeToLive seconds.
            Destroy(cCorn, timeToLive);
		}

        //explosion
        if(Time.frameCount % 120 == 0)
        {
            // Every 120th frame, rigidbodies within 5 units get force 10000 with an upward
            // modifier of 3.
            Collider[] allColliders = Physics.OverlapSphere(this.transform.position, 5f);

            //for each collider, explode it
            for(int i = 0; i < allColliders.Length; ++i)
            {
                //explode open that bois
                Rigidbody rb = allColliders[i].GetComponent<Rigidbody>();
                if(rb != null)
                {
                    rb.AddExplosionForce(10000, this.transform.position, 5, 3);
                }
            }
        }
	}//fu
}
