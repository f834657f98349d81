/*
 * Runs the game mode screen. A released mode button stores OneWay, TwoWay or Race in Configuration
 * and loads the time selection scene, while Back or Escape returns to the conductor selection
 * scene. Touches flow from leerTouch to OnPointerDown, OnPointer and OnPointerUp. A press starts a
 * ButtonEffect animation and records the parent, moving off ends it, and a release schedules the
 * action with Invoke after the returned delay.
 */
using UnityEngine;

public class GuiModeSelection : MonoBehaviour
{	
	/// <summary>
	/// Layers tested by the press and release raycasts. OnPointer's raycast ignores this mask.
	/// </summary>
	[SerializeField] private LayerMask Layer;
	private float	_TimerInvoke;
    [SerializeField] private GameObject _button_Back;
    [SerializeField] private GameObject _button_OneWay;
    [SerializeField] private GameObject _button_TwoWay;
    [SerializeField] private GameObject _button_Race;

	private GameObject _ObjectPressed;
	private Color _OrigColor;

	void Start()
	{
		transform.localScale = new Vector3(Configuration.Instance.getScaleXFactor(),Configuration.Instance.getScaleYFactor(),1);		
	}
	
	void Update()
	{
		leerTouch();
	}
	
	/// <summary>
	/// Only the four named buttons set _ObjectPressed here, so a hit on anything else keeps the
	/// earlier value.
	/// </summary>
	private void OnPointerDown(Vector3 position)
	{
		foreach (Camera cam in Camera.allCameras) {
			if (cam.name == "GUI Camera") {
				Ray camRay 			= cam.ScreenPointToRay(position);
				RaycastHit camHit 	= new RaycastHit();
				bool Contact 		= Physics.Raycast(camRay, out camHit, 10, Layer);
				if (Contact) {
					GameObject theObjectHit		= camHit.transform.gameObject;
					switch ( theObjectHit.name ) {
					case "btn_oneway":
						_ObjectPressed = theObjectHit.transform.parent.gameObject;
						_TimerInvoke = _button_OneWay.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
						break;
					case "btn_twoway":
						_ObjectPressed = theObjectHit.transform.parent.gameObject;
						_TimerInvoke = _button_TwoWay.gameObject.GetComponent<ButtonEffect> ().setAnimacionBoton(true);
						break;
					case "btn_race":
						_ObjectPressed = theObjectHit.transform.parent.gameObject;
						_TimerInvoke = _button_Race.gameObject.GetComponent<ButtonEffect> ().setAnimacionBoton(true);
						break;
					case "btn_back":
						_ObjectPressed = theObjectHit.transform.parent.gameObject;
						_TimerInvoke = _button_Back.gameObject.GetComponent<ButtonEffect> ().setAnimacionBoton(true);
						break;
					}					
				}
			}
		}	
	}
	
	private void OnPointerUp(Vector3 position)
	{
		foreach (Camera cam in Camera.allCameras) {
			if (cam.name == "GUI Camera") {
				Ray camRay 			= cam.ScreenPointToRay(position);
				RaycastHit camHit 	= new RaycastHit();
				bool Contact 		= Physics.Raycast(camRay, out camHit, 10, Layer);
				if (Contact) {
					GameObject theObjectHit		= camHit.transform.gameObject;
					switch ( theObjectHit.name ) {
					case "btn_oneway":
						_TimerInvoke = _button_OneWay.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						// The delay lets the release animation play before the scene changes. The
						// string must match the method name goOneWay.
						Invoke("goOneWay", _TimerInvoke);
						break;
					case "btn_twoway":
						_TimerInvoke = _button_TwoWay.gameObject.GetComponent<ButtonEffect> ().setAnimacionBotonEnd(true);
						Invoke("goTwoWay", _TimerInvoke);
						break;
					case "btn_race":
						_TimerInvoke = _button_Race.gameObject.GetComponent<ButtonEffect> ().setAnimacionBotonEnd(true);
						Invoke("goRace", _TimerInvoke);
						break;
					case "btn_back":
						_TimerInvoke = _button_Back.gameObject.GetComponent<ButtonEffect> ().setAnimacionBotonEnd(true);
						Invoke("goBack", _TimerInvoke);
						break;
					}
				}
			}
		}		
	}

	private void OnPointer(Vector3 position)
	{
		foreach (Camera cam in Camera.allCameras) {
			if (cam.name == "GUI Camera") {
				Ray camRay 			= cam.ScreenPointToRay(position);
				RaycastHit camHit 	= new RaycastHit();
				// With no layer mask, objects outside Layer also count as hits. If their parent is
				// named differently from the pressed button, they end its animation.
				bool Contact 		= Physics.Raycast(camRay, out camHit, 10);
				if (Contact) {
					GameObject theObjectHit		= camHit.transform.gameObject;
					if ( _ObjectPressed != null ){
						if ( theObjectHit.transform.parent.name != _ObjectPressed.name ) {
							// Finds the button again by its stored name, so the name has to be
							// unique in the scene.
							_TimerInvoke =	GameObject.Find(_ObjectPressed.name).GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
							_ObjectPressed = null;
						}
					}
				} else {
					if ( _ObjectPressed != null ){
						_TimerInvoke =	GameObject.Find(_ObjectPressed.name).GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						_ObjectPressed = null;
					}
				}
			}
		}
	}
	
	private void goOneWay()
	{
		// The mode is set before the load so it is already in Configuration when the next scene
		// starts.
		Configuration.Instance.setGameMode( eGameMode.OneWay );
		Application.LoadLevel("SceneTimeSelection");
	}
	
	private void goTwoWay()
	{
		Configuration.Instance.setGameMode( eGameMode.TwoWay );
		Application.LoadLevel("SceneTimeSelection");
	}
	
	private void goRace()
	{
		Configuration.Instance.setGameMode( eGameMode.Race );
		Application.LoadLevel("SceneTimeSelection");
	}
	
	private void goBack()
	{
		Application.LoadLevel("SceneConductorSelection");
	}

	private void leerTouch()
	{
		// Escape loads the same scene as goBack right away, without a button animation.
		if ( Input.GetKeyDown(KeyCode.Escape) ) {
			Application.LoadLevel("SceneConductorSelection");
		}
		// Each touch is handled on its own, and Stationary and Canceled phases are ignored.
		foreach (Touch touch in Input.touches) {
			Vector3 touchPos = Vector3.zero;
			touchPos.x = touch.position.x;
			touchPos.y = touch.position.y;        	
			if ( touch.phase == TouchPhase.Began ) {
				OnPointerDown ( touchPos );
			} else if (touch.phase == TouchPhase.Ended) {
				OnPointerUp ( touchPos );
			} else if (touch.phase == TouchPhase.Moved) {
				OnPointer ( touchPos );
			}
		}
	}
}
