/*
 * Runs an options panel that appears either from the main menu or over a running game; Start
 * decides which by whether an active object named "Game" exists. Each frame leerTouch turns
 * touches into down, move and up events, and each of these raycasts from the camera named "GUI
 * Camera" and acts on the hit collider's name. A press starts a button animation, and sliding off
 * the button ends it. A release ends the animation and schedules a go* callback after the returned
 * delay, or directly toggles the input mode, music or sound stored in Configuration. Restart and
 * main menu go through BxAds.OnLose, and the ad-closed callbacks then read _restartPressed to
 * choose between restarting and leaving.
 */
using System;
using UnityEngine;

public class GuiInGameOptions : MonoBehaviour, IBXListener
{
    //Layers de las capas que seran usadas para que la camara GuiCamera pueda rayar y saber si hay un objeto en los botones
    [SerializeField]
    private LayerMask Layer = 0;
                
    /// <summary>
    /// Back is shown only outside a game, and main menu, resume and restart only inside one;
    /// setMainMenuOptions switches between the two sets.
    /// </summary>
    [SerializeField]
    private GameObject _btn_back;
    [SerializeField]
    private GameObject _btn_mainmenu;
    [SerializeField]
    private GameObject _btn_resume;
    [SerializeField]
    private GameObject _btn_restart;

    /// <summary>
    /// The three input-mode buttons; loadBtn_modes lights at most one of them, the one whose
    /// turn/acceleration pair matches the stored configuration.
    /// </summary>
    [SerializeField]
    private GameObject _btn_input1 = null;
    [SerializeField]
    private GameObject _btn_input2 = null;
    [SerializeField]
    private GameObject _btn_input3 = null;

    /// <summary>
    /// Their sprites mirror the Configuration flags, set at Start and again after each toggle.
    /// </summary>
    [SerializeField]
    private GameObject _btn_sound = null;
    [SerializeField]
    private GameObject _btn_music = null;

    // Camara del GUI para el ListenUp
    private Camera _guiCamera;

    //Si el gui es visto desde el main menu
    private Boolean _inGame = false;

    //Si el boton restart fue apretado
    private Boolean _restartPressed = false;

    //Tiempo para invocar la animacion de boton
    float _TimerInvoke = 0;

    /// <summary>
    /// Holders of the ButtonEffect components played on press and release; the switches map each
    /// hit collider name to one of them.
    /// </summary>
    [SerializeField]
    private GameObject _button_Menu;
    [SerializeField]
    private GameObject _button_Resume;
    [SerializeField]
    private GameObject _button_Back;
    [SerializeField]
    private GameObject _button_Restart;
    [SerializeField]
    private GameObject _button_Cruz;

    /// <summary>
    /// Parent of the collider hit by the last press; OnPointer ends that button's animation when
    /// the finger slides off, then nulls it so this happens once.
    /// </summary>
    private GameObject _ObjectPressed = null;

    /// <summary>
    /// Non-null only when an active object named "Game" was found at Start, which marks the panel
    /// as shown over a running game.
    /// </summary>
    private GameObject game;

    void Awake()
    {
    }


    // Use this for initialization
    void Start()
    {
        // Scales the whole panel by the configured X and Y factors, so all child buttons scale
        // with it; Z stays 1.
        transform.localScale = new Vector3(Configuration.Instance.getScaleXFactor(), Configuration.Instance.getScaleYFactor(), 1);

        _btn_music.GetComponent<BtnController>().changeSprite(Configuration.Instance.getMusic());
        _btn_sound.GetComponent<BtnController>().changeSprite(Configuration.Instance.getSound());

        game = GameObject.Find("Game");

        //encontrar si se esta en main menu u opciones en el juego
        if(game == null)
        {
            _inGame = false;
        }
        else
        {
            _inGame = true;
        }
        // Passes true outside a game, so only Back is visible; in a game it passes false and shows
        // main menu, resume and restart.
        setMainMenuOptions(!_inGame);

        //Encontrar la camara del GUI para el Rayo
        Camera[] camaras = Camera.allCameras;
        // If several cameras share the name, the last one in the list is kept; the positioning
        // below needs at least one to exist.
        foreach (Camera cam in camaras)
        {
            if (cam.name == "GUI Camera")
            {
                _guiCamera = cam;
            }
        }

        //Posicionar Gui en frente de la cara de la Camara Gui
        transform.position = new Vector3(_guiCamera.transform.position.x, _guiCamera.transform.position.y, _guiCamera.transform.position.z + 10);

        //Cargar botones input
        loadBtn_modes();

        // OnDestroy removes this registration, so every path that destroys the panel also stops
        // the ad callbacks.
        BxAds.GetInstance().AddListener(this);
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
    /// Stores both halves of the pair and then redraws the three buttons, so the new choice shows
    /// at once.
    /// </summary>
    private void setInputMode(eInputMode turn, eInputMode acceleration)
    {
        Configuration.Instance.setTurnMode(turn);
        Configuration.Instance.setAccelerationMode(acceleration);
        loadBtn_modes();
    }

    private void loadBtn_modes()
    {
        // All three sprites are cleared first and then at most one is lit. For example,
        // turnTouchButton with accelerateTouchButton lights only input2, and a stored pair that
        // matches none of the three leaves all of them off.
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
    /// Saves player info and silences music on the Game object before switching to car selection,
    /// and resets Time.timeScale to 1 so the next scene runs at normal speed.
    /// </summary>
    private void mainMenu()
    {
        GameObject.Find("Game").GetComponent<Game>().SavePlayerGameInfo();
        GameObject.Find("Game").GetComponent<Game>().setMusic(false);
        Application.LoadLevel("SceneCarSelection");
        Time.timeScale = 1;
    }

    /// <summary>
    /// Restarts by saving and re-initialising the existing Game object rather than loading a scene,
    /// so this panel stays in place.
    /// </summary>
    private void BtnRestart()
    {
        GameObject.Find("Game").GetComponent<Game>().SavePlayerGameInfo();
        GameObject.Find("Game").GetComponent<Game>().init();
    }

    //Cargar el gui del main Menu
    public void setMainMenuOptions(Boolean pValue)
    {
        // true shows only Back; false shows the three in-game buttons and hides Back.
        _btn_back.gameObject.SetActive(pValue);
        _btn_mainmenu.gameObject.SetActive(!pValue);
        _btn_resume.gameObject.SetActive(!pValue);
        _btn_restart.gameObject.SetActive(!pValue);
    }

    /// <summary>
    /// Flips the stored flag and reads it back, so both the sprite and the global AudioListener
    /// volume (1 or 0) follow the stored value.
    /// </summary>
    private void changeSound()
    {
        Configuration.Instance.changeSound();
        Boolean valor = Configuration.Instance.getSound();
        _btn_sound.GetComponent<BtnController>().changeSprite(valor);

        if (valor)
        {
            AudioListener.volume = 1;

        }
        else
        {
            AudioListener.volume = 0;
        }

    }

    /// <summary>
    /// Same pattern as changeSound, but it only mutes the audio source on the object named
    /// "MusicSource", which must exist in the scene.
    /// </summary>
    private void changeMusic()
    {
        Configuration.Instance.changeMusic();
        Boolean valor = Configuration.Instance.getMusic();
        _btn_music.GetComponent<BtnController>().changeSprite(valor);

        if (valor)
        {
            GameObject.Find("MusicSource").audio.volume = 1;

        }
        else
        {
            GameObject.Find("MusicSource").audio.volume = 0;
        }
    }

    /// <summary>
    /// Raycasts up to 10 units from each camera named "GUI Camera", limited to Layer. Only the five
    /// navigation buttons animate on press; input-mode, music and sound fall to default and react
    /// only on release.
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
                    // The parent is kept, not the collider itself, because OnPointer compares
                    // parent names and finds the ButtonEffect by that name.
                    _ObjectPressed = objectPressed.transform.parent.gameObject;
                    switch (objectPressed.name)
                    {
                        case "btn_restart":
                            _TimerInvoke = _button_Restart.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
                            break;
                        case "btn_mainmenu":
                            _TimerInvoke = _button_Menu.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
                            break;
                        case "btn_resume":
                            _TimerInvoke = _button_Resume.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
                            break;
                        case "btn_back":
                            _TimerInvoke = _button_Back.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
                            break;
                        case "btn_cruz":
                            _TimerInvoke = _button_Cruz.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
                            break;

                        default:
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Release does not have to land on the button that was pressed. Any of the five navigation
    /// buttons ends its animation and schedules its go* method after the seconds that
    /// setAnimacionBotonEnd returns; for example, a return of 0.3 runs goRestart 0.3 s later.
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
                    _ObjectPressed = objectPressed.transform.parent.gameObject;

                    switch (objectPressed.name)
                    {

                        case "btn_restart":

                            _TimerInvoke = _button_Restart.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
                            
                            // Invoke looks the method up by its string name, so renaming goRestart
                            // or the others stops these calls without a compile error.
                            Invoke("goRestart", _TimerInvoke);
                            break;
                        case "btn_mainmenu":

                            _TimerInvoke = _button_Menu.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
                            
                            Invoke("goMenu", _TimerInvoke);
                            break;
                        case "btn_resume":
                            _TimerInvoke = _button_Resume.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
                            Invoke("goResume", _TimerInvoke);
                            break;
                        case "btn_back":
                            _TimerInvoke = _button_Back.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
                            Invoke("goBack", _TimerInvoke);
                            break;

                        case "btn_cruz":
                            _TimerInvoke = _button_Cruz.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
                            Invoke("goCruz", _TimerInvoke);
                            break;

                        // Input-mode buttons act immediately on release and have no animation or
                        // delay.
                        case "btn_inputmode1":
                            setInputMode(eInputMode.turnAccelerometer, eInputMode.accelerateTouchArea);
                            break;

                        case "btn_inputmode2":
                            setInputMode(eInputMode.turnTouchButton, eInputMode.accelerateTouchButton);
                            break;

                        case "btn_inputmode3":
                            setInputMode(eInputMode.turnTouchArea, eInputMode.accelerateAutomatic);
                            break;

                        case "btn_music":
                            changeMusic();
                            break;

                        case "btn_sound":
                            changeSound();
                            break;

                        default:
                            break;
                    }
                }
            }
        }
    }


    /// <summary>
    /// On finger move, if the ray hits nothing, or hits a collider whose parent name differs from
    /// the pressed button's, it ends that button's animation once and forgets it. This ray has no
    /// layer mask, so any collider within 10 units counts as a hit.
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
                        // The button is looked up again by name, so if two objects share that
                        // name, Find decides which one gets the animation.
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
    void goRestart()
    {
        // Only sets the flag and hands over to BxAds; the actual restart happens later in the
        // ad-closed callback that reads this flag.
        _restartPressed = true;
        BxAds.GetInstance().OnLose(true);
    }

    void goMenu()
    {
        // Clearing the flag makes the ad-closed callback take the mainMenu branch.
        _restartPressed = false;
        BxAds.GetInstance().OnLose(true);
    }

    void goResume()
    {
        // Resumes by setting the game state to begin and destroying the panel, which also
        // unregisters it from BxAds through OnDestroy.
        GameObject.Find("Game").GetComponent<Game>().setGameState(eGameState.begin);
        Destroy(gameObject);
    }

    void goBack()
    {
        Application.LoadLevel("SceneMainMenu");
    }

    void goCruz()
    {
        // The close button acts like Resume inside a game and like Back from the menu.
        if (_inGame == true)
        {
            GameObject.Find("Game").GetComponent<Game>().setGameState(eGameState.begin);
            Destroy(gameObject);
        }
        else
        {
            Application.LoadLevel("SceneMainMenu");
        }
    }

    private void leerTouch()
    {
        // Escape leaves to the main menu scene outside a game, or resumes like goResume inside
        // one; the two checks exclude each other through _inGame.
        if (!_inGame && Input.GetKeyDown(KeyCode.Escape))
        {
            Application.LoadLevel("SceneMainMenu");
        }

        if (_inGame && Input.GetKeyDown(KeyCode.Escape))
        {
            GameObject.Find("Game").GetComponent<Game>().setGameState(eGameState.begin);
            Destroy(gameObject);
        }
        // Every touch is handled on its own in the same frame. Stationary and Canceled phases
        // trigger nothing.
        foreach (Touch touch in Input.touches)
        {
            // Z stays 0; ScreenPointToRay only needs the screen x and y.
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

    void OnDestroy()
    {
        BxAds.GetInstance().RemoveListener(this);
    }

    #region IBXListener implementation
    /// <summary>
    /// All three implemented ad callbacks route the same way: restart if goRestart set the flag,
    /// otherwise save and go to car selection.
    /// </summary>
    public void onAdLoadClosed() {
        if (_restartPressed)
        {
            BtnRestart();
        }
        else
        {
            mainMenu();
        }
    }

    public void onAdWinClosed()
    {
        Debug.Log(" IBXListener - onAdWinClosed()");

        if (_restartPressed)
        {
            BtnRestart();
        }
        else
        {
            mainMenu();
        }
    }

    public void onAdLoseClosed()
    {
        if (_restartPressed)
        {
            BtnRestart();
        }
        else
        {
            mainMenu();
        }
    }
    #endregion


    //Metodos IBXListener no implementados
    public void onAdExitClosed() { }
    /// <summary>
    /// Exit and rewarded closings need no reaction from this panel.
    /// </summary>
    public void onAdRewardedClosed() { }
}
