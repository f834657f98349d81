/*
 * Runs the main menu. It scales itself to the screen, shows or removes the store, rate and
 * leaderboard buttons, and turns touches into button presses. Each frame leerTouch reads the back
 * key and the touches. A touch that begins starts the hit button's press animation and stores its
 * parent in _ObjectPressed, and a move away from it ends the animation. A release ends the
 * animation and uses Invoke to run the matching go method after the delay ButtonEffect returns.
 * Start registers the menu as a BxAds listener and OnDestroy removes it, so a closed exit ad can
 * quit the app.
 */
using UnityEngine;

public class GuiMainMenu : MonoBehaviour, IBXListener
{
	[SerializeField] private GameObject GuiInGameOptionsType;
	private GameObject _guiInGameOptions;
	
	[SerializeField] private GameObject _btn_removeads;
	[SerializeField] private GameObject _btn_Leaderboard;
	[SerializeField] private GameObject _btn_Share;
	[SerializeField] private GameObject _btn_Rate;
	[SerializeField] private GameObject _btn_Removeads;
	[SerializeField] private GameObject _btn_Play;
	[SerializeField] private GameObject _btn_Option;
	[SerializeField] private GameObject _btn_Help;
	[SerializeField] private GameObject _btn_Achivements;
	[SerializeField] private GameObject _Sprite_Help;
	[SerializeField] private Sprite[] _ImagenesTutorial;
	/// <summary>
	/// Parent of the object hit when a touch began. OnPointer compares later hits against its name
	/// and clears it once the finger leaves.
	/// </summary>
	private GameObject _ObjectPressed;
	[SerializeField] private GameObject _btn_rate;
	/// <summary>
	/// Delay in seconds returned by ButtonEffect. OnPointerUp passes it to Invoke so the action
	/// starts after the animation.
	/// </summary>
	private float _TimerInvoke;

	void Start()
	{	
		// Scales the whole menu by the configured X and Y factors and keeps Z at 1.
		transform.localScale = new Vector3(Configuration.Instance.getScaleXFactor(),Configuration.Instance.getScaleYFactor(),1);
		
		// Without a LeaderBoard object the leaderboard button is destroyed, because goLeaderboard
		// looks that object up by name.
		if ( GameObject.Find("LeaderBoard") == null ) {
			Destroy ( GameObject.Find("btn_leaderboard") );	
		}
		
		Market.Ticket tk = Market.Store.Instance.FindTicket("removeads");
		
		// The remove-ads button is visible only while the removeads ticket is not bought, and
		// buySuccess hides it after a purchase.
		_btn_removeads.SetActive(!tk.IsBought());

		_btn_rate.SetActive( BxAds.GetInstance().ShowRate() );
				
		BxAds.GetInstance().ShowGooglePlus();
		
		// The flag is set before GPGLogin, so the sign-in runs on the first visit only and later
		// menus skip it.
		if ( ! Configuration.Instance.getLoginLeaderboardShowed() ) {
			Configuration.Instance.setLoginLeaderboardShowed();
			BxAds.GetInstance().GPGLogin();
		}

		BxAds.GetInstance().AddListener(this);
	}
	
	void Update()
	{
		leerTouch();
	}
	
	private void setCoins()
	{ 		
   		// Gives 500000 of the store's coin, then saves the store so the amount persists.
   		Market.Store.Instance.Give ( Market.Store.Instance.FindCoin(), Mathf.Floor(500000) );
		Market.Store.Instance.Save();
	}
	
	/// <summary>
	/// Callback handed to buyRemoveAds. It hides the remove-ads button once the purchase succeeds.
	/// </summary>
	private void buySuccess ( Market.ITransaction transaction )
	{
		Debug.Log("remove ads success");
		_btn_removeads.SetActive(false);
	}
	
	/// <summary>
	/// Casts a ray of length 10 only from the camera named GUI Camera. The hit object's parent
	/// becomes _ObjectPressed even when no case matches, and the hit object's name picks which
	/// button animates.
	/// </summary>
	private void OnPointerDown(Vector3 position)
	{
		foreach (Camera cam in Camera.allCameras) {
			if (cam.name == "GUI Camera") {
				Ray camRay 			= cam.ScreenPointToRay(position);
				RaycastHit camHit 	= new RaycastHit();
				bool Contact 		= Physics.Raycast(camRay, out camHit, 10);
				if (Contact) {
					GameObject theObjectHit		= camHit.transform.gameObject;
					_ObjectPressed = theObjectHit.transform.parent.gameObject;
					switch ( theObjectHit.name ) {
					case "btn_play":
						_TimerInvoke = _btn_Play.gameObject.GetComponent<ButtonEffect> ().setAnimacionBoton(true);
						break;
					case "btn_options":
						_TimerInvoke = _btn_Option.gameObject.GetComponent<ButtonEffect> ().setAnimacionBoton(true);
						break;
					case "btn_leaderboard":
						_TimerInvoke = _btn_Leaderboard.gameObject.GetComponent<ButtonEffect> ().setAnimacionBoton(true);
						break;
					case "btn_rate":
						_TimerInvoke = _btn_Rate.gameObject.GetComponent<ButtonEffect> ().setAnimacionBoton(true);
						break;
					case "btn_share":
						_TimerInvoke = _btn_Share.gameObject.GetComponent<ButtonEffect> ().setAnimacionBoton(true);
						break;
					case "btn_removeads":
						_TimerInvoke = _btn_Removeads.gameObject.GetComponent<ButtonEffect> ().setAnimacionBoton(true);
						break;
					case "btn_help":
						_TimerInvoke = _btn_Help.gameObject.GetComponent<ButtonEffect> ().setAnimacionBoton(true);
						break;
						case "btn_Achivements":
							_TimerInvoke = _btn_Achivements.gameObject.GetComponent<ButtonEffect> ().setAnimacionBoton(true);
						break;
					}						
				}
			}
		}	
	}
	
	/// <summary>
	/// Uses the same ray test as a press. A release on Sprite_Help closes the tutorial and shows
	/// the Google Plus button again. A release on a button ends its animation and schedules its
	/// action, and a release on nothing named starts no action.
	/// </summary>
	private void OnPointerUp(Vector3 position)
	{
		foreach (Camera cam in Camera.allCameras) {
			if (cam.name == "GUI Camera") {
				Ray camRay 			= cam.ScreenPointToRay(position);
				RaycastHit camHit 	= new RaycastHit();
				bool Contact 		= Physics.Raycast(camRay, out camHit, 10);
				if (Contact) {
					GameObject theObjectHit		= camHit.transform.gameObject;
					switch ( theObjectHit.name ) {
					case "Sprite_Help":
						_Sprite_Help.SetActive(false);
						BxAds.GetInstance().ShowGooglePlus();
						break;							
					case "btn_play":
						_TimerInvoke =  _btn_Play.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						// Invoke looks the method up by this string, so renaming goPlay means
						// changing the string too.
						Invoke ("goPlay", _TimerInvoke);
						break;
					case "btn_options":
						_TimerInvoke =  _btn_Option.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						Invoke ("goOption", _TimerInvoke);
						break;
					case "btn_leaderboard":
						_TimerInvoke =  _btn_Leaderboard.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						Invoke ("goLeaderboard", _TimerInvoke);
						break;
					case "btn_rate":
						_TimerInvoke =  _btn_Rate.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						Invoke ("goRate", _TimerInvoke);
						break;
					case "btn_share":
						_TimerInvoke =  _btn_Share.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						Invoke ("goShare", _TimerInvoke);
						break;
					case "btn_removeads":
						_TimerInvoke =  _btn_Removeads.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						Invoke ("goRemoveads", _TimerInvoke);
						break;
					case "btn_help":
						_TimerInvoke = _btn_Help.gameObject.GetComponent<ButtonEffect> ().setAnimacionBotonEnd(true);
						Invoke ("goHelp", _TimerInvoke);
						break;
					case "btn_Achivements":
						_TimerInvoke = _btn_Achivements.gameObject.GetComponent<ButtonEffect> ().setAnimacionBotonEnd(true);
						Invoke ("goAchivements", _TimerInvoke);
						break;
					}
				}
			}
		}		
	}
	
	/// <summary>
	/// Runs while a finger moves. If the hit object's parent has a different name from the pressed
	/// button, or nothing is hit, the button's animation is ended and _ObjectPressed is cleared.
	/// </summary>
	private void OnPointer(Vector3 position)
	{
		foreach (Camera cam in Camera.allCameras) {
			if (cam.name == "GUI Camera") {
				Ray camRay 			= cam.ScreenPointToRay(position);
				RaycastHit camHit 	= new RaycastHit();
				bool Contact 		= Physics.Raycast(camRay, out camHit, 10);
				if (Contact) {
					GameObject theObjectHit		= camHit.transform.gameObject;
					if ( _ObjectPressed != null ){
						if ( theObjectHit.transform.parent.name != _ObjectPressed.name ) {
							// The button is found again by its stored name, so it needs a name
							// unique in the scene and a ButtonEffect component.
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
	
	private void goLeaderboard()
	{
		// Depends on the LeaderBoard object that Start checks for; without it the button that
		// leads here has been destroyed.
		GameObject.Find("LeaderBoard").GetComponent<LeaderBoard>().showLeaderBoard();
	}
	
	private void goRate()
	{
		// GetStringProperty is asked for the market_url key, with the given store link as its
		// second argument.
		BxAds.GetInstance().OnRate ( BxAds.GetInstance().GetStringProperty("market_url", "https://play.google.com/store/apps/details?id=com.examplestudio.racethetrafficmoto"));
	}
	
	private void goShare()
	{
		BxAds.GetInstance().OnShare("Hey! I'm playing Race the Traffic Moto. Get your bike and let's race!");
	}

	private void goRemoveads()
	{
		// The purchase goes through the store with buySuccess as the callback, so the button
		// changes only when that callback runs.
		Market.Store.Instance.buyRemoveAds ( buySuccess );
	}
	
	private void goPlay()
	{
		Application.LoadLevel("SceneCarSelection");
	}
	
	private void goOption()
	{
		Application.LoadLevel("SceneOptions");
	}
	
	/// <summary>
	/// Hides the Google Plus button and shows the tutorial image that matches the current control
	/// scheme. Image 0 is the default, and touch-area turning with a touch button keeps it.
	/// Accelerometer turning with a touch-area throttle picks 2, and touch-area turning with
	/// automatic acceleration picks 1. Any other combination stays at 0, and _ImagenesTutorial
	/// needs at least three entries.
	/// </summary>
	private void goHelp()
	{
		BxAds.GetInstance ().HideGooglePlus ();

		sInputMode inputMode = Configuration.Instance.getInputMode ();
		_Sprite_Help.GetComponent<SpriteRenderer>().sprite = _ImagenesTutorial[0];
		if ( inputMode.turnMode == eInputMode.turnAccelerometer && 
				inputMode.accelerateMode == eInputMode.accelerateTouchArea)  {
			_Sprite_Help.GetComponent<SpriteRenderer>().sprite = _ImagenesTutorial[2];
		}
		if ( inputMode.turnMode == eInputMode.turnTouchArea && 
				inputMode.accelerateMode == eInputMode.accelerateTouchButton )  {
			_Sprite_Help.GetComponent<SpriteRenderer>().sprite = _ImagenesTutorial[0];
		}
		if ( inputMode.turnMode == eInputMode.turnTouchArea && 
				inputMode.accelerateMode == eInputMode.accelerateAutomatic )  {
			_Sprite_Help.GetComponent<SpriteRenderer>().sprite = _ImagenesTutorial[1];
		}
		_Sprite_Help.SetActive(true);
		
	}
	
	private void goAchivements()
	{
		BxAds.GetInstance().GPShowAchievements();
	}
	
	
	/// <summary>
	/// Escape closes one layer per press: an open tutorial first, then the cross-promotion bubble,
	/// then the BxAds exit flow. Application.Quit runs directly only when there is no BxAds
	/// instance.
	/// </summary>
	private void leerTouch()
	{
		if ( Input.GetKeyDown(KeyCode.Escape) ) {
			if ( _Sprite_Help.activeSelf ) {
				_Sprite_Help.SetActive(false);
				BxAds.GetInstance ().ShowGooglePlus ();
			}
			else
			if ( BxLib.BxAds.CrossPromotion.CrossPromotionManager.GetInstance().isInBubbleMode ) {
				BxLib.BxAds.CrossPromotion.CrossPromotionManager.GetInstance ().ExitBubbleMode ();
			} else if ( BxAds.GetInstance () != null ) {
				BxAds.GetInstance ().OnExitGame (); 
			} else {
				Application.Quit ();
			}
		}
		
		// Every touch is handled on its own, and Stationary and Canceled phases are ignored.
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
	
	private void OnExitApplication ()
	{
		Application.Quit ();
	}
	
	void OnDestroy()
	{
		// Removing the listener stops BxAds from calling back into a destroyed menu.
		BxAds.GetInstance ().HideGooglePlus ();
		BxAds.GetInstance().RemoveListener(this);
	}


	public void onAdLoadClosed() { }

	public void onAdWinClosed() { }

	public void onAdLoseClosed() { }

	/// <summary>
	/// Closing the exit ad quits the application. The other ad callbacks do nothing here.
	/// </summary>
	public void onAdExitClosed() 
	{
		OnExitApplication ();		
	}

	public void onAdRewardedClosed() { }

}
