/*
 * Runs the store screen. Start scales the GUI and hides the purchase buttons for tickets already
 * bought. It shows the coin balance and hooks a handler for restored purchases. Each frame
 * leerTouch turns touches into press, release and drag calls, and each of these casts a ray from
 * the camera named "GUI Camera". A press starts a button's press animation. A release plays the
 * end animation and then Invokes the matching go* method by name after the delay that animation
 * returns. Purchase callbacks from the Market store hide the buttons that no longer apply and
 * refresh the balance.
 */
using UnityEngine;
using Market;
public class GuiStore : MonoBehaviour
{
	[SerializeField]
	private LayerMask Layer;
	
	[SerializeField]
	private GameObject _btn_removeads;
	[SerializeField]
	private GameObject _btn_unlockall;
	[SerializeField]
	private GameObject _btn_fullVersion;
	[SerializeField]
	private GameObject _btn_restoreTransactions;

	[SerializeField]
	private TextMesh _labelMoney;	
	
	/// <summary>
	/// Holds the duration that ButtonEffect returns. OnPointerUp uses it as the Invoke delay, so
	/// the release animation finishes before the action runs.
	/// </summary>
	private float _TimerInvoke;
	
	[SerializeField]
	private GameObject _button_Back;
	[SerializeField]
	private GameObject _button_Buy1;
	[SerializeField]
	private GameObject _button_Buy2;
	[SerializeField]
	private GameObject _button_Buy3;
	[SerializeField]
	private GameObject _button_Buy4;
	[SerializeField]
	private GameObject _button_FullVersion;
	[SerializeField]
	private GameObject _button_RemoveAds;
	[SerializeField]
	private GameObject _button_RestoreTrans;
	[SerializeField]
	private GameObject _button_UnlockAll;
	
	/// <summary>
	/// Parent of the collider hit on press. It is set for any hit on Layer, even one that matches
	/// no case. OnPointer checks it to release the animation once the finger leaves that object.
	/// </summary>
	private GameObject _ObjectPressed;

	// Use this for initialization
	void Start ()
    {		
		// Scales only X and Y by the Configuration factors and keeps Z at 1.
		transform.localScale = new Vector3(Configuration.Instance.getScaleXFactor (), Configuration.Instance.getScaleYFactor (), 1);        
        
		Ticket ticketRemoveAds = Store.Instance.FindTicket("removeads");
		_btn_removeads.SetActive (!ticketRemoveAds.IsBought ());

		Ticket ticketUnlockAll = Store.Instance.FindTicket("unlockall");
		_btn_unlockall.SetActive(!ticketUnlockAll.IsBought());
		
		// The full-version button shows only while neither ticket has been bought. Buying either
		// one hides it.
		_btn_fullVersion.SetActive (!ticketRemoveAds.IsBought() && !ticketUnlockAll.IsBought());
        
		// "n0" formats the stock with group separators and no decimals, so 125000 shows as
		// "125,000" in an English culture.
		_labelMoney.text = Store.Instance.FindCoin().Stock.ToString("n0");
        // Restore-transactions starts hidden no matter what is bought.
        _btn_restoreTransactions.SetActive(false);

        listenRestoreTransactionsSuccess();

	}
	
	// Update is called once per frame
	void Update ()
	{		
		leerTouch();
	}
	
	void buyUnlockAllSuccess( ITransaction transaction ) 
	{
		Debug.Log("UnlockAll success");
		
		_btn_removeads.SetActive (false);
		_btn_unlockall.SetActive(false);
		_btn_fullVersion.SetActive (false);
		
	}
	
	void buyRemoveAdsSuccess( ITransaction transaction )
	{
		Debug.Log("remove ads success");
		
		_btn_removeads.SetActive (false);
		
		_btn_fullVersion.SetActive (false);
	}
	
	void buyCoinsSuccess( ITransaction transaction )
	{
		Debug.Log("buy coins success");
		_labelMoney.text = Store.Instance.FindCoin().Stock.ToString("n0");	
		// Detaches this handler from the transaction's Success event, so it runs once for that
		// transaction.
		transaction.Success -= buyCoinsSuccess;		
		_btn_removeads.SetActive (false);

	}

    void listenRestoreTransactionsSuccess()
    {
        Debug.Log("restoreTransactionsSuccess");
        // Every Start adds a new handler. After a restore it reads both tickets from the store
        // again and shows only the buttons still unbought. It does not change the full-version
        // button.
        Store.Instance.restoreTransactionSucceded += () =>
        {
            _btn_removeads.SetActive(!Market.Store.Instance.FindTicket("removeads").IsBought());
            _btn_unlockall.SetActive(!Market.Store.Instance.FindTicket("unlockall").IsBought());
        };

    }

	void OnPointerDown (Vector3 position)
	{		
		// The event sometimes does not contain a camera, so check for the true camera that raises rays 
		foreach(Camera cam in Camera.allCameras)
		{
		
			// Only a camera with this exact name casts rays. If there is none, touches do nothing.
			if(cam.name == "GUI Camera")
			{
				// Deep copy the position
				Vector3 p = new Vector3(position.x, position.y, position.z);
				
				Ray ray = cam.ScreenPointToRay(p);
				RaycastHit hitInfo = new RaycastHit();
				// The ray reaches 10 units and hits only colliders on Layer.
				bool hit = Physics.Raycast(ray, out hitInfo, 10.0f, Layer);
				if (hit)
				{
					GameObject gameObject = hitInfo.transform.gameObject;
					_ObjectPressed = gameObject.transform.parent.gameObject;
					// The collider's own name picks the case, while the animation runs on the
					// serialized button object.
					switch(gameObject.name)
					{
						
						case "btn_buy1":
						_TimerInvoke = _button_Buy1.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
						break;
						case "btn_buy2":
						_TimerInvoke = _button_Buy2.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
						break;
						case "btn_buy3":
						_TimerInvoke = _button_Buy3.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
						break;
						case "btn_buy4":
						_TimerInvoke = _button_Buy4.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
						break;
						case "btn_remove_ads":
						_TimerInvoke = _button_RemoveAds.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
						break;
						case "btn_unlock_all":
						_TimerInvoke = _button_UnlockAll.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
						break;						
						case "btn_fullVersion":
						_TimerInvoke = _button_FullVersion.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
						break;
						case "btn_restoreTransactions":
						_TimerInvoke = _button_RestoreTrans.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
						break;
						case "btn_back":
						_TimerInvoke = _button_Back.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
						break;
					
					}
				}
			}
		}
		
	}
	
	void OnPointerUp (Vector3 position)
	{
		// The event sometimes does not contain a camera, so check for the true camera that raises rays 
		foreach(Camera cam in Camera.allCameras)
		{
			
			if(cam.name == "GUI Camera")
			{
				// Deep copy the position
				Vector3 p = new Vector3(position.x, position.y, position.z);
				
				Ray ray = cam.ScreenPointToRay(p);
				RaycastHit hitInfo = new RaycastHit();
				bool hit = Physics.Raycast(ray, out hitInfo, 10.0f, Layer);
				
				if (hit)
				{
					GameObject gameObject = hitInfo.transform.gameObject;
					
					// The release acts on whatever button lies under the finger now. It does not
					// compare with _ObjectPressed, so lifting over a different button runs that
					// button's action.
					switch(gameObject.name)
					{
						
						case "btn_buy1":						
						_TimerInvoke = _button_Buy1.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						// Invoke waits for the animation time returned by setAnimacionBotonEnd, so
						// the purchase or scene change happens after the button's release
						// animation.
						Invoke("goBuy1",_TimerInvoke);
						break;
						
						case "btn_buy2":
						_TimerInvoke = _button_Buy2.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						Invoke("goBuy2",_TimerInvoke);
						break;
						
						case "btn_buy3":
						_TimerInvoke = _button_Buy3.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						Invoke("goBuy3",_TimerInvoke);
						break;
						
						case "btn_buy4":
						_TimerInvoke = _button_Buy4.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						Invoke("goBuy4",_TimerInvoke);
						break;
						
						case "btn_remove_ads":
						_TimerInvoke = _button_RemoveAds.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						Invoke("goRemoveAds",_TimerInvoke);
						break;
						
						case "btn_unlock_all":
						_TimerInvoke = _button_UnlockAll.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						Invoke("goUnlockAll",_TimerInvoke);
						break;
						
						case "btn_fullVersion":
						_TimerInvoke = _button_FullVersion.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						Invoke("goFullVersion",_TimerInvoke);
						break;

						case "btn_restoreTransactions":
						_TimerInvoke = _button_RestoreTrans.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						Invoke("goRestoreTrans",_TimerInvoke);
						break;

						case "btn_back":
						_TimerInvoke = _button_Back.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						Invoke("goBack",_TimerInvoke);
						break;
						
						
					}
				}
			}
		}	
	}
	void OnPointer (Vector3 position)
	{
		foreach(Camera cam in Camera.allCameras)
		{
			
			if(cam.name == "GUI Camera")
			{
				// Deep copy the position
				Vector3 p = new Vector3(position.x, position.y, position.z);
				
				Ray ray = cam.ScreenPointToRay(p);
				RaycastHit hitInfo = new RaycastHit();
				
				// There is no layer mask here, unlike on press and release, so any collider within
				// 10 units counts as a hit.
				bool hit = Physics.Raycast (ray, out hitInfo, 10.0f);
				
				if (hit)
				{
					GameObject gameObject = hitInfo.transform.gameObject;	
					if(_ObjectPressed!=null)
					{
						// Names are compared, not references. When the finger moves onto another
						// object, the pressed button plays its end animation and the press is
						// cleared, so a later move over it does nothing.
						if(gameObject.transform.parent.name!=_ObjectPressed.name)
							{
							// GameObject.Find returns the first object with that name, so pressed
							// button names must be unique in the scene.
							_TimerInvoke = GameObject.Find(_ObjectPressed.name).GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);	
							_ObjectPressed = null;
							}
					}	
					
				}
				else
				{
				//mira a ver si ha pulsado un boton
					if(_ObjectPressed!=null)
					{
					// Nothing is under the finger, so any pending press is cancelled the same way.
					_TimerInvoke = GameObject.Find(_ObjectPressed.name).GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
					_ObjectPressed=null;
					}


				}
			}
		}
	}
	
	void goBack ()
	{			
		Application.LoadLevel("SceneCarSelection");
	}
	
	
	void goBuy1 ()
	{
		// The product id and the value go to the Market store. buyCoinsSuccess runs only if the
		// purchase succeeds.
		Store.Instance.BuyCoins("coins1",50000,buyCoinsSuccess);
	}
	
	void goBuy2 ()
	{	
		Store.Instance.BuyCoins("coins2",125000.0f,buyCoinsSuccess);
	}
	
	void goBuy3 ()
	{		
		Store.Instance.BuyCoins("coins3",275000.0f,buyCoinsSuccess);
	}
	
	void goBuy4 ()
	{	
		Store.Instance.BuyCoins("coins4",450000.0f,buyCoinsSuccess);
	}
	
	void goRemoveAds ()
	{	
		// On success buyRemoveAdsSuccess hides the remove-ads and full-version buttons.
		Store.Instance.buyRemoveAds(buyRemoveAdsSuccess);
	}
	
	void goUnlockAll()
	{
		Store.Instance.BuyUnlockAll(buyUnlockAllSuccess);
	}
	
	void goFullVersion ()
	{	
		// Opens the full version's listing with Application.OpenURL. This leaves the app rather
		// than buying inside it.
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.quaroteclimited.racethetrafficmotofull");
	}
	
	void goRestoreTrans ()
	{	
		// Results arrive through the restoreTransactionSucceded handler hooked in Start.
		Store.Instance.restoreTransactions();
		
	}
	
	void leerTouch()
	{
		
		// Escape, which Unity also reports for the Android back button, leaves at once with no
		// button animation.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevel("SceneCarSelection");
		}
		// Every active touch is handled in the same frame. Z stays 0, and Stationary and Canceled
		// touches are ignored, so a canceled touch leaves _ObjectPressed set.
		foreach (Touch thisTouch in Input.touches)
		{
			Vector3 v = Vector3.zero;
			v.x = thisTouch.position.x;
			v.y = thisTouch.position.y;
			if(thisTouch.phase == TouchPhase.Began)
			{
				OnPointerDown(v);
			}
			else if (thisTouch.phase == TouchPhase.Ended)
			{
				OnPointerUp(v);
			}
			else if (thisTouch.phase == TouchPhase.Moved)
			{
				OnPointer(v);
			}
			
		}
	}
}
