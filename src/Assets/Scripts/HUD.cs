/*
 * Turns touches, the Escape key and device tilt into drive commands for the player's car each
 * frame. Update clears every flag. Then, by game state, leerTouch raycasts each touch from the GUI
 * camera onto named colliders to set flags, actualizarEjes maps the flags to ejeY and ejeX in
 * -1..1, and leerAcelerometro may overwrite ejeX from tilt. The axes and nitro then go to the
 * car's inputer. Start finds the GUI camera and Game, which Update relies on.
 */
using UnityEngine;

public class HUD : MonoBehaviour
{
	[SerializeField]
	private LayerMask Layer;
	/// <summary>
	/// Steering (ejeX) and throttle (ejeY) persist across frames, so in the begin state, where only
	/// the flags are refreshed, they keep their last values.
	/// </summary>
	private float ejeX;
	private float ejeY;
	/// <summary>
	/// These are reset to false at the start of every Update, so each is true only while its input
	/// is present in that frame.
	/// </summary>
	private bool TouchAccelerate;
	private bool TouchTurnLeft;
	private bool TouchTurnRight;
	private bool TouchBrake;
	private bool TouchHorn;
	private bool TouchNitro;
	private Camera _guiCamera;
	private Game _game;
	private CarController car;
	[SerializeField]
	private GameObject Input1;
	[SerializeField]
	private GameObject Input2;
	[SerializeField]
	private GameObject Input3;
	[SerializeField]
	private GameObject _CrashGlass;
	[SerializeField]
	private GameObject _HandCamera;
	
	/// <summary>
	/// At most one layout shows, since each test needs a different turnMode; any other mode pair
	/// leaves all three hidden.
	/// </summary>
	public void init()
	{
		sInputMode inputMode = Configuration.Instance.getInputMode();
		this.Input1.SetActive(false);
		this.Input2.SetActive(false);
		this.Input3.SetActive(false);
		this._CrashGlass.SetActive(false);
		if (inputMode.turnMode == eInputMode.turnAccelerometer && inputMode.accelerateMode == eInputMode.accelerateTouchArea)
		{
			this.Input1.SetActive(true);
		}
		if (inputMode.turnMode == eInputMode.turnTouchButton && inputMode.accelerateMode == eInputMode.accelerateTouchButton)
		{
			this.Input2.SetActive(true);
		}
		if (inputMode.turnMode == eInputMode.turnTouchArea && inputMode.accelerateMode == eInputMode.accelerateAutomatic)
		{
			this.Input3.SetActive(true);
		}
	}
	
	private void Start()
	{
		base.transform.localScale = new Vector3(Configuration.Instance.getScaleXFactor(), Configuration.Instance.getScaleYFactor(), 1f);
		this.ejeX = 0f;
		this.ejeY = 0f;
		this.TouchAccelerate = false;
		this.TouchTurnLeft = false;
		this.TouchTurnRight = false;
		this.TouchBrake = false;
		this.TouchHorn = false;
		this.TouchNitro = false;
		Camera[] allCameras = Camera.allCameras;
		// If several cameras are named GUI Camera, the last one wins. Start expects one to exist,
		// since the positioning below reads its transform.
		for (int i = 0; i < allCameras.Length; i++)
		{
			Camera camera = allCameras[i];
			if (camera.name == "GUI Camera")
			{
				this._guiCamera = camera;
			}
		}
		this._game = GameObject.Find("Game").GetComponent<Game>();
		this.car = null;
		base.transform.position = new Vector3(this._guiCamera.transform.position.x, this._guiCamera.transform.position.y, this._guiCamera.transform.position.z + 2f);
		this.init();
		if (!Configuration.Instance.getCameraHandShowed())
		{
			_HandCamera.SetActive(false);
		}
		if (BxAds.GetInstance().IsBannerShowing())
		{
			Debug.Log("CON BANNER");
			GameObject.Find("BotonesSuperiores").transform.position -= new Vector3(0,1,0);
		}
	}
	
	/// <summary>
	/// Runs for touches past their Began phase, so these controls act while held. The nitro button
	/// also sets accelerate, so nitro always brings throttle with it.
	/// </summary>
	private void OnPointerHold(Vector3 position)
	{
		Ray ray = _guiCamera.ScreenPointToRay(position);
		RaycastHit hit = default(RaycastHit);
		if (Physics.Raycast(ray, out hit, 20f, this.Layer))
		{
			GameObject gameObject = hit.transform.gameObject;
			switch (gameObject.name)
			{
			case "btn_accelerate":
				this.TouchAccelerate = true;
				break;
			case "btn_brake":
				this.TouchBrake = true;
				break;
			case "area_brake":
				this.TouchBrake = true;
				break;
			case "area_accelerate":
				this.TouchAccelerate = true;
				break;
			case "btn_left":
				this.TouchTurnLeft = true;
				break;
			case "btn_right":
				this.TouchTurnRight = true;
				break;
			case "area_turn_left":
				this.TouchTurnLeft = true;
				break;
			case "area_turn_right":
				this.TouchTurnRight = true;
				break;
			case "btn_nitro":
				this.TouchAccelerate = true;
				this.TouchNitro = true;
				break;
			}
		}
	}
	
	/// <summary>
	/// Runs only on a touch's first frame, so these buttons fire once per press and holding them
	/// does nothing more.
	/// </summary>
	private void OnPointerDown(Vector3 position)
	{
		Ray ray = _guiCamera.ScreenPointToRay(position);
		RaycastHit hit = default(RaycastHit);
		if (Physics.Raycast(ray, out hit, 10f, this.Layer))
		{
			GameObject gameObject = hit.transform.gameObject;
			switch (gameObject.name)
			{
			case "btn_horn":
				this.TouchHorn = true;
				break;
			case "btn_camara":
				Configuration.Instance.setCameraHandShowed();
				GameObject.Find("Main Camera").GetComponent<CameraController>().changeCamera();
				break;
			case "btn_pause":
				this._game.setGameState(eGameState.pause);
				break;
			case "Sprite_Tutorial":
				gameObject.SetActive(false);
				Configuration.Instance.setTutorialShowed();
				break;
			}
		}
	}
	
	private bool leerTouch()
	{
		// Escape first closes a visible tutorial sprite and pauses only when there is none.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (GameObject.Find("Sprite_Tutorial") != null && GameObject.Find("Sprite_Tutorial").activeSelf)
			{
				GameObject.Find("Sprite_Tutorial").SetActive(false);
				Configuration.Instance.setTutorialShowed();
			}
			else
			{
				_game.setGameState(eGameState.pause);
			}
		}
		Touch[] touches = Input.touches;
		for (int i = 0; i < touches.Length; i++)
		{
			Touch touch = touches[i];
			Vector3 position = Vector3.zero;
			position.x = touch.position.x;
			position.y = touch.position.y;
			// Any phase other than Began, including Moved, Stationary and Ended, counts as
			// holding.
			if (touch.phase == TouchPhase.Began)
			{
				this.OnPointerDown(position);
			}
			else
			{
				this.OnPointerHold(position);
			}
		}
		// Automatic throttle is forced on unless brake was touched this frame.
		if (Configuration.Instance.getInputMode().accelerateMode == eInputMode.accelerateAutomatic && !this.TouchBrake)
		{
			this.TouchAccelerate = true;
		}
		return this.TouchAccelerate || this.TouchBrake || this.TouchTurnRight || this.TouchTurnLeft;
	}
	
	/// <summary>
	/// Keyboard or gamepad reader: vertical beyond ±0.1 and horizontal beyond ±0.05 set the same
	/// flags, e.g. vertical 0.3 sets accelerate while horizontal -0.02 sets nothing.
	/// </summary>
	private void leerEjes()
	{
		float horizontal = Input.GetAxis("Horizontal");
		float vertical = Input.GetAxis("Vertical");
		if (Input.GetKey("n"))
		{
			this.TouchNitro = true;
		}
		if (vertical > 0.1f)
		{
			this.TouchAccelerate = true;
		}
		else if (vertical < -0.1f)
		{
			this.TouchBrake = true;
		}
		if (horizontal > 0.05f)
		{
			this.TouchTurnRight = true;
		}
		else if (horizontal < -0.05f)
		{
			this.TouchTurnLeft = true;
		}
		this.actualizarEjes();
	}
	
	private bool leerAcelerometro()
	{
		if (Configuration.Instance.getInputMode().turnMode == eInputMode.turnAccelerometer)
		{
			Vector3 tilt = Vector3.zero;
			// Values within ±0.1 are a dead zone. Beyond it, tilt is tripled and then clamped to
			// ±1 by dividing by its own magnitude, e.g. 0.2 gives 0.6, and -0.4 gives -1.2, then
			// -1.
			if (Mathf.Abs(Input.acceleration.x) > 0.1f)
			{
				tilt.x = Input.acceleration.x * 3f;
			}
			else
			{
				tilt.x = 0f;
			}
			if (Mathf.Abs(tilt.x) > 1f)
			{
				tilt.x /= Mathf.Abs(tilt.x);
			}
			this.ejeX = tilt.x;
			return true;
		}
		return false;
	}
	
	private void actualizarEjes()
	{
		// Accelerate wins when both are set, just as right wins over left below.
		if (this.TouchAccelerate)
		{
			this.ejeY = 1f;
		}
		else if (this.TouchBrake)
		{
			this.ejeY = -1f;
		}
		else
		{
			this.ejeY = 0f;
		}
		// In tilt mode ejeX is left for leerAcelerometro, which Update calls after this.
		if (Configuration.Instance.getInputMode().turnMode != eInputMode.turnAccelerometer)
		{
			if (this.TouchTurnRight)
			{
				this.ejeX = 1f;
			}
			else if (this.TouchTurnLeft)
			{
				this.ejeX = -1f;
			}
			else
			{
				this.ejeX = 0f;
			}
		}
	}
	
	private void Update()
	{
		this.TouchAccelerate = false;
		this.TouchTurnLeft = false;
		this.TouchTurnRight = false;
		this.TouchBrake = false;
		this.TouchHorn = false;
		this.TouchNitro = false;
		if (!Configuration.Instance.getCameraHandShowed() && _HandCamera)
		{
			_HandCamera.SetActive(false);
		}
		if (this._game.getGameState() == eGameState.play)
		{
			this.leerTouch();
			this.actualizarEjes();
			this.leerAcelerometro();
		}
		else if (_game.getGameState() == eGameState.begin)
		{
			this.leerTouch();
		}
		else
		{
			this.ejeX = 0f;
			this.ejeY = 0f;
		}
		this.car = this._game.getPlayerCar().GetComponent<CarController>();
		if (this.car != null && this.car.getInputer() != null)
		{
			this.car.getInputer().SetAxis(this.ejeY, this.ejeX);
			if (this.TouchHorn)
			{
				this.car.getInputer().SetHorn(true);
			}
			if (this.TouchNitro)
			{
				this.car.getInputer().SetNitro(true);
			}
			else
			{
				this.car.getInputer().SetNitro(false);
			}
		}
		if (_CrashGlass.activeInHierarchy)
		{
			// Alpha drops by 0.5 per second, so glass shown at alpha 1 fades in about 2 seconds.
			// It is then hidden and its alpha reset to 1, so the next showing starts opaque.
			Color color = _CrashGlass.renderer.material.color;
			color.a -= Time.deltaTime * 0.5f;
			_CrashGlass.renderer.material.color = color;
			if (color.a < 0)
			{
				this.setCrashGlass(false);
				color.a = 1;
				_CrashGlass.renderer.material.color = color;
			}
		}
	}

	public void setCrashGlass(bool val)
	{
		_CrashGlass.SetActive(val);
	}
}
