using UnityEngine;

public class TextureScript : MonoBehaviour 
{
	//designer inputs
	public Material[] materials;

	/// <summary>
	/// Grows 0.00005 per frame; e.g. at 60 fps, 0.003 per second.
	/// </summary>
	private float offset;

	// Update is called once per frame
	void Update () 
	{
		//update offset
		offset += .00005f;

		//for each material, update the offset
		for(int i = 0; i < materials.Length; ++i)
		{
			materials[i].SetTextureOffset("_MainTex", new Vector2(offset, 0));
		}
	}
}
