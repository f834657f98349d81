/*
 * Offers an unlock-all purchase when Configuration says to show it. Start hides Controls and, if
 * set, opens a BxAds prompt whose answer goes to clickUnlockAll. Yes buys through the Market
 * store. Success refreshes the car info on GuiCarSelection if that object is found and removes
 * this object. leerTouch treats a lifted touch as a press, and the "no" button destroys the
 * object.
 */
using UnityEngine;

public class GuiUnlockAll : MonoBehaviour
{
	
	[SerializeField]
	LayerMask Layer;
	[SerializeField]
	private GameObject Controls;
	private bool _show;
	
	// Use this for initialization
	void Start ()
	{
		_show = Configuration.Instance.getShowUnlockGui ();
		Controls.SetActive (false);
		if (_show) {
			BxAds.GetInstance ().Prompt ("Unlock All", "Would you like to unlock all items?", clickUnlockAll);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}	

	void clickUnlockAll (bool pValue)
	{
		// A false answer does nothing, and the object stays in the scene.
		if (pValue) {
			Market.Store.Instance.BuyUnlockAll (buyUnlockAllSuccess);
		}
	}

	void buyUnlockAllSuccess (Market.ITransaction transaction)
	{
		Debug.Log ("UnlockAll success");
        // Find returns null when no object has this name, so the refresh is skipped outside car
        // selection.
        GameObject gui = GameObject.Find("GuiCarSelection");
        if (gui != null)
        {
            gui.GetComponent<GuiCarSelection>().showCarInfo();
        }
		// Destroys the whole GameObject this component is on, not just the component.
		Destroy (gameObject);
	}
	
	void noBuy ()
	{
		Destroy (gameObject);
	}
	
	void OnPointerDown (Vector3 position)
	{
		// The event sometimes does not contain a camera, so check for the true camera that raises rays 
		foreach (Camera cam in Camera.allCameras) {		
			if (cam.name == "GUI Camera") {
				// Deep copy the position
				Vector3 p = new Vector3 (position.x, position.y, position.z);
				
				Ray ray = cam.ScreenPointToRay (p);
				RaycastHit hitInfo = new RaycastHit ();
				bool hit = Physics.Raycast (ray, out hitInfo, 10.0f, Layer);
				
				if (hit) {
					GameObject gameObject = hitInfo.transform.gameObject;
					
					switch (gameObject.name) {
						
					case "btn_unlock_no":
						noBuy ();
						break;
					case "btn_unlock_yes":
						Debug.Log (" unlock");
						
						break;

					}
				}
			}
		}
		
	}
	
	
	
	
	void leerTouch ()
	{
		
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.LoadLevel ("SceneModeSelection");
		}
		foreach (Touch thisTouch in Input.touches) {
			
			
			
			Vector3 v = Vector3.zero;
			v.x = thisTouch.position.x;
			v.y = thisTouch.position.y;

			// Only the Ended phase reaches OnPointerDown, so a button acts when the finger lifts.
			if (thisTouch.phase == TouchPhase.Ended) {
				OnPointerDown (v);
			}

		}
	}

}
