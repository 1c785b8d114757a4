using UnityEngine;

/// <summary>
/// Scale follows the noisedValue pushed in by the array, the collider flickers at random, and
/// collisions play a pitched sound.
/// </summary>
public class CandyCornScript : MonoBehaviour 
{
	public float noisedValue;
	public float minimumSize;
	public float maximumSize;

	public float chanceNotToCollide;

	//these are cached and saved
	private AudioSource myAudioSource;
	private MeshCollider myCollider;

    // Use this for initialization
    void Start () 
	{
		//caching
		myAudioSource = GetComponent<AudioSource>();
		myCollider = GetComponent<MeshCollider>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		//map the size in
		float scale = MyMath.Map(noisedValue, 0, 1, minimumSize, maximumSize);
		// Noise near 0..1 maps to the size range; e.g. 0.5 with sizes 1 and 3 gives 2.
		this.transform.localScale = new Vector3(scale, scale, scale);

		//offset my transform by half of my height
		Vector3 translation = new Vector3(this.transform.localPosition.x, this.transform.localScale.y * .7f, this.transform.localPosition.z);
		this.transform.localPosition = translation;

		//random chance to turn off and on collider
		float randomFloat = Random.Range(0.0f, 1.0f);
		// Toggles with chance 1 - chanceNotToCollide per frame; e.g. 0.9 flips about one frame in
		// ten.
		if(randomFloat >= chanceNotToCollide)
		{
			myCollider.enabled = !myCollider.enabled;
		}

	}

	//collision
	void OnCollisionEnter()
	{
		print("collision");
		// Noise 0.5 maps to pitch 0, 0 to -3, and 1 to 3.
		float myAudioPitch = MyMath.Map(noisedValue, 0, 1, -3, 3);
		myAudioSource.pitch = myAudioPitch;
		// Stop first so the clip restarts from the beginning.
		myAudioSource.Stop();
		myAudioSource.Play();
	}

	//collision while im ainnit
	void OnCollisionStay()
	{
		print("uncollision");
		float myAudioPitch = MyMath.Map(noisedValue, 0, 1, -3, 3);
		myAudioSource.pitch = myAudioPitch;
		myAudioSource.Stop();
		myAudioSource.Play();
	}

	//collision while nit ainnit
	void OnCollisionExit()
	{
		print("uncollision");
		float myAudioPitch = MyMath.Map(noisedValue, 0, 1, -3, 3);
		myAudioSource.pitch = myAudioPitch;
		myAudioSource.Stop();
		myAudioSource.Play();
	}
}
