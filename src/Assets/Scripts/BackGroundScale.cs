/*
 * On start, scales the object by the configured X and Y factors, keeping Z at one.
 */
using UnityEngine;

public class BackGroundScale : MonoBehaviour {


	void Start () {
		this.transform.localScale = new Vector3(Configuration.Instance.getScaleXFactor(),
		                                        Configuration.Instance.getScaleYFactor(),1f);

	}

	void Update () {
	
	}
}
