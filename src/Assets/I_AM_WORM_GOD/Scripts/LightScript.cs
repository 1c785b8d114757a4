/*
 * Drifts the attached light's color: Start picks a random Perlin offset per channel, and each
 * Update samples noise for red, green and blue at one shared, advancing time.
 */
using UnityEngine;

public class LightScript : MonoBehaviour 
{
    //designer values
    public float noiseTimeSpeed;

    //my light
    private Light myLight;

    //offsets for input values
    private float redOffset;
    private float greenOffset;
    private float blueOffset;

    private float noiseTime;

	// Use this for initialization
	void Start () 
    {
        myLight = GetComponent<Light>();

        // Distinct offsets keep the three channels from changing in step.
        redOffset = Random.Range(-1000f, 1000f);
        greenOffset = Random.Range(-1000f, 1000f);
        blueOffset = Random.Range(-1000f, 1000f);
	}
	
    //do that noise
	void Update () 
    {
        float red = Mathf.PerlinNoise(noiseTime + redOffset, 0);
        float green = Mathf.PerlinNoise(noiseTime + greenOffset, 0);
        float blue = Mathf.PerlinNoise(noiseTime + blueOffset, 0);

        Color myColor = new Color(red, green, blue);

        myLight.color = myColor;

        // Advances once per frame, not per second, so the drift speed follows the frame rate.
        noiseTime += noiseTimeSpeed;
	}
}
