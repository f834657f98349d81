/*
 * Runs the day/night choice screen with the same touch pattern as the store. A press animates a
 * button, a drag off it undoes the animation, and a release Invokes the action after the animation
 * time. Picking day or night logs two analytics events through BxAds and stores night mode in
 * Configuration. It then loads the in-game scene, or the input selection scene if the player has
 * not seen that screen yet.
 */
using UnityEngine;

public class GuiTimeSelection : MonoBehaviour
{
	
	[SerializeField]
	LayerMask Layer;
	
	/// <summary>
	/// Animation duration from ButtonEffect, used as the Invoke delay on release.
	/// </summary>
	private float _TimerInvoke;
	
	[SerializeField]
	private GameObject _button_Back;
	[SerializeField]
	private GameObject _button_Day;
	[SerializeField]
	private GameObject _button_Night;
    
	private GameObject _ObjectPressed;
	
	private Color _OrigColor;
	
	// Use this for initialization
	void Start ()
	{
		transform.localScale = new Vector3 (Configuration.Instance.getScaleXFactor (), Configuration.Instance.getScaleYFactor (), 1);
	}
	
	// Update is called once per frame
	void Update ()
	{		
		leerTouch ();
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
						
					case "btn_day":
						// Unlike the store, _ObjectPressed is set only when one of the three known
						// buttons is hit.
						_ObjectPressed = gameObject.transform.parent.gameObject;
						_TimerInvoke = _button_Day.gameObject.GetComponent<ButtonEffect> ().setAnimacionBoton (true);
						break;
					case "btn_night":
						_ObjectPressed = gameObject.transform.parent.gameObject;
						_TimerInvoke = _button_Night.gameObject.GetComponent<ButtonEffect> ().setAnimacionBoton (true);
						break;
					case "btn_back":
						_ObjectPressed = gameObject.transform.parent.gameObject;
						_TimerInvoke = _button_Back.gameObject.GetComponent<ButtonEffect> ().setAnimacionBoton (true);
						break;
					
					}
				}
			}
		}
		
	}
	
	void OnPointerUp (Vector3 position)
	{
		// The event sometimes does not contain a camera, so check for the true camera that raises rays 
		foreach (Camera cam in Camera.allCameras) {
			
			if (cam.name == "GUI Camera") {
				// Deep copy the position
				Vector3 p = new Vector3 (position.x, position.y, position.z);
				
				Ray ray = cam.ScreenPointToRay (p);
				RaycastHit hitInfo = new RaycastHit ();
				// Release hits only colliders on Layer within 10 units and does not check which
				// button was pressed.
				bool hit = Physics.Raycast (ray, out hitInfo, 10.0f, Layer);
				
				if (hit) {
					GameObject gameObject = hitInfo.transform.gameObject;
					
					switch (gameObject.name) {
											
					case "btn_day":
						_TimerInvoke = _button_Day.gameObject.GetComponent<ButtonEffect> ().setAnimacionBotonEnd (true);
						// The delay lets the release animation play before the scene changes.
						Invoke ("goDay", _TimerInvoke);
						break;
					case "btn_night":
						_TimerInvoke = _button_Night.gameObject.GetComponent<ButtonEffect> ().setAnimacionBotonEnd (true);
						Invoke ("goNight", _TimerInvoke);
						break;
					case "btn_back":
						_TimerInvoke = _button_Back.gameObject.GetComponent<ButtonEffect> ().setAnimacionBotonEnd (true);
						Invoke ("goBack", _TimerInvoke);
						break;	
														
					}
				}
			}
		}
	}
	
	void OnPointer (Vector3 position)
	{
		foreach (Camera cam in Camera.allCameras) {
			
			if (cam.name == "GUI Camera") {
				// Deep copy the position
				Vector3 p = new Vector3 (position.x, position.y, position.z);
				
				Ray ray = cam.ScreenPointToRay (p);
				RaycastHit hitInfo = new RaycastHit ();
				
				// There is no layer mask here, so any collider keeps the press alive only if its
				// parent has the pressed button's name.
				bool hit = Physics.Raycast (ray, out hitInfo, 10.0f);
				
				if (hit) {
					GameObject gameObject = hitInfo.transform.gameObject;
					if (_ObjectPressed != null) {
						if (gameObject.transform.parent.name != _ObjectPressed.name) {
							// Find looks the button up by name and returns the first match, so
							// button names must be unique. Clearing _ObjectPressed stops the end
							// animation from playing twice.
							_TimerInvoke = GameObject.Find (_ObjectPressed.name).GetComponent<ButtonEffect> ().setAnimacionBotonEnd (true);							
							_ObjectPressed = null;
						}
					}	
					
				} else {
					//mira a ver si ha pulsado un boton
					if (_ObjectPressed != null) {
						_TimerInvoke = GameObject.Find (_ObjectPressed.name).GetComponent<ButtonEffect> ().setAnimacionBotonEnd (true);
						_ObjectPressed = null;
					}
				}
			}
		}
	}
	
	void goBack ()
	{
		Application.LoadLevel ("SceneModeSelection");
	}
	
	void goDay ()
    {
        // Both events use the same text as label and value. The first records the input turn mode,
        // the second the game mode plus "-DAY".
        BxAds.GetInstance().SaveEvent("TimeSelection", "SelectionInput", Configuration.Instance.getInputMode().turnMode.ToString(), Configuration.Instance.getInputMode().turnMode.ToString());
        BxAds.GetInstance().SaveEvent("TimeSelection", "SelectionMode", Configuration.Instance.getGameMode()+"-DAY", Configuration.Instance.getGameMode()+"-DAY");
		// Night mode is set before any load, so the input selection screen can read it when it
		// opens.
		Configuration.Instance.setNightMode (false);
		// Once the input selection has been shown, the player goes straight to SceneInGame;
		// otherwise the input screen comes first.
		if (Configuration.Instance.getInputSelectionShowed ()) {
			Application.LoadLevel ("SceneInGame");
		} else {
			Application.LoadLevel ("SceneInputSelection");
		}
	}
	
	
	void goNight ()
	{
        BxAds.GetInstance().SaveEvent("TimeSelection", "SelectionInput", Configuration.Instance.getInputMode().turnMode.ToString(), Configuration.Instance.getInputMode().turnMode.ToString());
        BxAds.GetInstance().SaveEvent("TimeSelection", "SelectionMode", Configuration.Instance.getGameMode() + "-NIGHT", Configuration.Instance.getGameMode() + "-NIGHT");

		Configuration.Instance.setNightMode (true);
		if (Configuration.Instance.getInputSelectionShowed ()) {
			// Night has its own in-game scene, while the input-selection path is the same as for
			// day.
			Application.LoadLevel ("SceneInGameNight");
		} else {
			Application.LoadLevel ("SceneInputSelection");
		}
	}
	
	void leerTouch ()
	{
		
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// Escape returns to mode selection right away, with no animation or delay.
			Application.LoadLevel ("SceneModeSelection");
		}
		// Each touch is routed by phase: Began to press, Ended to release, Moved to drag.
		// Stationary and Canceled touches are ignored.
		foreach (Touch thisTouch in Input.touches) {
			Vector3 v = Vector3.zero;
			v.x = thisTouch.position.x;
			v.y = thisTouch.position.y;
			if (thisTouch.phase == TouchPhase.Began) {
				OnPointerDown (v);
			} else if (thisTouch.phase == TouchPhase.Ended) {
				OnPointerUp (v);
			} else if (thisTouch.phase == TouchPhase.Moved) {
				OnPointer (v);
			}
			
		}
	}
	
	
}
