/*
 * Runs a rider-selection screen: it spawns the saved bike and rider on a turntable, spins the
 * display slowly until the user drags the rotation area, and lets the user cycle through riders
 * with next and previous buttons. leerTouch reads touches each frame. The pointer handlers cast a
 * ray from the camera named "GUI Camera" and dispatch by the name of the object hit. A press plays
 * the ButtonEffect press animation, and a release runs the action, often through Invoke delayed by
 * the animation time. Play saves the rider type and index to Configuration and loads the mode
 * scene; Back or Escape returns to car selection. The bike must exist before a rider is spawned,
 * because riders are placed on it and parented to it.
 */
using UnityEngine;

public class GuiConductorSelection : MonoBehaviour
{
	private enum eBuyType
	{
		Car,
		Engine,
		Handling,
		Brake
	}
	
	[SerializeField] private LayerMask Layer;
	[SerializeField] private GameObject btn_play;
	[SerializeField] private GameObject Ob_buy;
	[SerializeField] private GameObject btn_buy;
	[SerializeField] private GameObject btn_engine;
	[SerializeField] private GameObject btn_handling;
	[SerializeField] private GameObject btn_brake;
	
	[SerializeField] private GameObject Panel_Blanco;
	[SerializeField] private GameObject Panel_Piso;
	[SerializeField] private GameObject GuiConfirmPrefab;
	[SerializeField] private TextMesh LabelMoney;
	[SerializeField] private TextMesh LabelCarPrice;
	
	private eBuyType _buyType;
	[SerializeField] private TextMesh LabelUpgradeEnginePrice;
	[SerializeField] private TextMesh LabelUpgradeBrakePrice;
	[SerializeField] private TextMesh LabelUpgradeHandlingPrice;
	
	[SerializeField] private LevelBar _levelSpeed;
	[SerializeField] private LevelBar _levelHandling;
	[SerializeField] private LevelBar _levelBrake;
	
	
	
	
	private ePlayerConductorType	_selectedConductorType;
	private GameObject _selectedConductor;
	private GameObject _guiConfirm;
	
	Color color = Color.white;
	Color colorPISO = new Color();
	
	/// <summary>
	/// Cycle order for riders; IndexCond indexes this array and wraps around at both ends.
	/// </summary>
	ePlayerConductorType[] _orderConductorType = new ePlayerConductorType[3];
	
	[SerializeField]
	private Transform _base;
	private float _lastX;
	private bool rotateAreaTouched;
	private int IndexCond;
	
	
	
	private ePlayerCarType	_selectedCarType;
	private GameObject _selectedCar;
	private int	IndexCar;
	private GameObject _body;
	/// <summary>
	/// Set by goshowNextConductor so the next rider is spawned on the following Update, not inside
	/// the touch handler.
	/// </summary>
	private bool _preNext;
	
	/// <summary>
	/// Fixed bike order; the saved index from Configuration picks the entry, so that index must be
	/// in the range 0..6.
	/// </summary>
	ePlayerCarType[] _orderCarType = new ePlayerCarType[7];
	
	
	
	/// <summary>
	/// Parent of the last pressed collider; OnPointer uses it to end the button animation when the
	/// finger slides off.
	/// </summary>
	private GameObject _ObjectPressed;
	/// <summary>
	/// Delay returned by ButtonEffect, used to hold an action back until the button animation has
	/// played.
	/// </summary>
	private float _TimerInvoke;
	[SerializeField] private GameObject _button_Back;
	[SerializeField] private GameObject _button_Play;
	[SerializeField] private GameObject _Button_LeftConductor;
	[SerializeField] private GameObject _Button_RightConductor;
	
	void Start()
	{
		// Scales the GUI root by the per-device factors from Configuration.
		this.transform.localScale = new Vector3(Configuration.Instance.getScaleXFactor(), Configuration.Instance.getScaleYFactor(), 1.0f);
		
		if(Configuration.Instance.getShowFullVersion())
			BxAds.GetInstance().Prompt("Race the Traffic Moto FULL", "Would you like to buy Race the Traffic Moto FULL + AD-FREE?",clickFullVersion);
		
		_orderCarType[0] = ePlayerCarType.CarXV750;
		_orderCarType[1] = ePlayerCarType.CarXR600r;
		_orderCarType[2] = ePlayerCarType.CarVespa;
		_orderCarType[3] = ePlayerCarType.CarT100;
		_orderCarType[4] = ePlayerCarType.CarDucati;
		_orderCarType[5] = ePlayerCarType.CarRoadGlide;
		_orderCarType[6] = ePlayerCarType.CarDucati1199;
			
		// The stored car type is overwritten two lines below by the entry at the saved index, so
		// the index alone decides which bike appears.
		_selectedCarType =  Configuration.Instance.getPlayerCarType();
		IndexCar = Configuration.Instance.getIndexCarSelect();
		_selectedCarType = _orderCarType[IndexCar];
		
		// The bike has to be spawned first, because instantiatePlayerConductor reads
		// _selectedCar's position and rotation.
		instantiatePlayerCar();
		
		_orderConductorType[0] = ePlayerConductorType.BikerMale;
		_orderConductorType[1] = ePlayerConductorType.FatMale;
		_orderConductorType[2] = ePlayerConductorType.SexyGirl;
		
		_selectedConductorType =  Configuration.Instance.getPlayerConductorType();
		IndexCond = Configuration.Instance.getIndexConductorSelect();
		_selectedConductorType = _orderConductorType[IndexCond];
		
		instantiatePlayerConductor();
	}
	
	
	void Update()
	{
		// Performs a rider switch that was requested on an earlier frame.
		if(_preNext == true)
		{
			_preNext = false;
			showNextConductor();
		}
		
		// While the white panel is active, its alpha fades a little each frame until FadeOut
		// deactivates it.
		if (Panel_Blanco.activeInHierarchy==true) {
		
			FadeOut();

		}
		
		leerTouch();
		// Auto-spin runs only when OnPointerHold did not rotate this frame; the flag is cleared at
		// the end of Update.
		if (rotateAreaTouched == false) { 
			rotateCar();
		}
		// Keeps the bike at X 0 and Z 0 and leaves only its height free.
		_selectedCar.transform.position = new Vector3(0,_selectedCar.transform.position.y,0);
		
		
		rotateAreaTouched=false;

		
	}
	
	
	
	/// <summary>
	/// Subtracts elapsed seconds from alpha, so full opacity of 1 takes about one second to clear.
	/// Once alpha drops below 0.01 the panel is deactivated, and Update stops calling this method.
	/// </summary>
	public void FadeOut(){
		if (color.a >= 0.01f) {
			color.a-= Time.deltaTime;
			Panel_Blanco.renderer.material.color=color;
		} else {
			Panel_Blanco.SetActive (false);
		}
		

	}
	
	/// <summary>
	/// Records the touch X for drag rotation and plays the press animation of the hit button. Most
	/// actions wait for OnPointerUp, but btn_confirm_no schedules goNo here as well as on release.
	/// </summary>
	private void OnPointerDown(Vector3 position) {
		_lastX = position.x;

		foreach( Camera c in Camera.allCameras )
		{
			if (c.name == "GUI Camera")
			{
				// Make a ray.
				Ray ray = c.ScreenPointToRay(position);
				RaycastHit hit = new RaycastHit();
				
				bool isHit = Physics.Raycast(ray, out hit, 10.0f, Layer);
				if (isHit) {
					GameObject r = hit.transform.gameObject;
					// The parent carries the ButtonEffect; OnPointer later finds it again by name.
					_ObjectPressed = r.transform.parent.gameObject;
					switch(r.name)
					{
					case "btn_nextcar":
						_TimerInvoke = _Button_RightConductor.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
						break;
						
					case "btn_prevcar":
						_TimerInvoke = _Button_LeftConductor.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
						break;
						
					case "btn_colorright":
						break;
						
					case "btn_colorleft":
						break;
						
					case "btn_back":
						_TimerInvoke = _button_Back.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
						break;
						
					case "btn_play":
						_TimerInvoke = _button_Play.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
						
						break;
						
					case "btn_confirm_no":
						GameObject _button_No = GameObject.Find("Button_No");
						_TimerInvoke = _button_No.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
						Invoke ("goNo",_TimerInvoke);
						break;
						
					case "btn_store":
						break;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Ends the button animation and runs the action. Next and previous change rider right away,
	/// with next deferred to the next Update, while back, play and confirm-no wait for the returned
	/// animation time.
	/// </summary>
	private void OnPointerUp(Vector3 position) {
		_lastX = position.x;
		
		foreach( Camera c in Camera.allCameras )
		{
			if (c.name == "GUI Camera")
			{
				// Make a ray.
				Ray ray = c.ScreenPointToRay(position);
				RaycastHit hit = new RaycastHit();
				
				bool isHit = Physics.Raycast(ray, out hit, 10.0f, Layer);
				if (isHit) {
					GameObject r = hit.transform.gameObject;
					
					switch(r.name)
					{
					case "btn_nextcar":
						_TimerInvoke = _Button_RightConductor.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						goshowNextConductor();
						break;
						
					case "btn_prevcar":
						_TimerInvoke = _Button_LeftConductor.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						showPrevConductor();
						break;
						
					case "btn_colorright":
						break;
						
					case "btn_colorleft":
						break;
						
					case "btn_back":
						_TimerInvoke = _button_Back.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						Invoke ("goBack",_TimerInvoke);
						break;
						
					case "btn_play":
						_TimerInvoke = _button_Play.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						Invoke ("goPlay",_TimerInvoke);
						break;
					
					case "btn_confirm_no":
						GameObject _button_No = GameObject.Find("Button_No");
						_TimerInvoke = _button_No.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						Invoke ("goNo",_TimerInvoke);
						break;
						
					case "btn_store":
						break;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Handles moving touches. If the ray misses, or it hits something whose parent is not the
	/// pressed button, that button's animation is ended and _ObjectPressed is cleared, so it is
	/// released only once. This ray is not limited to Layer.
	/// </summary>
	private void OnPointer(Vector3 position) {
		
		
		foreach( Camera c in Camera.allCameras )
		{
			if (c.name == "GUI Camera")
			{
				// Make a ray.
				Ray ray = c.ScreenPointToRay(position);
				RaycastHit hit = new RaycastHit();
				
				bool isHit = Physics.Raycast(ray, out hit, 10.0f) ;
				if (isHit) {
					GameObject r = hit.transform.gameObject;
					if(_ObjectPressed != null)
						if(r.transform.parent.name != _ObjectPressed.name)
					{
							_TimerInvoke = GameObject.Find(_ObjectPressed.name).GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
							_ObjectPressed = null;
					}
				}
				else if(_ObjectPressed != null)
				{
					_TimerInvoke = GameObject.Find(_ObjectPressed.name).GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
					_ObjectPressed = null;
				}
			}
		}
	}
	
	private void goNo()
	{
		Destroy(_guiConfirm);
	}
	
	private void goBack()
	{
		Application.LoadLevel("SceneCarSelection");
	}
	
	private void goPlay()
	{
		// Saves both the type and the index so that Start restores this rider next time.
		Configuration.Instance.setPlayerConductorType(_selectedConductorType);
		Configuration.Instance.setIndexConductorSelected(IndexCond);
		Application.LoadLevel("SceneModeSelection");
	}
	
	/// <summary>
	/// Only sets a flag; Update makes the switch on the next frame.
	/// </summary>
	private void goshowNextConductor()
	{
		_body = GameObject.Find("bodyConductor");
		_preNext = true;
	}
	
	/// <summary>
	/// Replaces the current rider with the PrefabsList prefab for _selectedConductorType, spawned
	/// at the bike's pose, posed for the current bike type and parented to the bike. Hand alignment
	/// is deferred by 0.02 s to posisionartipo. The bike is then moved to this object's X and Z and
	/// given a downward velocity of 20.
	/// </summary>
	private void instantiatePlayerConductor()
	{
		if(_selectedConductor != null)
		{
			Destroy(_selectedConductor);	
		}
		_selectedConductor = (GameObject)Instantiate(GameObject.FindWithTag("PrefabsList").GetComponent<PrefabsList>().getPlayerConductor(_selectedConductorType), _selectedCar.transform.position, new Quaternion(0,0,0,0));
		_selectedConductor.transform.rotation = _selectedCar.transform.rotation;
		
		// Strips the AudioListener component from the spawned rider.
		Destroy(_selectedConductor.GetComponent<AudioListener>());
		_selectedConductor.GetComponent<AnimatorToRagdoll>().setSitDown(_selectedCarType);
		Invoke("posisionartipo",0.02f);
		_selectedConductor.transform.parent = _selectedCar.transform;
		_selectedCar.transform.position = new Vector3(transform.position.x, _selectedCar.transform.position.y, transform.position.z);
		_selectedCar.rigidbody.velocity = new Vector3(0,-20,0);
	}
	
	
	private void posisionartipo()
	{
		// Offset from the bike's grip point to the rider's hand point; subtracting it makes the
		// two points meet. A hand at (1,2,0) and a grip at (0.8,2,0) give (0.2,0,0), which shifts
		// the rider 0.2 toward -X.
		Vector3 magnitude = _selectedConductor.GetComponent<AnimatorToRagdoll>().getManoPoint() - _selectedCar.GetComponent<CarController>().getMancuernaPoint().position;
		
		_selectedConductor.transform.position-=magnitude;
	}
	
	private void instantiatePlayerCar()
	{
		if(_selectedCar != null)
		{
			Destroy(_selectedCar);
		}
		// Spawns the bike 5 units up with a fixed yaw, and resets the Base turntable to yaw 220 on
		// every spawn.
		_selectedCar = (GameObject)Instantiate(GameObject.FindWithTag("PrefabsList").GetComponent<PrefabsList>().getPlayerCar(_selectedCarType), new Vector3(0,5,0), new Quaternion(0,0,0,0));
		_selectedCar.transform.rotation = Quaternion.Euler(2,165,5);
		GameObject.Find("Base").transform.rotation = Quaternion.Euler(0,220,0);
		Destroy(_selectedCar.GetComponent<AudioListener>());
		
		
	}
	
	/// <summary>
	/// Called for every touch on every frame, whatever the phase. A hit on area_rotation turns the
	/// display by the drag since the last call and stops auto-spin for this frame. _lastX is
	/// updated last so that the next delta is measured from this position.
	/// </summary>
	private void OnPointerHold(Vector3 position)
	{
		foreach( Camera c in Camera.allCameras )
		{
			if( c.name == "GUI Camera" )
			{
				// Make a ray.
				Ray ray = c.ScreenPointToRay( position );
				RaycastHit hit = new RaycastHit();
				
				bool isHit = Physics.Raycast( ray, out hit, 10.0f, Layer );
				if (isHit)
				{
					GameObject r = hit.transform.gameObject;
					
					switch( r.name )
					{
					case "area_rotation":
						
						rotateCar(position.x);
						rotateAreaTouched=true;
						break;
					}
				}
			}
		}
		
		_lastX = position.x;
	}
	
	/// <summary>
	/// Escape loads car selection. Each touch is routed by its phase; touches in the Stationary or
	/// Canceled phase reach only OnPointerHold.
	/// </summary>
	private void leerTouch()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevel("SceneCarSelection");
		}
		
		foreach (Touch touch in Input.touches)
		{
			Vector3 position = Vector3.zero;
			position.x = touch.position.x;
			position.y = touch.position.y;
			if(touch.phase == TouchPhase.Began)
			{
				OnPointerDown(position);
			}
			else if(touch.phase == TouchPhase.Ended)
			{
				OnPointerUp(position);
			}
			else if(touch.phase == TouchPhase.Moved)
			{
				OnPointer(position);
			}

			OnPointerHold(position);
		}
	}
	
	/// <summary>
	/// Auto-spin adds 20 degrees per second to the Base yaw, and the bike copies the Base's whole
	/// rotation.
	/// </summary>
	private void rotateCar()
	{	
		Vector3 rotation = _base.rotation.eulerAngles;
		rotation.y += 20* Time.deltaTime;
		_selectedCar.transform.rotation = Quaternion.Euler(rotation);
		
		_base.rotation = Quaternion.Euler(rotation);
	}
	
	/// <summary>
	/// Drag rotation gives half a degree per pixel, turning against the finger. Moving from _lastX
	/// 300 to 260 gives (300-260)*0.5 = +20 degrees.
	/// </summary>
	private void rotateCar(float pPointX)
	{
		Vector3 rotation = _base.rotation.eulerAngles;
		rotation.y += (_lastX-pPointX) * 0.5f;
		_selectedCar.transform.rotation = Quaternion.Euler(rotation);
		_base.rotation = Quaternion.Euler(rotation);
	}
	
	/// <summary>
	/// Steps forward and wraps around, so index 2 goes to 0.
	/// </summary>
	private void showNextConductor()
	{
		IndexCond++;
		if(IndexCond == _orderConductorType.Length)
		{
			IndexCond =0;
		}
		_selectedConductorType = _orderConductorType [IndexCond];
		instantiatePlayerConductor();
	}
	
	/// <summary>
	/// Steps back and wraps around, so index 0 goes to 2.
	/// </summary>
	private void showPrevConductor()
	{
		IndexCond--;
		if(IndexCond == -1)
		{
			IndexCond =_orderConductorType.Length-1;
		}	
		_selectedConductorType = _orderConductorType [IndexCond];
		instantiatePlayerConductor();
	}
	
	private void showUpgradeLevel(eUpgradeType pType)
	{
	}
	
	
	/// <summary>
	/// Callback for the BxAds prompt shown in Start; it opens the store page only when the user
	/// accepted.
	/// </summary>
	private void clickFullVersion(bool pValue)
	{
		if(pValue == true)
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.racethetrafficmotofull");
		}
	}
}
