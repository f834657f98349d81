/*
 * Each frame keeps this picture at the camera's x, 140 above the road and 400 ahead of the camera.
 */
using UnityEngine;

public class PictureController : MonoBehaviour {
	private Transform _MainCamara;
	private Transform _RoadPosition;


	// Use this for initialization
	void Start () {
		_MainCamara = GameObject.Find("Main Camera").transform;

		transform.localScale += new Vector3(20.1f, 20.1f, 0f);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(_RoadPosition == null)
		{
			// The road is searched for in each frame until one is found.
			_RoadPosition = GameObject.FindWithTag("Road").transform;
		}

		transform.position = new Vector3(_MainCamara.transform.position.x, _RoadPosition.transform.position.y + 140f, _MainCamara.position.z + 400f);
	}

	public void setPosy(float val)
	{
		// Update sets the position again each frame, so this 1.6 × val shift in y is replaced on
		// the next Update.
		transform.position += new Vector3(0f, val*1.6f, 0f);
	}
}
