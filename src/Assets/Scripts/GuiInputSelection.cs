/*
 * Shows the input-mode choice before play, with Back and Play buttons. Each frame leerTouch sends
 * touches to down, move and up handlers that raycast from the camera named "GUI Camera" and act on
 * the hit object's name. Input-mode buttons write the turn/acceleration pair into Configuration
 * and relight their sprites, both on press and on release. Play and Back animate first; after the
 * animation's returned delay, goPlay records the choice and loads the game, while goBack and
 * Escape return to time selection.
 */
using UnityEngine;

public class GuiInputSelection : MonoBehaviour
{
    //Layers de las capas que seran usadas para que la camara GuiCamera pueda rayar y saber si hay un objeto en los botones
    [SerializeField]
    private LayerMask Layer = 0;
                
    [SerializeField]
    private GameObject _btn_back;
    [SerializeField]
    private GameObject _btn_play;

    /// <summary>
    /// Only one of these is lit at a time, matching the pair stored in Configuration.
    /// </summary>
    [SerializeField]
    private GameObject _btn_input1 = null;
    [SerializeField]
    private GameObject _btn_input2 = null;
    [SerializeField]
    private GameObject _btn_input3 = null;

    //Tiempo para invocar la animacion de boton
    float _TimerInvoke = 0;

    /// <summary>
    /// Holders of the ButtonEffect animations for the Back and Play colliders.
    /// </summary>
    [SerializeField]
    private GameObject _button_Back;
    [SerializeField]
    private GameObject _button_Play;

    /// <summary>
    /// Set on press; release leaves it as is, so only a finger move or the next press changes it.
    /// </summary>
    private GameObject _ObjectPressed = null;

    void Awake()
    {
    }


    // Use this for initialization
    void Start()
    {
        // Scales the panel and its buttons by the configured screen factors.
        transform.localScale = new Vector3(Configuration.Instance.getScaleXFactor(), Configuration.Instance.getScaleYFactor(), 1);
        //Cargar botones input
        loadBtn_modes();
    }

    // Update is called once per frame
    void Update()
    {
        /*
         * Para poder escuchar los toques y rayarlos, se hace mediante el input manager.
         * Se lee el toque, se obtiene su posicion y se activa el evento.
         * */

        leerTouch();
    }

    /// <summary>
    /// Saves the pair and redraws the buttons so the new choice shows at once.
    /// </summary>
    private void setInputMode(eInputMode turn, eInputMode acceleration)
    {
        Configuration.Instance.setTurnMode(turn);
        Configuration.Instance.setAccelerationMode(acceleration);
        loadBtn_modes();
    }

    private void loadBtn_modes()
    {
        // All sprites are cleared, then the matching one is lit; for example, turnTouchArea with
        // accelerateAutomatic lights only input3, and a pair matching none of the three leaves all
        // off.
        sInputMode nuevoInput = Configuration.Instance.getInputMode();

        BtnController btncontroller_input1 = _btn_input1.GetComponent<BtnController>();
        BtnController btncontroller_input2 = _btn_input2.GetComponent<BtnController>();
        BtnController btncontroller_input3 = _btn_input3.GetComponent<BtnController>();

        btncontroller_input1.changeSprite(false);
        btncontroller_input2.changeSprite(false);
        btncontroller_input3.changeSprite(false);

        if (nuevoInput.turnMode == eInputMode.turnAccelerometer && nuevoInput.accelerateMode == eInputMode.accelerateTouchArea)
        {
            btncontroller_input1.changeSprite(true);
        }

        if (nuevoInput.turnMode == eInputMode.turnTouchButton && nuevoInput.accelerateMode == eInputMode.accelerateTouchButton)
        {
            btncontroller_input2.changeSprite(true);
        }

        if (nuevoInput.turnMode == eInputMode.turnTouchArea && nuevoInput.accelerateMode == eInputMode.accelerateAutomatic)
        {
            btncontroller_input3.changeSprite(true);
        }
    }
    /// <summary>
    /// Unlike the in-game panel, input-mode buttons apply already on press here, so a tap applies
    /// the same mode twice, on down and again on up, with the same result.
    /// </summary>
    private void OnPointerDown(Vector3 position)
    {
        Camera[] camaras = Camera.allCameras;
        foreach (Camera cam in camaras)
        {
            if (cam.name == "GUI Camera")
            {
                Ray r = cam.ScreenPointToRay(position);

                RaycastHit hit = new RaycastHit();
                bool objectFound = Physics.Raycast(r, out hit, 10, Layer);
                if (objectFound)
                {

                    GameObject objectPressed = hit.transform.gameObject;
                    // The parent name is what OnPointer compares and passes to Find.
                    _ObjectPressed = objectPressed.transform.parent.gameObject;
                    switch (objectPressed.name)
                    {

                        case "btn_play":
                            _TimerInvoke = _button_Play.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
                            break;
                        case "btn_back":
                            _TimerInvoke = _button_Back.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
                            break;

                        case "btn_inputmode1":
                            setInputMode(eInputMode.turnAccelerometer, eInputMode.accelerateTouchArea);
                            break;

                        case "btn_inputmode2":
                            setInputMode(eInputMode.turnTouchButton, eInputMode.accelerateTouchButton);
                            break;

                        case "btn_inputmode3":
                            setInputMode(eInputMode.turnTouchArea, eInputMode.accelerateAutomatic);
                            break;

                        default:
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Play and Back are scheduled only here, on release, after the delay that the end animation
    /// returns.
    /// </summary>
    private void OnPointerUp(Vector3 position)
    {
        Camera[] camaras = Camera.allCameras;
        foreach (Camera cam in camaras)
        {
            if (cam.name == "GUI Camera")
            {
                Ray r = cam.ScreenPointToRay(position);

                RaycastHit hit = new RaycastHit();
                bool objectFound = Physics.Raycast(r, out hit, 10, Layer);
                if (objectFound)
                {

                    GameObject objectPressed = hit.transform.gameObject;

                    switch (objectPressed.name)
                    {
                       
                        case "btn_play":
                            _TimerInvoke = _button_Play.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
                            // Invoke finds goPlay by its string name, so the method name must not
                            // change.
                            Invoke("goPlay", _TimerInvoke);
                            break;
                        case "btn_back":

                            _TimerInvoke = _button_Back.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
                            Invoke("goBack", _TimerInvoke);
                            break;

                        case "btn_inputmode1":
                            setInputMode(eInputMode.turnAccelerometer, eInputMode.accelerateTouchArea);
                            break;

                        case "btn_inputmode2":
                            setInputMode(eInputMode.turnTouchButton, eInputMode.accelerateTouchButton);
                            break;

                        case "btn_inputmode3":
                            setInputMode(eInputMode.turnTouchArea, eInputMode.accelerateAutomatic);
                            break;

                        default:
                            break;
                    }
                }
            }
        }
    }


    /// <summary>
    /// Ends the pressed button's animation once, when the finger moves onto nothing or onto another
    /// button's collider; this ray ignores Layer.
    /// </summary>
    private void OnPointer(Vector3 position)
    {
        Camera[] camaras = Camera.allCameras;
        foreach (Camera cam in camaras)
        {
            if (cam.name == "GUI Camera")
            {
                Ray r = cam.ScreenPointToRay(position);

                RaycastHit hit = new RaycastHit();
                bool objectFound = Physics.Raycast(r, out hit, 10);
                if (objectFound)
                {
                    GameObject objectPressed = hit.transform.gameObject;

                    if (_ObjectPressed != null && objectPressed.transform.parent.name != _ObjectPressed.name)
                    {
                        // The button is found again by name, so duplicate names resolve to
                        // whichever object Find returns.
                        _TimerInvoke = GameObject.Find(_ObjectPressed.name).GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
                        _ObjectPressed = null;
                    }
                }
                else if (_ObjectPressed != null)
                {
                    _TimerInvoke = GameObject.Find(_ObjectPressed.name).GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
                    _ObjectPressed = null;
                }
            }
        }
    }


    /** CALL BACKS DELAY **/
    void goPlay()
    {
        // Marks the selection screen as shown before logging; the event reads the input mode
        // already stored by the button taps and passes the turn mode string twice, then loadIngame
        // starts the game.
        Configuration.Instance.setInputSelectionShowed();
        BxAds.GetInstance().SaveEvent("TimeSelection", "SelectionInput", Configuration.Instance.getInputMode().turnMode.ToString(), Configuration.Instance.getInputMode().turnMode.ToString());
        Configuration.Instance.loadIngame();
    }

    void goBack()
    {
        // Back returns to time selection, the same target as Escape.
        Application.LoadLevel("SceneTimeSelection");
    }

    private void leerTouch()
    {
        // Escape works at any time, even in the middle of a touch.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.LoadLevel("SceneTimeSelection");
        }

        // Only the Began, Ended and Moved phases are used; other phases trigger nothing.
        foreach (Touch touch in Input.touches)
        {
            Vector3 pos = Vector3.zero;
            pos.x = touch.position.x;
            pos.y = touch.position.y;
            if (touch.phase == TouchPhase.Began)
            {
                this.OnPointerDown(pos);
            }
            else if (touch.phase == TouchPhase.Ended)
            {
                this.OnPointerUp(pos);
            }
            else if (touch.phase == TouchPhase.Moved)
            {
                this.OnPointer(pos);
            }
        }
    }
}
