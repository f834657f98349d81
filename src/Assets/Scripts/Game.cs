/*
 * Runs one play session of the driving game. It builds the player car with its seated driver, the
 * opening road pieces, a race opponent in Race mode and the checkpoint, then moves a state machine
 * from begin (tutorial image or countdown) to play to end. During play, each frame turns the
 * player's speedometer readings into distance, high-speed streaks and, in TwoWay mode,
 * opposite-lane distance, and each of these adds to the score. Other objects report overtakes,
 * damage, checkpoints and nitro through the public methods. Start must run before init, because
 * init uses the prefab list and car pool that Start creates. SavePlayerGameInfo turns the final
 * score into coins and leaderboard reports.
 */
using UnityEngine;

public class Game : MonoBehaviour
{
    [SerializeField]
    private bool _modoDebug;
    [SerializeField]
    private ePlayerCarType PlayerCarType;
    [SerializeField]
    private ePlayerConductorType PlayerConductorType;
    [SerializeField]
    public eGameMode GameMode;
    [SerializeField]
    private float MaxHealth;
    [SerializeField]
    private int MinVelocityOverTake;
    [SerializeField]
    private int MinVelocityHighSpeed;
    [SerializeField]
    private int MinVelocityOppositeDistance;
    [SerializeField]
    public int ScoreOverTake;
    [SerializeField]
    public int ScoreHighSpeedTime;
    [SerializeField]
    public int ScoreDistance;
    [SerializeField]
    public int ScoreOppositeDistance;
    [SerializeField]
    public int ScoreCheckpoint;
    [SerializeField]
    public int ScoreWinRace;
    [SerializeField]
    private int MaxIACarPool;
    [SerializeField]
    private float InitialTime;
    [SerializeField]
    private float CheckpointTime;
    [SerializeField]
    private float RaceDistance;
    [SerializeField]
    private float CoeficienteMoneyDay;
    [SerializeField]
    private float CoeficienteMoneyNight;
    [SerializeField]
    private Checkpoint _checkpoint;

    [SerializeField]
    private AudioClip _hornSound;
    [SerializeField]
    private AudioClip[] _crashSounds;
    [SerializeField]
    private AudioClip _skidSound;
    [SerializeField]
    private AudioClip _backfireSound;
    [SerializeField]
    public GameObject AudioSourceNitro;

    [SerializeField]
    public AudioClip IACarHornSound;

    [SerializeField]
    private GameObject _RainSound;
    [SerializeField]
    public AudioClip _ThunderSound;

    /// <summary>
    /// Not assigned anywhere in this class.
    /// </summary>
    private GameObject Rain;

    [SerializeField]
    private GameObject _Sprite_Tutorial;

    [SerializeField]
    private Sprite[] _ImagenesTutorial;

    /// <summary>
    /// Kept as a float so per-frame distance and time points keep their fractions; it is floored
    /// when paid out as coins and rounded when sent to leaderboards.
    /// </summary>
    private float _score;
    /// <summary>
    /// Starts at MaxHealth; reduceHealth snaps it to exactly 0 once it falls below 1, and that
    /// exact 0 is what Update tests to end the game.
    /// </summary>
    private float _healt;
    private bool _playerWinRace;
    private int _cantOverTakes;
    private float _Nitrolevel;
    /// <summary>
    /// Sum of every high-speed stretch in the session.
    /// </summary>
    private float _totalHighSpeedTime;
    /// <summary>
    /// Longest single uninterrupted high-speed stretch; this is what gets reported to the
    /// leaderboard.
    /// </summary>
    private float _maxHighSpeedTime;
    /// <summary>
    /// Length of the current stretch, or of the most recent one after the car slows down.
    /// </summary>
    private float _lastHighSpeedTime;
    /// <summary>
    /// Set when speed drops below the threshold; the next frame above it zeroes _lastHighSpeedTime
    /// and starts a new stretch, so the last stretch stays readable in between.
    /// </summary>
    private bool _clearLastHighSpeedTime;
    private float _distance;
    private float _oppositeDistance;
    /// <summary>
    /// x coordinate below which the car counts as driving in the opposite lanes; init sets it to
    /// 40% of the road width.
    /// </summary>
    private float _maxPosOppositeDistance;

    private GameState gameState;
    /// <summary>
    /// Countdown step shown on the CountDown object; reaching 4 starts play.
    /// </summary>
    private int _countDownCount;
    private float _countDownTime;
    private int _roadCount;
    private int _maxRoadCount;
    private eRoadType _roadType;
    /// <summary>
    /// Random road sequence 0 to 4 picked in init; it chooses the road type and count, and only 0
    /// and 1 get cows in crearCows.
    /// </summary>
    private int Secuencia;
    private bool _CrashGlass;

    private IACarsPool _iaCarsPool;

    private GameObject _playerCar;
    private GameObject iacar;
    private GameObject _playerConductor;
    private GameObject _IACarConductor;
    private float _timer;
    /// <summary>
    /// Checkpoints passed; in Race mode the first one ends the game.
    /// </summary>
    private int _checkPointCount;

    private PrefabsList _PrefabsList;

    public float AnchoRoad;
    /// <summary>
    /// Lane width is AnchoRoad / CantidadCarriles, and cars are placed at lane centers from it.
    /// </summary>
    public int CantidadCarriles;
    public bool EffectRainOn;

    private HUD _hud;

    private GameObject _cow1;
    private GameObject _cow2;

    /// <summary>
    /// Counts checkpoints for achievements only, separate from _checkPointCount.
    /// </summary>
    private int _CheckpointInThisGame;

    //========================================================================================================================================
    // PUBLIC FUNTIONS
    //========================================================================================================================================

    void Start()
    {
        // Scales this object by the per-axis factors from Configuration, leaving z at 1.
        transform.localScale = new Vector3(Configuration.Instance.getScaleXFactor(), Configuration.Instance.getScaleYFactor(), 1);

        gameState = new GameState();

        setMusic(true);

        // The sound setting mutes everything through the listener; music is kept out of this by
        // MusicController ignoring listener volume.
        if (Configuration.Instance.getSound())
            AudioListener.volume = 1;
        else
            AudioListener.volume = 0;

        // Must be set before init, since crearPlayerCar, crearRoad and crearIACarRace all take
        // prefabs from it.
        _PrefabsList = (PrefabsList) GameObject.FindWithTag("PrefabsList").GetComponent("PrefabsList");
        _iaCarsPool = new IACarsPool(MaxIACarPool);

        init();
    }

    //========================================================================================================================================
    public void init()
    {
        // Public so a new session can be started on the same object; it resets all counters and
        // rebuilds the cars and road.
        EffectRainOn = false;
        _RainSound.SetActive(false);
        setGameState(eGameState.begin);

        // Modo debug
        if (!_modoDebug)
            _timer = InitialTime;
        else
            _timer = 0;

        _checkPointCount = 0;
        _CheckpointInThisGame = 0;
        _score = 0;
        _healt = MaxHealth;
        _Nitrolevel = 0;
        _playerWinRace = false;
        _cantOverTakes = 0;
        _totalHighSpeedTime = 0;
        _maxHighSpeedTime = 0;
        _lastHighSpeedTime = 0;
        _clearLastHighSpeedTime = false;
        _distance = 0;
        _oppositeDistance = 0;
        _countDownTime = 0;
        _countDownCount = 0;

        // Elimino el "FrontLimit" de juegos anteriores
        GameObject[] FrontLimits = GameObject.FindGameObjectsWithTag("frontLimit");
        // Retagging first keeps later FindWithTag("frontLimit") calls in this frame from returning
        // them, because Destroy only takes effect at the end of the frame.
        foreach (GameObject element in FrontLimits)
        {
            element.gameObject.tag = "Untagged";
            Destroy(element);
        }

       

        // Integer Random.Range excludes the upper bound, so this gives 0 to 4 and one of the five
        // branches below always runs.
        Secuencia = Random.Range(0, 5);

        if (Secuencia == 0)
        {
            // Each branch starts the road counter at 1 and sets how many pieces of that road type
            // make up the sequence, e.g. 10 field pieces for sequence 0.
            _roadCount = 1;
            _maxRoadCount = 10;
            _roadType = eRoadType.RoadField;
        }
        else if (Secuencia == 1)
        {
            _roadCount = 1;
            _maxRoadCount = 2;
            _roadType = eRoadType.RoadFieldSem;
        }
        else if (Secuencia == 2)
        {
            _roadCount = 1;
            _maxRoadCount = 4;
            _roadType = eRoadType.RoadDesert2;
        }
        else if (Secuencia == 3)
        {
            _roadCount = 1;
            _maxRoadCount = 4;
            _roadType = eRoadType.RoadCity;
        }
        else if (Secuencia == 4)
        {
            _roadCount = 1;
            _maxRoadCount = 5;
            _roadType = eRoadType.RoadForest;
        }

        // Car, driver and mode come from Configuration each session, overriding any values set in
        // the Inspector.
        PlayerCarType = Configuration.Instance.getPlayerCarType();
        PlayerConductorType = Configuration.Instance.getPlayerConductorType();
        GameMode = Configuration.Instance.getGameMode();

        // The player car is built before the road and the opponent; the opponent's Destroy by tag
        // only removes an older opponent.
        crearPlayerCar();
        crearRoad();

        if (GameMode == eGameMode.Race)
        {
            crearIACarRace();
        }

        _iaCarsPool.init();

        // Example: with AnchoRoad 20 the car counts as in the opposite lanes when x < 8.
        _maxPosOppositeDistance = AnchoRoad * 0.4f;

        if (Configuration.Instance.getNightMode())
        {
            // Night mode darkens the object named SunLight and removes every CarShadow object.
            Color nightSunColor = new Color(0.23f, 0.24f, 0.28f);
            GameObject.Find("SunLight").light.color = nightSunColor;
        }

        GameObject.Find("IACarSpawner").transform.position = new Vector3(10, 0, 100);

        if (Configuration.Instance.getNightMode())
        {
            GameObject[] ShadowsGo = GameObject.FindGameObjectsWithTag("CarShadow");

            foreach (GameObject element in ShadowsGo)
            {
                Destroy(element);
            }
        }

        _hud = GameObject.FindWithTag("HUD").GetComponent<HUD>();

        if (GameMode == eGameMode.Race)
            _checkpoint.transform.position = new Vector3(AnchoRoad * 0.5f, 0, 8000);
        else
            _checkpoint.transform.position = new Vector3(AnchoRoad * 0.5f, 0, 4000);

    }

    private void crearIACarRace()
    {
        // Removes the previous session's opponent before spawning a new one.
        Destroy(GameObject.FindWithTag("IACarRace"));

        GameObject iacarPrefab = _PrefabsList.getPlayerCar(PlayerCarType);
        // The opponent uses the same car prefab as the player and starts at the center of lane
        // index 1 at z 50. With AnchoRoad 20 and 4 lanes that is 5 × 1 + 2.5 = 7.5, next to the
        // player at 12.5.
        iacar = (GameObject)Instantiate(iacarPrefab, new Vector3(AnchoRoad / CantidadCarriles * 1 + AnchoRoad / CantidadCarriles / 2, 0.2f, 50), new Quaternion(0, 0, 0, 0));
        iacar.tag = "IACarRace";
        iacar.name = "IACarRace";

        GameObject iaConductorPrefab = _PrefabsList.getPlayerConductor(PlayerConductorType);
        _IACarConductor = (GameObject)Instantiate(iaConductorPrefab, new Vector3(AnchoRoad / CantidadCarriles * 2 + AnchoRoad / CantidadCarriles / 2, 0.2f, 50), new Quaternion(0, 0, 0, 0));
        _IACarConductor.rigidbody.velocity = new Vector3(0, 0, 0);
        // Puts the driver into the sitting pose for this car type before aligning it to the car.
        _IACarConductor.GetComponent<AnimatorToRagdoll>().setSitDown(PlayerCarType);

        posisionartipo(_IACarConductor, iacar);

        // Parenting after alignment makes the driver follow the car with the offset just computed.
        _IACarConductor.transform.parent = iacar.transform;
        
    }

    private void crearPlayerCar()
    {
        Destroy(_playerCar);
        // Removes this instance's previous car and driver, then every object still tagged
        // Conductor.
        Destroy(_playerConductor);

        GameObject[] Conductors = GameObject.FindGameObjectsWithTag("Conductor");
        
        foreach (GameObject oldConductor in Conductors)
        {
            Destroy(oldConductor);
        }
        
        GameObject carPrefab = _PrefabsList.getPlayerCar(PlayerCarType);
        GameObject car;

        GameObject conductorPrefab = _PrefabsList.getPlayerConductor(PlayerConductorType);
        GameObject conductor;

        if (GameMode == eGameMode.Race)
        {
            // Race mode starts the player at rest in lane index 2 (lane width × 2 + half a lane)
            // at z 50, e.g. 12.5 with AnchoRoad 20 and 4 lanes.
            car = (GameObject)Instantiate(carPrefab, new Vector3(AnchoRoad / CantidadCarriles * 2 + AnchoRoad / CantidadCarriles / 2, 0.2f, 50), new Quaternion(0, 0, 0, 0));
            car.rigidbody.velocity = new Vector3(0, 0, 0);
            conductor = (GameObject)Instantiate(conductorPrefab, new Vector3(AnchoRoad / CantidadCarriles * 2 + AnchoRoad / CantidadCarriles / 2, 0.2f, 50), new Quaternion(0, 0, 0, 0));
            conductor.rigidbody.velocity = new Vector3(0, 0, 0);
        }
        else
        {
            // Other modes start at mid-road with a forward speed of 10 along z for both car and
            // driver.
            car = (GameObject)Instantiate(carPrefab, new Vector3(AnchoRoad * 0.5f, 0.5f, 50), new Quaternion(0, 0, 0, 0));
            car.rigidbody.velocity = new Vector3(0, 0, 10);
            conductor = (GameObject)Instantiate(conductorPrefab, new Vector3(AnchoRoad * 0.5f, 0.5f, 50), new Quaternion(0, 0, 0, 0));
            conductor.rigidbody.velocity = new Vector3(0, 0, 10);
        }

        _playerCar = car;
        _playerConductor = conductor;

        _playerConductor.GetComponent<AnimatorToRagdoll>().setSitDown(PlayerCarType);

        posisionartipo(_playerConductor, _playerCar);

        _playerConductor.transform.parent = _playerCar.transform;
        
        // Points the camera at the new car.
        GameObject.Find("Main Camera").GetComponent<CameraController>().setPlayerCar(car.transform);
    }

    private void posisionartipo(GameObject _conductor, GameObject _car)
    {
        // Gap between the driver's getManoPoint and the car's getMancuernaPoint; subtracting it
        // moves the driver so the two points meet.
        Vector3 posisionParaNolimitarSalidaTipo = _conductor.GetComponent<AnimatorToRagdoll>().getManoPoint() - _car.GetComponent<CarController>().getMancuernaPoint().position;
        
        _conductor.transform.position -= posisionParaNolimitarSalidaTipo;
    }

    private void crearRoad()
    {
        // Any object named FrontLimit is renamed next, so the Find after the first road is
        // instantiated returns the one inside that new road.
        Destroy(GameObject.Find("Roads"));

        if (GameObject.Find("FrontLimit"))
            GameObject.Find("FrontLimit").transform.name = "caca";

        GameObject _Padre = new GameObject();
        _Padre.name = "Roads";

        // Two random pieces of the current road type are placed: one at the origin and one
        // starting at the first piece's front limit. That limit marker is then destroyed.
        GameObject firstRoad = (GameObject)Instantiate(_PrefabsList.getRandomRoad(_roadType), new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0));
        Transform frontLimit = GameObject.Find("FrontLimit").transform;
        firstRoad.transform.parent = _Padre.transform;

        firstRoad = (GameObject)Instantiate(_PrefabsList.getRandomRoad(_roadType), new Vector3(0, 0, frontLimit.transform.position.z), new Quaternion(0, 0, 0, 0));
        firstRoad.transform.parent = _Padre.transform;

        Destroy(frontLimit.gameObject);
    }

    private void crearCows()
    {
        GameObject[] cows = GameObject.FindGameObjectsWithTag("cow");
        foreach (GameObject cow in cows)
        {
            Destroy(cow);
        }

        // Cows are placed at z 1000 and z 3000 only for sequences 0 and 1; other sequences just
        // lose any old cows.
        if (Secuencia == 0 || Secuencia == 1)
        {
            _cow1 = (GameObject)Instantiate(_PrefabsList.getCow());
            _cow1.transform.position = new Vector3(0, 0, 1000);
            _cow2 = (GameObject)Instantiate(_PrefabsList.getCow());
            _cow2.transform.position = new Vector3(0, 0, 3000);
        }
    }

    //========================================================================================================================================
    public int GetSecuencia()
    {
        return Secuencia;
    }
    //========================================================================================================================================
    //========================================================================================================================================
    // INGAME DATA
    //========================================================================================================================================

    private void UpdateInGamePlayerCarData()
    {

        CarController _CarController = _playerCar.GetComponent<CarController>();

        // Distance from the speedometer is added each frame; addDistance also adds ScoreDistance
        // points per unit.
        addDistance(_CarController.speedometer.Distance);

        if (_CarController.speedometer.KPH > MinVelocityHighSpeed)
        {
            // First frame of a new high-speed stretch: the previous stretch's time is discarded
            // here.
            if (_clearLastHighSpeedTime)
            {
                _lastHighSpeedTime = 0;
                _clearLastHighSpeedTime = false;
            }

            addHighSpeedTime(Time.deltaTime);

            // Keeps the longest stretch seen, checked every frame during the stretch.
            if (_lastHighSpeedTime > _maxHighSpeedTime)
            {
                _maxHighSpeedTime = _lastHighSpeedTime;
            }
        }
        else
        {
            _clearLastHighSpeedTime = true;
        }

        if (GameMode == eGameMode.TwoWay)
        {
            // Opposite-lane distance counts only in TwoWay mode, left of the 40% line and above
            // MinVelocityOppositeDistance.
            if (_playerCar.transform.position.x < _maxPosOppositeDistance && _CarController.speedometer.KPH > MinVelocityOppositeDistance)
            {
                addOppositeDistance(_CarController.speedometer.Distance);
            }
        }
    }

    //========================================================================================================================================
    // SAVE
    //========================================================================================================================================

    public void SavePlayerGameInfo()
    {
        // Coins paid are the floor of score × money coefficient; e.g. score 1234.7 with
        // coefficient 0.5 gives 617.
        Market.Store.Instance.Give(Market.Store.Instance.FindCoin(), Mathf.Floor(_score * getCoeficienteMoney()));

        // The coin grant is saved before the leaderboard reports are sent.
        Market.Store.Instance.Save();

        GameObject leaderboard = GameObject.Find("LeaderBoard");

        // Leaderboards are reported only if an object named LeaderBoard exists in the scene.
        if (leaderboard != null)
        {
            leaderboard.GetComponent<LeaderBoard>().reportScore(_score);
            leaderboard.GetComponent<LeaderBoard>().reportMaxHighSpeedTime(_maxHighSpeedTime);
            leaderboard.GetComponent<LeaderBoard>().reportDistance(_distance);
            leaderboard.GetComponent<LeaderBoard>().reportOppositeDistance(_oppositeDistance);
        }
    }

    //========================================================================================================================================
    // UPDATE
    //========================================================================================================================================

    private void updateCountDown()
    {
        // Each time enough countdown time has built up, the step advances by one and the display
        // updates.
        if (_countDownTime > 0.000005f)
        {
            _countDownTime = 0;
            _countDownCount++;
            GameObject.Find("CountDown").GetComponent<CountDown>().setCount(_countDownCount);
        }

        if (_countDownCount == 0)
            GameObject.Find("CountDown").GetComponent<CountDown>().setCount(0);

        // Step 4 ends the countdown: play begins and both countdown values are cleared.
        if (_countDownCount == 4)
        {
            setGameState(eGameState.play);

            _countDownCount = 0;
            _countDownTime = 0;
        }

        if (Time.deltaTime < 0.0001f)
        {
            _countDownTime += Time.deltaTime;
        }
    }

    //========================================================================================================================================
    // UPDATE
    //========================================================================================================================================
    void Update()
    {
        // Once the driver's animation has finished, it is snapped to the handle point every frame,
        // and the opponent's driver too if one exists. This stops while the car's ChocolaMoto flag
        // is set.
        if (_playerConductor.GetComponent<AnimatorToRagdoll>().IsAnimationFinsh() && !_playerCar.GetComponent<CarController>().ChocolaMoto)
        {
            posisionartipo(_playerConductor, _playerCar);
            if (_IACarConductor != null)
            {
                posisionartipo(_IACarConductor, iacar);
            }
        }
        if (getGameState() == eGameState.play)
        {
            UpdateInGamePlayerCarData();

            //====================================================================== INFO PARA DEBUG

            if (GameMode != eGameMode.Race)
            {
                if (!_modoDebug)
                {
                    // Only non-race modes use the timer, clamped at 0 so the exact-zero test below
                    // can end the game.
                    _timer -= Time.deltaTime;
                }
                else
                {
                    _timer += Time.deltaTime;
                }

                if (_timer < 0)
                {
                    _timer = 0;
                }
            }
            else if (_checkPointCount > 0)
            {
                // In Race mode the game ends at the first checkpoint; whether the player won was
                // decided in addcheckPoint.
                setGameState(eGameState.end);
            }

            //======================================================================

            if (!_modoDebug)
            {
                // Debug mode never ends the game from health or time.
                if (_healt == 0 || _timer == 0)
                {
                    setGameState(eGameState.end);
                }
            }
        }
        else if (getGameState() == eGameState.begin)
        {
            // Until the tutorial has been shown, the countdown does not run. The tutorial image
            // matches the input combination: index 2 for accelerometer steering with a touch-area
            // throttle, 0 for a touch button, 1 for automatic acceleration.
            if (!Configuration.Instance.getTutorialShowed())
            {
                sInputMode _InputConfig = Configuration.Instance.getInputMode();
                if (_InputConfig.turnMode == eInputMode.turnAccelerometer && _InputConfig.accelerateMode == eInputMode.accelerateTouchArea)
                {
                    _Sprite_Tutorial.GetComponent<SpriteRenderer>().sprite = _ImagenesTutorial[2];
                }

                if (_InputConfig.turnMode == eInputMode.turnTouchArea && _InputConfig.accelerateMode == eInputMode.accelerateTouchButton)
                {
                    _Sprite_Tutorial.GetComponent<SpriteRenderer>().sprite = _ImagenesTutorial[0];
                }

                if (_InputConfig.turnMode == eInputMode.turnTouchArea && _InputConfig.accelerateMode == eInputMode.accelerateAutomatic)
                {
                    _Sprite_Tutorial.GetComponent<SpriteRenderer>().sprite = _ImagenesTutorial[1];
                }
                _Sprite_Tutorial.SetActive(true);
            }
            else
            {
                updateCountDown();
            }
        }
    }

    //========================================================================================================================================
    // GETTERS
    //========================================================================================================================================

    public GameObject getPlayerCar()
    {
        return _playerCar;
    }

    public GameObject getIACar()
    {
        return _iaCarsPool.getIACar();
    }

    /// <summary>
    /// Replaces the pool with a new one of the given size; init on the new pool is not called here.
    /// </summary>
    public void instantiateIACars(int pCant)
    {
        _iaCarsPool = new IACarsPool(pCant);
    }

    public int getIACarsActive()
    {
        return _iaCarsPool.cantIACarActive();
    }

    public int getRoadCount()
    {
        return _roadCount;
    }

    public void setRoadCount(int pCount)
    {
        _roadCount = pCount;
    }

    public int getMaxRoadCount()
    {
        return _maxRoadCount;
    }

    public void setMaxRoadCount(int pCount)
    {
        _maxRoadCount = pCount;
    }

    public void setRoadType(eRoadType pType)
    {
        _roadType = pType;
    }

    public eRoadType getRoadType()
    {
        return _roadType;
    }

    public float getHealth()
    {
        return _healt;
    }

    public void reduceHealth(float pValue)
    {
        // Damage is scaled by 0.1; e.g. health 100 and reduceHealth(50) leaves 95.
        _healt -= pValue * 0.1f;
        if (_healt < 1)
        {
            _healt = 0;
        }
    }
    public float getNitro()
    {
        return _Nitrolevel;
    }

    public void setNitro(float val)
    {
        // Adds to the nitro level and caps it at 100.
        _Nitrolevel += val;

        if (_Nitrolevel >= 100)
            _Nitrolevel = 100;
    }

    public void IncCheckpointInThisGame()
    {
        _CheckpointInThisGame++;

        // Unlocks one achievement for each of the first five checkpoints reached in this session.
        if (_CheckpointInThisGame == 1)
        {
            BxAds.GetInstance().GPUnlockAchievement("YOUR_ACHIEVEMENT_ID_CHECKPOINT_1");
        }
        else if (_CheckpointInThisGame == 2)
        {
            BxAds.GetInstance().GPUnlockAchievement("YOUR_ACHIEVEMENT_ID_CHECKPOINT_2");
        }
        else if (_CheckpointInThisGame == 3)
        {
            BxAds.GetInstance().GPUnlockAchievement("YOUR_ACHIEVEMENT_ID_CHECKPOINT_3");
        }
        else if (_CheckpointInThisGame == 4)
        {
            BxAds.GetInstance().GPUnlockAchievement("YOUR_ACHIEVEMENT_ID_CHECKPOINT_4");
        }
        else if (_CheckpointInThisGame == 5)
        {
            BxAds.GetInstance().GPUnlockAchievement("YOUR_ACHIEVEMENT_ID_CHECKPOINT_5");
        }

    }

    public void addcheckPoint()
    {
        _checkPointCount++;

        if (GameMode == eGameMode.Race)
        {
            // The race is won if the player is ahead of the opponent along z when a checkpoint is
            // hit, and only once per session. The bonus is ScoreWinRace × (selected car index +
            // 1); e.g. 1000 with index 2 gives 3000.
            if (_playerCar.transform.position.z > GameObject.FindWithTag("IACarRace").transform.position.z && !_playerWinRace)
            {
                _playerWinRace = true;
                _score += ScoreWinRace * (Configuration.Instance.getIndexCarSelect() + 1);
                BxAds.GetInstance().GPUnlockAchievement("YOUR_ACHIEVEMENT_ID_WIN_RACE");

                BxAds.GetInstance().GPUnlockIncrementalAchievement("YOUR_ACHIEVEMENT_ID_WIN_RACES_INCREMENTAL", 1);
            }
        }
        else
            _score += ScoreCheckpoint;
    }

    public int getCheckPointCount()
    {
        return _checkPointCount;
    }

    public bool getPlayerWinRace()
    {
        return _playerWinRace;
    }

    public void addTime()
    {
        // Sets the timer to CheckpointTime rather than adding it, so leftover time is lost.
        _timer = CheckpointTime;
    }

    public float getTimer()
    {
        return _timer;
    }

    private void addDistance(float pDistance)
    {
        _distance += pDistance;
        _score += ScoreDistance * pDistance;
    }

    private void addOppositeDistance(float pDistance)
    {
        _oppositeDistance += pDistance;
        _score += ScoreOppositeDistance * pDistance;
    }

    private void addHighSpeedTime(float dt)
    {
        _lastHighSpeedTime += dt;
        _totalHighSpeedTime += dt;
        _score += ScoreHighSpeedTime * dt;
    }

    public void addOvertake()
    {
        _cantOverTakes++;
        _score += ScoreOverTake;
        setNitro(5);
    }

    public float getScore()
    {
        return _score;
    }

    public int getOverTakes()
    {
        return _cantOverTakes;
    }

    public float getTotalHighSpeedTime()
    {
        return _totalHighSpeedTime;
    }

    public float getLastHighSpeedTime()
    {
        return _lastHighSpeedTime;
    }

    public float getDistance()
    {
        return _distance;
    }

    public float getRaceDistance()
    {
        // Remaining race distance; it goes negative once the player has driven past RaceDistance.
        return RaceDistance - _distance;
    }
    public float getOppositeDistance()
    {
        return _oppositeDistance;
    }

    public int getMinVelocityOverTake()
    {
        return MinVelocityOverTake;
    }

    public float getCoeficienteMoney()
    {
        if (Configuration.Instance.getNightMode())
            return CoeficienteMoneyNight;
        else
            return CoeficienteMoneyDay;
    }

    public float getCheckPointDistance()
    {
        return _checkpoint.transform.position.z;
    }

    public float getIACarDistance()
    {
        // Positive while the opponent is ahead of the player along z.
        return GameObject.FindWithTag("IACarRace").transform.position.z - _playerCar.transform.position.z;
    }

    public float getIACarPositionX()
    {
        // Opponent x shifted by 8.
        return GameObject.FindWithTag("IACarRace").transform.position.x - 8;
    }

    public eGameMode getGameMode()
    {
        return GameMode;
    }

    public bool GetModoDebug()
    {
        return _modoDebug;
    }

    public void setCrashGlass(bool val)
    {
        _hud.setCrashGlass(val);
    }
    //========================================================================================================================================
    // SETTERS
    //========================================================================================================================================

    public void setGameState(eGameState pState)
    {
        gameState.setGameState(pState);
        // Entering play starts the car's engine audio and this object's audio source.
        if (pState == eGameState.play)
        {
            _playerCar.audio.Play();
            audio.Play();
        }
    }

    public eGameState getGameState()
    {
        return gameState.getGameState(); ;
    }

    //========================================================================================================================================
    // SOUNDS
    //========================================================================================================================================

    public void playHornSound()
    {
        audio.PlayOneShot(_hornSound);
    }

    public void playCrashSound()
    {
        // Integer Random.Range picks an index from 0 to Length - 1, so every crash clip can be
        // chosen.
        int sound = Random.Range(0, _crashSounds.Length);
        audio.PlayOneShot(_crashSounds[sound]);
    }

    public void playSkidSound()
    {
        audio.PlayOneShot(_skidSound);
    }

    public void playBackfireSound()
    {
        audio.PlayOneShot(_backfireSound);
    }

    public void playBackNitroSound()
    {
        AudioSourceNitro.audio.volume = 0.75f;
        AudioSourceNitro.audio.Play();
    }

    public void StopBackNitroSound()
    {
        // Each call lowers the volume by one frame's time, so it must be called every frame; from
        // 0.75 it fades out in about 0.75 seconds.
        if (AudioSourceNitro.audio.volume > 0)
            AudioSourceNitro.audio.volume -= Time.deltaTime;
    }

    public void setMusic(bool pInGame)
    {
        // Relies on the persistent MusicSource object created by the loader scene.
        if (pInGame)
            GameObject.Find("MusicSource").GetComponent<MusicController>().setInGameMusic();
        else
            GameObject.Find("MusicSource").GetComponent<MusicController>().setMenuMusic();
    }
}
