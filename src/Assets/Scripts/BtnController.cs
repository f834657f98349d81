using UnityEngine;

public class BtnController : MonoBehaviour {

	[SerializeField] private GameObject _btnOn;


	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	public void changeSprite(bool pEnabled){
	
		// The on-state object is shown when pEnabled is true and hidden otherwise.
		_btnOn.SetActive(pEnabled);
	}
}
