/*
 * Runs the end-of-game screen. Start saves the player's game info, registers this object as a
 * BxAds listener, and requests the win or lose ad, keeping the button bar hidden until that ad's
 * close callback shows it. Touches are raycast from the "GUI Camera" against Layer. A press plays
 * the ButtonEffect animation, and a release invokes restart, menu, the remove-ads purchase or the
 * rewarded ad once the animation time has passed. While the reward popup is visible, only a tap on
 * the popup is handled, and it closes the popup. The listener is removed in OnDestroy.
 */
using UnityEngine;

public class GuiEndGame : MonoBehaviour, IBXListener
{
	[SerializeField] private LayerMask Layer;
	[SerializeField] private GameObject _btn_removeads;
	[SerializeField] private GameObject _btn_adsReward;
	[SerializeField] private GameObject _Popup_Reward;
	[SerializeField] private TextMesh Text_Popup_Reward;
	/// <summary>
	/// Coin amount handed to BxAds before a rewarded ad is shown, and the amount displayed in the
	/// popup.
	/// </summary>
	[SerializeField] private int _CoinsRewards;
	[SerializeField] private GameObject _Botonera;
	private Camera _guiCamera;
	private Game _game;
	
	private GameObject _ObjectPressed;
	private float _TimerInvoke;
	[SerializeField] private GameObject _button_Menu;
	[SerializeField] private GameObject _button_RemoveAds;
	[SerializeField] private GameObject _button_Rewards;
	[SerializeField] private GameObject _button_Restart;
	
	bool touched;
	
	
	void Start ()
	{
		_Popup_Reward.SetActive(false);
		this.transform.localScale = new Vector3(Configuration.Instance.getScaleXFactor(), Configuration.Instance.getScaleYFactor(), 1.0f);
		
		touched = false;
		// Hides the remove-ads button once the "removeads" ticket has been bought.
		Market.Ticket ticket = Market.Store.Instance.FindTicket("removeads");
		_btn_removeads.SetActive(!ticket.IsBought());
		
		_game = GameObject.Find("Game").GetComponent<Game>();
		
		_Botonera.SetActive(false);
		
		_game.SavePlayerGameInfo();
		BxAds.GetInstance().AddListener(this);
		
		// Only a won race calls OnWin; a lost race, or any other mode, calls OnLose after 0.5 s.
		if(_game.GameMode == eGameMode.Race)
		{
			if(_game.getPlayerWinRace() == true)
			{
				BxAds.GetInstance().OnWin();
			}
			else
			{
				Invoke("ConDelayOnLose",0.5f);
			}
		}
		else
		{
			Invoke("ConDelayOnLose",0.5f);
		}
		
		// Keeps the last camera named "GUI Camera" and places this screen 2 units further along Z
		// from it.
		foreach( Camera c in Camera.allCameras )
		{
			if (c.name == "GUI Camera")
			{
				_guiCamera = c;
			}
		}
		this.transform.position = new Vector3(_guiCamera.transform.position.x,_guiCamera.transform.position.y,_guiCamera.transform.position.z + 2);
		
		if(BxAds.GetInstance().IsRewardedAdAvailableToShow())
		{
			_btn_adsReward.SetActive(true);
		}
		else
		{
			// With no rewarded ad available, the remove-ads button moves to X 0 and sits alone.
			_btn_removeads.transform.position = new Vector3(0,_btn_removeads.transform.position.y,_btn_removeads.transform.position.z);
			_btn_adsReward.SetActive(false);
		}
	}
	
	private void ConDelayOnLose()
	{
		BxAds.GetInstance().OnLose(false);
	}
	
	
	void Update ()
	{
		leerTouch();	
	}
	
	void OnDestroy()
	{
		BxAds.GetInstance().RemoveListener(this);
	}
	
	/// <summary>
	/// Called when the win or lose ad closes; it reveals the buttons.
	/// </summary>
	private void ActivarBotones()
	{
		_Botonera.SetActive(true);	
	}
	
	/// <summary>
	/// Success callback passed to the purchase in goRemoveAds.
	/// </summary>
	private void buySuccess(Market.ITransaction transaction) {
		Debug.Log("remove ads success");
		_btn_removeads.SetActive(false);
	}
	
	private void BtnRestart(bool b){
		_game.GetComponent<Game>().init();
	}
	
	private void OnPointerDown(Vector3 position) 
	{
		touched = false;
		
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
					_ObjectPressed = r.transform.parent.gameObject;
					
					// While the popup is open, the other buttons ignore input.
					if(_Popup_Reward.activeInHierarchy == true)
					{
						if(r.name == "popup-reward")
						{
							_Popup_Reward.SetActive(false);
						}
					}
					else
					{
						switch(r.name)
						{
						case "btn_restart":
							_TimerInvoke = _button_Restart.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
							break;
							
						case "btn_mainmenu":
							_TimerInvoke = _button_Menu.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
							break;
							
						case "btn_removeads":
							_TimerInvoke = _button_RemoveAds.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
							break;
							
						case "btn_AdsReward":
							_TimerInvoke = _button_Rewards.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
							break;
							
						}
					}
				}
			}
		}
		
	}
	
	private void OnPointerUp(Vector3 position) {
		touched = false;
		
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
					_ObjectPressed = r.transform.parent.gameObject;
					
					if(_Popup_Reward.activeInHierarchy == true)
					{
						if(r.name == "popup-reward")
						{
							_Popup_Reward.SetActive(false);
						}
					}
					else
					{
						switch(r.name)
						{
						case "btn_restart":
							_TimerInvoke = _button_Restart.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
							Invoke ("goRestart",_TimerInvoke);
							break;
							
						case "btn_mainmenu":
							_TimerInvoke = _button_Menu.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
							Invoke ("goMenu",_TimerInvoke);
							break;
							
						case "btn_removeads":
							_TimerInvoke = _button_RemoveAds.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
							Invoke ("goRemoveAds",_TimerInvoke);
							break;
							
						case "btn_AdsReward":
							_TimerInvoke = _button_Rewards.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
							Invoke ("goAdsReward",_TimerInvoke);
							break;
	
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Handles moving touches. It releases the pressed button once the finger leaves it, using a
	/// ray that is not limited to Layer.
	/// </summary>
	private void OnPointer(Vector3 position) {
		
		
		foreach( Camera c in Camera.allCameras )
		{
			if (c.name == "GUI Camera")
			{
				// Make a ray.
				Ray ray = c.ScreenPointToRay(position);
				RaycastHit hit = new RaycastHit();
				
				bool isHit = Physics.Raycast(ray, out hit, 10.0f);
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
	
	private void goRestart()
	{
		_game.GetComponent<Game>().init();
	}
	
	private void goMenu()
	{
		_game.setMusic(false);
		Application.LoadLevel("SceneCarSelection");
	}
	
	private void goRemoveAds()
	{
		Market.Store.Instance.buyRemoveAds(buySuccess);
	}
	
	private void goAdsReward()
	{
		CoinsRewards();
	}
	
	/// <summary>
	/// Hides the button first so the reward is requested only once on this screen; the amount
	/// stored in BxAds is read back when the ad closes.
	/// </summary>
	private void CoinsRewards()
	{
		_btn_adsReward.SetActive(false);
		BxAds.GetInstance().SetAdReward(_CoinsRewards);
		BxAds.GetInstance().ShowRewardedAd();
	}

	/// <summary>
	/// Escape loads car selection directly; other touches are routed by phase, and the Stationary
	/// and Canceled phases are ignored.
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
		}
	}
	
	public void onAdLoadClosed() {

	}

	public void onAdWinClosed() {
		ActivarBotones();
	}

	public void onAdLoseClosed() {
		ActivarBotones();
	}

	public void onAdExitClosed() {

	}

	/// <summary>
	/// Credits the coins that BxAds reports, but only if the ad granted its reward; the popup
	/// displays _CoinsRewards.
	/// </summary>
	public void onAdRewardedClosed() {
		
		if(BxAds.GetInstance().IsAdRewardAvailable())
		{
			Text_Popup_Reward.text = _CoinsRewards.ToString();
			_Popup_Reward.SetActive(true);
			Market.Store.Instance.Give(Market.Store.Instance.FindCoin(), BxAds.GetInstance().GetAdReward());
		}
	}
}
