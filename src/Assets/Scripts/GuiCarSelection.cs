/*
 * Runs a 3D car-selection screen with no canvas. It spawns the chosen vehicle on a turntable and
 * shows its stats and its car and upgrade prices. It also lets the player cycle cars and colors,
 * buy cars and upgrades, or leave for other scenes. Update polls touches through leerTouch, which
 * sends each touch to the pointer handlers; they raycast from the camera named "GUI Camera" and
 * switch on the hit object's name. A press starts a ButtonEffect animation, and a release ends it
 * and usually schedules the action with Invoke after the returned delay. Purchases open a confirm
 * prefab, whose answer goYes resolves using the stored _buyType.
 */
using UnityEngine;
using Market;

public class GuiCarSelection : MonoBehaviour {
	/// <summary>
	/// Mask for the press, release and hold raycasts; OnPointer casts without it, so there any
	/// collider can be hit.
	/// </summary>
	[SerializeField] private LayerMask Layer;

	[SerializeField] private GameObject btn_play;	//el boton de comprau y el de play son el mismo aunque cambia de nombre el boton segun las condiciones
	[SerializeField] private GameObject Ob_buy;	//se activa cuando aun no se lo compra
	[SerializeField] private GameObject btn_buy;	//el que lo activa es el que pregunta si es posible comprar o no / el boton SI
	[SerializeField] private GameObject btn_engine;	//botones que comprar el update
	[SerializeField] private GameObject btn_handling;
	[SerializeField] private GameObject btn_brake;

	[SerializeField] private GameObject GuiConfirmPrefab;

	[SerializeField] private TextMesh LabelMoney;
	[SerializeField] private TextMesh LabelCarPrice;
	[SerializeField] private TextMesh LabelUpgradeEnginePrice;
	[SerializeField] private TextMesh LabelUpgradeBrakePrice;
	[SerializeField] private TextMesh LabelUpgradeHandlingPrice;
	[SerializeField] private LevelBar _levelSpeed;
	[SerializeField] private LevelBar _levelHandling;
	[SerializeField] private LevelBar _levelBrake;
	[SerializeField] private Transform _base;

	/// <summary>
	/// Delay in seconds returned by the latest ButtonEffect call, used as the Invoke delay so an
	/// action runs after its button animation; all buttons share it, so the latest value wins.
	/// </summary>
	private float _TimerInvoke = 0.0f;

    [SerializeField] private GameObject _button_Back;
    [SerializeField] private GameObject _button_Store;
    [SerializeField] private GameObject _button_Play;
    [SerializeField] private GameObject _Button_BuyUpgradeEngine;
	[SerializeField] private GameObject _Button_BuyUpgradeHandling;
	[SerializeField] private GameObject _Button_BuyUpgradeBrake;

    [SerializeField] private GameObject _Button_LeftMoto;
    [SerializeField] private GameObject _Button_RightMoto;
    [SerializeField] private GameObject _Button_LeftColor;
    [SerializeField] private GameObject _Button_RightColor;

	/// <summary>
	/// Guards the three upgrade buttons: set on press so a repeated press does not restart the
	/// animation, cleared when the confirm dialog opens (goBuyupgrade*) or on any touch move
	/// (OnPointer).
	/// </summary>
	private bool _animandoBoton;
	/// <summary>
	/// Parent of the collider last pressed; OnPointer ends that button's animation when the finger
	/// slides off it or onto nothing.
	/// </summary>
	private GameObject _ObjectPressed = null;

	/// <summary>
	/// Display order of the seven selectable vehicles; Index points into it and wraps in
	/// showNextCar and showPrevCar.
	/// </summary>
	private ePlayerCarType[] _orderCarType = new ePlayerCarType[7];
	private enum eBuyType{
		Car,
		Engine,
		Handling,
		Brake
	}

    Color color = new Color();

	
	/// <summary>
	/// Which purchase the open confirm dialog belongs to; set when the dialog is created and read
	/// by goYes.
	/// </summary>
	private eBuyType _buyType;

	private ePlayerCarType _selectedCarType;
	private GameObject _selectedCar;
	/// <summary>
	/// The confirm dialog instance that goYes and goNo destroy.
	/// </summary>
	private GameObject _guiConfirm;
    /// <summary>
    /// Screen x of the previous touch, the base for the drag delta in rotateCar(float); refreshed
    /// on down, up and every hold.
    /// </summary>
    private float _lastX;
    /// <summary>
    /// Set by OnPointerHold while the rotation area is held; Update reads and clears it each frame,
    /// so the idle spin resumes as soon as the finger leaves.
    /// </summary>
    private bool rotateAreaTouched;
    /// <summary>
    /// Position of the shown car in _orderCarType; saved with the car type in goPlay.
    /// </summary>
    private int Index;
    /// <summary>
    /// Latch so Continuar loads the next scene only once.
    /// </summary>
    private bool _levelChanged;

	// Use this for initialization
	void Start () {
		/* Esta escena no tiene canvas, todo son elementos 3d */
		transform.localScale = new Vector3(Configuration.Instance.getScaleXFactor(), Configuration.Instance.getScaleYFactor(), 1);

		/* Muestro la cantidad total de dinero */
		LabelMoney.text = Store.Instance.FindCoin().Stock.ToString("n0");

		/* Inicializo el array de autos con los tipos */
		_orderCarType[0] = ePlayerCarType.CarXV750;
		_orderCarType[1] = ePlayerCarType.CarXR600r;
		_orderCarType[2] = ePlayerCarType.CarVespa;
		_orderCarType[3] = ePlayerCarType.CarT100;
		_orderCarType[4] = ePlayerCarType.CarDucati;
		_orderCarType[5] = ePlayerCarType.CarRoadGlide;
		_orderCarType[6] = ePlayerCarType.CarDucati1199;

		/* Me fijo cual es el auto seleccionado actualmente */
		_selectedCarType = Configuration.Instance.getPlayerCarType ();
		// The saved index wins: the car type read just above is overwritten by the entry at this
		// index, so the index must lie in 0..6.
		Index = Configuration.Instance.getIndexCarSelect();
		_selectedCarType = _orderCarType[Index];		//lo guardo
		
		/* Instanceio el player car */
		instantiatePlayerCar();
	}

	/// <summary>
	/// Public entry to load SceneConductorSelection; after the first call _levelChanged stays true
	/// and later calls do nothing.
	/// </summary>
	public void Continuar(){

		if( _levelChanged == false ){
			_levelChanged = true;

			//Regresa a la escena principal
			Application.LoadLevel("SceneConductorSelection");
		}
	}

	// Update is called once per frame
	void Update () {
		/* Movimiento del auto solo en z*/
		_selectedCar.transform.position = new Vector3(0, _selectedCar.transform.position.y, 0);
		
		/* Me fijo si se esta tocando un control */
		leerTouch();

		/* Rotar el coche cuando no se esta usando el area */
		if( !rotateAreaTouched ){
			// Idle spin; skipped on frames where a finger holds the rotation area.
			rotateCar();
		}
		// Cleared every frame after leerTouch has run; a hold on the area sets it again next
		// frame, otherwise the auto spin takes over.
		rotateAreaTouched = false;
	}

	/* Funcion para cuando se hace un touch */
	private void OnPointerDown(Vector3 position){
		//  Guarda la posicion inicial
		_lastX = position.x;
		
		/* Busco el objeto tocado */
		foreach(Camera c in Camera.allCameras) {
			// Picking only uses the camera with this exact name; the ray is 10 units long and
			// filtered by Layer.
			if( c.name == "GUI Camera" ){
				Ray ray = c.ScreenPointToRay(position);
				RaycastHit hit = new RaycastHit();
				if (Physics.Raycast(ray, out hit, 10f, Layer.value))
				{
					GameObject obj = hit.transform.gameObject;
                    
					// The collider is a child of the button object, so the parent is stored;
					// OnPointer compares parent names against it.
					_ObjectPressed = obj.transform.parent.gameObject;



					switch(obj.name){
					case "btn_Playerright":
                        break;

					case "btn_Playerleft":
						break;

					case "btn_nextcar":
						// Press only starts the animation for arrows, back, play and store; the
						// action itself waits for release.
						_TimerInvoke = _Button_RightMoto.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
						break;

					case "btn_prevcar":
						_TimerInvoke = _Button_LeftMoto.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
						break;
					case "btn_nextColor":
						_TimerInvoke = _Button_RightColor.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
						break;
					case "btn_prevColor":
						_TimerInvoke = _Button_LeftColor.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
						break;
					case "btn_back":
						_TimerInvoke = _button_Back.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
						break;
					case "btn_play":
						_TimerInvoke = _button_Play.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
						break;
					// Pressing buy opens the dialog at once; release opens another only if none is
					// stored.
					case "btn_buy":
						_buyType = eBuyType.Car;
						_guiConfirm = GameObject.Instantiate(GuiConfirmPrefab) as GameObject;
						break;
					case "btn_buyupgradeEngine":
						// Upgrade presses animate only when no upgrade animation is pending, so a
						// second press is ignored until the guard clears.
						if( _animandoBoton == false ){
							_animandoBoton = true;
							_TimerInvoke = _Button_BuyUpgradeEngine.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
						}
						break;

					case "btn_buyupgradeHandling":
						if( _animandoBoton == false ){
							_animandoBoton = true;
							_TimerInvoke = _Button_BuyUpgradeHandling.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
						}
						break;

					case "btn_buyupgradeBrake":
						if( _animandoBoton == false ){
							_animandoBoton = true;
							_TimerInvoke = _Button_BuyUpgradeBrake.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
						}
						break;

					case "btn_confirm_yes":
						// The confirm buttons live in the instantiated dialog, not in serialized
						// fields, so they are looked up by name.
						GameObject resourceC = GameObject.Find("Button_Yes");
						_TimerInvoke = resourceC.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
						break;

					case "btn_confirm_no":
						GameObject resource = GameObject.Find("Button_No");
						_TimerInvoke = resource.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
						break;
					case "btn_store":
						_TimerInvoke = _button_Store.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
						break;
					default:
						break;
					}
				}
			}
		}
	}
	
	/* Funcion para cuando se suelta un touch */
	private void OnPointerUp(Vector3 position){
		//  Guarda la posicion inicial
		_lastX = position.x;

		/* Busco el objeto tocado */
		foreach(Camera c in Camera.allCameras) {
			if( c.name == "GUI Camera" ){
				Ray ray = c.ScreenPointToRay(position);
				RaycastHit hit = new RaycastHit();
				if (Physics.Raycast(ray, out hit, 10f, Layer.value))
				{	
					GameObject obj = hit.transform.gameObject;

					// Release switches on the same names as press; car and color arrows act at
					// once, the others act through Invoke.
					switch(obj.name){
					case "btn_Playerright":
						break;
					case "btn_Playerleft":
						break;
					case "btn_nextcar":
						_TimerInvoke = _Button_RightMoto.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						// After the arrow ends its animation the next car is spawned immediately,
						// without waiting for the delay.
						showNextCar();
						break;
					case "btn_prevcar":
						_TimerInvoke = _Button_LeftMoto.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						showPrevCar();
						break;
					case "btn_nextColor":
						_TimerInvoke = _Button_RightColor.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						showNextColor();
						break;
					case "btn_prevColor":
						_TimerInvoke = _Button_LeftColor.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						showPrevColor();
						break;
					case "btn_back":
						_TimerInvoke = _button_Back.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						// The go* methods are called by name through Invoke after the animation
						// delay, so renaming one means changing its string here too.
						Invoke("goBack",_TimerInvoke);
                        break;
					case "btn_play":
						_TimerInvoke = _button_Play.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
                        Invoke("goPlay", _TimerInvoke);
                        break;
					case "btn_buy":
						_buyType = eBuyType.Car;
						// The press handler normally created the dialog already, so this only
						// spawns one when none is stored.
						if (_guiConfirm == null)
							_guiConfirm = GameObject.Instantiate(GuiConfirmPrefab) as GameObject;
						break;
					case "btn_buyupgradeEngine":
						_TimerInvoke = _Button_BuyUpgradeEngine.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						Invoke("goBuyupgradeEngine",_TimerInvoke);
						break;
					case "btn_buyupgradeHandling":
						_TimerInvoke = _Button_BuyUpgradeHandling.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						Invoke("goBuyupgradeHandling",_TimerInvoke);
						break;
					case "btn_buyupgradeBrake":
						_TimerInvoke = _Button_BuyUpgradeBrake.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						Invoke("goBuyupgradeBrake",_TimerInvoke);
						break;
					case "btn_confirm_yes":
						GameObject resourceC = GameObject.Find("Button_Yes");
						_TimerInvoke = resourceC.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						Invoke("goYes",_TimerInvoke);
						break;
					case "btn_confirm_no":
						GameObject resource = GameObject.Find("Button_No");
						_TimerInvoke = resource.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						Invoke("goNo",_TimerInvoke);
						break;
					case "btn_store":
						_TimerInvoke = _button_Store.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						Invoke ("goStore",_TimerInvoke);
						//Lo manda a la tienda
						break;
					default:
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Closes the dialog without buying; _buyType keeps its value and is set again before the next
	/// dialog opens.
	/// </summary>
	private void goNo(){
		Destroy(_guiConfirm);
	}
	
	/// <summary>
	/// Dispatches on the purchase type stored when the dialog was opened, then closes the dialog
	/// and re-checks achievements even if nothing was bought.
	/// </summary>
	private void goYes(){
		switch (_buyType) {
		case eBuyType.Car:
			buyCar();
			break;
		case eBuyType.Engine:
			buyUpgrade(eUpgradeType.Engine);
			break;
		case eBuyType.Handling:
			buyUpgrade(eUpgradeType.Handling);
			break;
		case eBuyType.Brake:
			buyUpgrade(eUpgradeType.Brake);
			break;
		}
		Destroy(_guiConfirm);
		buyControl ();
	}
	private void goBack(){
		Application.LoadLevel("SceneMainMenu");
	}
	
	private void goStore(){
		Application.LoadLevel("SceneStore");
	}
	
	/// <summary>
	/// Saves type and index to Configuration before leaving, so the next scene and the next visit
	/// here see this choice.
	/// </summary>
	private void goPlay(){
		/* El player guarda el tipo de auto seleccionado */
		Configuration.Instance.setPlayerCarType(_selectedCarType);
		Configuration.Instance.setIndexCarSelected(Index);
		
		//Abre la siguiente escena
		Continuar ();
	}
	
	/// <summary>
	/// Runs after the press animation: opens the engine confirm dialog and releases the
	/// upgrade-button guard; the two methods below do the same for handling and brake.
	/// </summary>
	private void goBuyupgradeEngine(){
		_buyType = eBuyType.Engine;
		_guiConfirm = GameObject.Instantiate(GuiConfirmPrefab) as GameObject;
		_animandoBoton = false;
	}
	
	private void goBuyupgradeHandling(){
		_buyType = eBuyType.Handling;
		_guiConfirm = GameObject.Instantiate(GuiConfirmPrefab) as GameObject;
		_animandoBoton = false;
	}
	
	private void goBuyupgradeBrake(){
		_buyType = eBuyType.Brake;
		_guiConfirm = GameObject.Instantiate(GuiConfirmPrefab) as GameObject;
		_animandoBoton = false;
	}

	//Controla y fija logros según las compras hechas
	private void buyControl(){

		bool engineTop = false;
		bool handlingTop = false;
		bool brakeTop = false;
		int motosEnTop = 0;

		
		// Visits integer enum values 1 through N-2, where N is the count of ePlayerCarType names,
		// so the first and last members are skipped.
		for (int i = 1; i < System.Enum.GetNames(typeof(ePlayerCarType)).Length-1; i++) {
			TicketCar carTicket = Store.Instance.FindCarTicket((ePlayerCarType)i);
			// Only owned cars are checked for upgrades.
			if(carTicket.Quantity > 0){
				TicketCarUpgrade upgrade = Store.Instance.FindUpgradeTicket((ePlayerCarType)i, eUpgradeType.Engine);
				if(upgrade.upgradeLevel == Common.cMaxUpgrade)
					engineTop = true;
				upgrade = Store.Instance.FindUpgradeTicket((ePlayerCarType)i, eUpgradeType.Brake);
				if(upgrade.upgradeLevel == Common.cMaxUpgrade)
					brakeTop = true;
				upgrade = Store.Instance.FindUpgradeTicket((ePlayerCarType)i, eUpgradeType.Handling);
				if(upgrade.upgradeLevel == Common.cMaxUpgrade)
					handlingTop = true;
				
				
				// A car counts only when all three upgrades equal Common.cMaxUpgrade; the flags
				// are reset before the next car.
				if(engineTop && brakeTop && handlingTop)
					motosEnTop++;
				
				engineTop = false;
				brakeTop = false;
				handlingTop = false;
			}	
		}
		// Matches exactly four fully upgraded cars, not four or more.
		if(motosEnTop == 4)	
		{
			Debug.Log("Moto Enthusiast Collector");
			BxAds.GetInstance().GPUnlockAchievement("ACHIEVEMENT_ID_ENTHUSIAST_COLLECTOR");
		}	
		// N-2 is the number of values the loop visits, so this needs every checked car fully
		// upgraded.
		if(motosEnTop == (System.Enum.GetNames(typeof(ePlayerCarType)).Length-2)){
			Debug.Log("Moto Grand Collector");
			BxAds.GetInstance().GPUnlockAchievement("ACHIEVEMENT_ID_GRAND_COLLECTOR");
		}
	}

	/// <summary>
	/// Runs for every touch in every phase; dragging over area_rotation turns the car by the x
	/// change since the last call.
	/// </summary>
	private void OnPointerHold(Vector3 position){
		
		/* Busco el objeto tocado */
		foreach(Camera c in Camera.allCameras) {
			if( c.name == "GUI Camera" ){
				Ray ray = c.ScreenPointToRay(position);
				RaycastHit hit = new RaycastHit();
				if (Physics.Raycast(ray, out hit, 10f, Layer.value))
				{
					GameObject obj = hit.transform.gameObject;
					switch(obj.name){
                        case "area_rotation":
                            rotateCar(position.x);
                            rotateAreaTouched = true;
                            break;

						default:
							break;
					}
				}
			}
		}
		// Updated after rotating, so the next frame's delta is measured from this position.
		_lastX = position.x;
	}
	
	/// <summary>
	/// Called on touch move: if the finger has left the pressed button, its release animation is
	/// played and the press is forgotten.
	/// </summary>
	private void OnPointer(Vector3 position){
		foreach(Camera c in Camera.allCameras) {
			if( c.name == "GUI Camera" ){
				Ray ray = c.ScreenPointToRay(position);
				RaycastHit hit = new RaycastHit();
				// Any move clears the upgrade guard, so a drag re-enables upgrade presses.
				_animandoBoton = false;
				if (Physics.Raycast(ray, out hit, 10f))
				{
					GameObject obj = hit.transform.gameObject;
					// Compares the hit collider's parent name with the stored pressed object; the
					// button is then found again by name with GameObject.Find.
					if( (_ObjectPressed != null) && (obj.transform.parent.name != _ObjectPressed.name) ){
						GameObject resource = GameObject.Find(_ObjectPressed.name);
						_TimerInvoke = resource.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						_ObjectPressed = null;
					}
				}
				else{
					// The ray hit nothing, so the finger is off every button and the pressed one
					// is reset.
					if( _ObjectPressed != null ){
						GameObject resource = GameObject.Find(_ObjectPressed.name);
						_TimerInvoke = resource.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						_ObjectPressed = null;
					}
				}
			}
		}
	}

	private void leerTouch(){
		// Escape, the Android back key, loads the main menu at once with no button animation.
		if (Input.GetKeyDown (	KeyCode.Escape	)) {
			Application.LoadLevel("SceneMainMenu");
		}
		
		foreach (Touch touch in Input.touches){
			
			// Only x and y are copied; z stays 0 for ScreenPointToRay.
			Vector3 touchPosition = Vector3.zero;
			touchPosition.x = touch.position.x;
			touchPosition.y = touch.position.y;
			
			// Stationary and Canceled touches reach only OnPointerHold.
			if (touch.phase == TouchPhase.Began) {
				OnPointerDown (touchPosition);
			} else if (touch.phase == TouchPhase.Ended) {
				OnPointerUp (touchPosition);
			} else if (touch.phase == TouchPhase.Moved) {
				OnPointer (touchPosition);
			}
			
			OnPointerHold(touchPosition);
		}
	}
	
	/* Force the car to rotate */
	private void rotateCar(){
		// The base's angle is the single source: it is written to both car and base so they turn
		// together.
		Vector3 _rotation = _base.rotation.eulerAngles;
		// Spins at 5 degrees per second regardless of frame rate.
		_rotation.y += 5.0f * Time.deltaTime;
		_selectedCar.transform.rotation = Quaternion.Euler(_rotation);
		_base.rotation = Quaternion.Euler(_rotation);
	}
	
	/* Force the car to rotate */
	private void rotateCar(float pPointX){
		Vector3 _rotation = _base.rotation.eulerAngles;
        // Half a degree per pixel: moving the finger 10 px left (_lastX 110, x 100) adds 5
        // degrees; moving right turns the other way.
        _rotation.y += (_lastX - pPointX) * 0.5f;
		_selectedCar.transform.rotation = Quaternion.Euler(_rotation);
		_base.rotation = Quaternion.Euler(_rotation);
	}
	
	/* Instanciar el player car con la seleccion del tipo */
	private void instantiatePlayerCar(){
		/* Me fijo si hay un auto instanciado */
		if (_selectedCar != null) {
			// Only one car exists at a time; the previous one is destroyed before the new one
			// spawns.
			Destroy(_selectedCar);
		}

		/* Instancio el player car */
		_selectedCar = Instantiate (GameObject.FindWithTag ("PrefabsList").GetComponent<PrefabsList> ().getPlayerCar (_selectedCarType), new Vector3 (0, 2, 0), new Quaternion (0, 0, 0, 0)) as GameObject;

        // Car and base restart at yaw 220; the base is found by the name "Base" here, while
        // rotateCar uses _base.
        _selectedCar.transform.rotation = Quaternion.Euler(5, 220, 5);
        GameObject.Find("Base").transform.rotation = Quaternion.Euler(0, 220, 0);

        // The car spawns at y 2 and is pushed down onto the base; Update pins x and z at 0, so
        // only height changes.
        _selectedCar.rigidbody.velocity = new Vector3(0,-10f,0);

		/* Remuevo el Audio Listener */
		Destroy (_selectedCar.GetComponent<AudioListener> ());
		
		/* Muestro la info */
		showCarInfo ();
	}
	
	/// <summary>
	/// Reads the saved color index for this car type, adds one and asks CarController to apply it;
	/// the new index is saved only when setPlayerColor returns true, so an index it rejects leaves
	/// the saved color as it was.
	/// </summary>
	private void showNextColor(){
		CarController _carController = _selectedCar.GetComponent<CarController>();
		
		/* Obtengo el proximo color */
		int _carColor = Configuration.Instance.getPlayerCarColor(_carController.getCarType()) + 1;
		
		/* Si se pudo aplicar, lo guardo */
		if (_carController.setPlayerColor(_carColor)){
			Configuration.Instance.setPlayerCarColor(_carController.getCarType(), _carColor);
		}
	}
	
	/// <summary>
	/// Same as showNextColor with the index lowered by one.
	/// </summary>
	private void showPrevColor(){
		CarController _carController = _selectedCar.GetComponent<CarController>();
		
		/* Obtengo el color anterior */
		int _carColor = Configuration.Instance.getPlayerCarColor(_carController.getCarType()) - 1;
		
		/* Si se pudo aplicar, lo guardo */
		if (_carController.setPlayerColor(_carColor)){
			Configuration.Instance.setPlayerCarColor(_carController.getCarType(), _carColor);
		}
	}
	
	private void showNextCar(){
        Index++;
        // Wraps from the last entry, index 6, back to 0.
        if (Index == _orderCarType.Length) {
            Index = 0;
        }

        _selectedCarType = _orderCarType[Index];
        instantiatePlayerCar();
    }

    private void showPrevCar(){
        Index--;

        // Wraps from 0 to the last entry, index 6.
        if (Index == -1) {
            Index = (_orderCarType.Length-1);
        }

        _selectedCarType = _orderCarType[Index];
        instantiatePlayerCar();
    }

	public void showCarInfo(){
		CarController _carController = _selectedCar.GetComponent<CarController>();
		// Upgrades are loaded first so the level getters below reflect bought upgrades.
		_carController.loadUpgrades ();
		
		// Speed bar values are scaled by wheel radius times 1.5; with a radius of 0.4 the level,
		// max and next values are each multiplied by 0.6.
		float constante = _carController.getWheelRadius () * 1.5f;
		
		
		_levelSpeed.setLevel (_carController.engine.getLevel()*constante, _carController.engine.getMaxLevel()*constante, _carController.engine.getNextLevel()*constante);
		_levelBrake.setLevel (_carController.breakSystem.getLevel(), _carController.breakSystem.getMaxLevel(), _carController.breakSystem.getNextLevel());
		_levelHandling.setLevel (_carController.handling.getLevel(), _carController.handling.getMaxLevel(), _carController.handling.getNextLevel());
		TicketCar carTicket = Store.Instance.FindCarTicket (_selectedCarType);
		
		/* Si la cantidad es mayor a 0 quiere decir que lo tengo */
		bool carOk = carTicket.Quantity > 0;
		// Ownership decides the panel: owned cars show play and the upgrade buttons, unowned cars
		// show the buy panel.
		btn_play.SetActive(carOk);
		Ob_buy.SetActive(!carOk);
		btn_engine.SetActive(carOk);
		btn_handling.SetActive(carOk);
		btn_brake.SetActive(carOk); 

		string _strCarPrice = string.Empty;
		if(!carOk )
			_strCarPrice = carTicket.getPrice.ToString("n0");
		
		
		LabelCarPrice.text = _strCarPrice;
		// Buy is enabled only when the car price is at most the coin stock.
		if (carTicket.getPrice <= Store.Instance.FindCoin().Stock) {
			btn_buy.SetActive (true);
		} else {
			btn_buy.SetActive (false);
		}
		// showUpgradeLevel can only turn upgrade buttons off, so it must run after the SetActive
		// calls above.
		showUpgradeLevel(eUpgradeType.Engine);
		showUpgradeLevel(eUpgradeType.Brake);
		showUpgradeLevel(eUpgradeType.Handling);
	}
	
	private void showUpgradeLevel(eUpgradeType pType){
		// Price label is blank once the upgrade has reached Common.cMaxUpgrade.
		TicketCarUpgrade tCarUpgrade = Store.Instance.FindUpgradeTicket (_selectedCarType, pType);
		float stock = Store.Instance.FindCoin ().Stock;
		
		string tmpStrUpgradePrice = string.Empty;
		if (tCarUpgrade.upgradeLevel < Common.cMaxUpgrade) {
			tmpStrUpgradePrice = tCarUpgrade.actualPrice.ToString("n0");
		}
		
		switch (pType) {
		case eUpgradeType.Engine:
			LabelUpgradeEnginePrice.text = tmpStrUpgradePrice;
			break;
		case eUpgradeType.Brake:
			this.LabelUpgradeBrakePrice.text = tmpStrUpgradePrice;
			break;
		case eUpgradeType.Handling:
			this.LabelUpgradeHandlingPrice.text = tmpStrUpgradePrice;
			break;
		}		
		
		/* Si el nivel llego a 3 o no alcanza el dinero, no se puede comprar la mejora */
		if (tCarUpgrade.upgradeLevel >= Common.cMaxUpgrade || tCarUpgrade.actualPrice > stock) {
			// Hides the button when the upgrade is maxed or costs more than the coins; it never
			// turns a button on.
			switch (pType) {
			case eUpgradeType.Engine:
				btn_engine.SetActive (false);
				break;
			case eUpgradeType.Brake:
				btn_brake.SetActive (false);
				break;
			case eUpgradeType.Handling:
				btn_handling.SetActive (false);
				break;
			}
		} 
	}
	
	/// <summary>
	/// The purchase event is sent before the ownership check, so it is logged even for a car
	/// already owned.
	/// </summary>
	private void buyCar(){
		TicketCar carTicket = Store.Instance.FindCarTicket (_selectedCarType);
		//Manda el evento
		BxAds.GetInstance().SaveEvent("CarSelection","CompraMoto",_selectedCarType.ToString(),_selectedCarType.ToString());
		
		/* Si la cantidad es 0 quiere decir aun no tengo el car */
		if (carTicket.Quantity == 0) {
			// Buys only when none is owned, then refreshes the info panel and the money label.
			Store.Instance.buyCar(carTicket);
			showCarInfo ();
			
			/* Muestro la cantidad total de dinero */
			LabelMoney.text = Store.Instance.FindCoin().Stock.ToString("n0");
		}
	}
	
	private void buyUpgrade(eUpgradeType pType){
		TicketCarUpgrade carUpgrade = Store.Instance.FindUpgradeTicket (_selectedCarType, pType);
		
		/* Si el nivel es menor a 3 entonces lo puedo comprar */
		if (carUpgrade.upgradeLevel < Common.cMaxUpgrade) {
			Store.Instance.buyCarUpgrade(carUpgrade);
			showCarInfo ();
			
			/* Muestro la cantidad total de dinero */
			LabelMoney.text = Store.Instance.FindCoin().Stock.ToString("n0");
		} 


		/* Check sobre si son todas del mismo tipo */
		TicketCarUpgrade tCarUpgradeBrake = Store.Instance.FindUpgradeTicket (_selectedCarType, eUpgradeType.Brake);
		TicketCarUpgrade tCarUpgradeEngine = Store.Instance.FindUpgradeTicket (_selectedCarType, eUpgradeType.Engine);
		TicketCarUpgrade tCarUpgradeHandling = Store.Instance.FindUpgradeTicket (_selectedCarType, eUpgradeType.Handling);
		
		// The event fires whenever all three upgrades are at max after this call, including when
		// they already were.
		if(tCarUpgradeBrake.upgradeLevel == Common.cMaxUpgrade && tCarUpgradeEngine.upgradeLevel == Common.cMaxUpgrade && tCarUpgradeHandling.upgradeLevel == Common.cMaxUpgrade)
		{
			//Manda el evento
			BxAds.GetInstance().SaveEvent("CarSelection","BuyAllUpgrade",_selectedCarType.ToString(),_selectedCarType.ToString());
		}
	}
}
