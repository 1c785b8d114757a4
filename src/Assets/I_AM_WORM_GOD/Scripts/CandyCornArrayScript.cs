using UnityEngine;

public class CandyCornArrayScript : MonoBehaviour 
{
	
	//designer variables
	public GameObject candyCorn;
	public GameObject myFloor;

	public int arraySizeX;
	public int arraySizeY;
	public float distanceApart;

	public float minimumSize;
	public float maximumSize;
	public float noiseTimeSpeed;
	public float noiseOffsetSpeed;



	//functional variables

	//noise stuff
	private float xAddition;
	private float yAddition;
	private GameObject[,] candyCorns;
    private float noiseTime = 0;


	// Use this for initialization
	void Start () 
    {
		//resize our floor
		float width = arraySizeX * distanceApart * .1f;
		float length = arraySizeY * distanceApart * .1f;
		myFloor.transform.localScale = new Vector3(width, 1, length);
		
		//translations so that we can go outwards, both ways
		float xTranslation = (arraySizeX - 1) * distanceApart / 2.0f;
		float yTranslation = (arraySizeY - 1) * distanceApart / 2.0f;

		//instantiate our 2d array then instantiate each element
		candyCorns = new GameObject[arraySizeX, arraySizeY];
		for (int x = 0; x < arraySizeX; ++x)
		{
			for(int y = 0; y < arraySizeY; ++y)
			{
				//find translation
				float currentXTranslation = x * distanceApart - xTranslation;
				float currentYTranslation = y * distanceApart - yTranslation;

				// The prefab must carry a CandyCornScript, which is used here without a null
				// check. Corns are parented, so local positions follow this object.
				candyCorns[x,y] = (GameObject)Instantiate(candyCorn);
				candyCorns[x,y].transform.parent = this.transform;
				
				//assign max and min
				CandyCornScript candyScript = candyCorns[x,y].GetComponent<CandyCornScript>();
				candyScript.minimumSize = minimumSize;
				candyScript.maximumSize = maximumSize;

				//transform
				candyCorns[x,y].transform.localEulerAngles = new Vector3(270, 0, 0); 
				// The y set here is overwritten each frame by CandyCornScript, which sets it to
				// 0.7 of its scale.
				candyCorns[x,y].transform.localPosition = new Vector3(currentXTranslation, this.transform.localPosition.y, currentYTranslation);
			}//for int y
		}//for int x


		// The int overload returns -1000 to 999. A random start samples a different noise region
		// each run.
		xAddition = Random.Range(-1000, 1000);
		yAddition = Random.Range(-1000, 1000);
	}//Start


	// Update is called once per frame
	void Update () 
    {
		// Each cell steps the sample point by noiseOffsetSpeed, so neighbours get nearby, smoothly
		// varying values.
		float xOffset = 0;
		float yOffset = 0;

		//iterate through 2d array updating the noise mapping
		for(int x = 0; x < arraySizeX; ++x)
		{
			// Reset per column so each column samples the same y range.
			yOffset = 0;
			for(int y = 0; y < arraySizeY; ++y)
			{
				//get perlin value
				float perlinNoise = Mathf.PerlinNoise(xOffset + noiseTime + xAddition, yOffset + noiseTime + yAddition);

				//assign the input value into each image through the script
				CandyCornScript candyScript = candyCorns[x,y].GetComponent<CandyCornScript>();
				candyScript.noisedValue = perlinNoise;

				//update yOffset
				yOffset += noiseOffsetSpeed;
			}//for int y

			//update xOffset
			xOffset += noiseOffsetSpeed;
          
		}//for int x

		//step up our timer
		noiseTime += noiseTimeSpeed;
	}
}
