/*
 * Loader scene logic, kept as a single instance that persists across scenes. Update moves a step
 * counter forward once per frame. Steps 1 to 10 each load one resource, and the progress bar and
 * percentage text track the step. Most prefabs are instantiated and destroyed at once; PrefabsList
 * and MusicSource are kept as named children of this persistent object so later scenes can find
 * them. After the last step tells BxAds loading is done, the main menu is loaded when BxAds
 * reports the load ad closed.
 */
using UnityEngine;

public class Main : MonoBehaviour, IBXListener
{
    [SerializeField]
    private TextMesh text;
    [SerializeField]
    private Material _progressBar;

    /// <summary>
    /// When set, Start resets the saved game through Configuration and quits instead of loading.
    /// </summary>
    [SerializeField]
    private bool Reset;

    float progress;
    /// <summary>
    /// Loading step, increased every frame; values above 10 do nothing but keep the bar full.
    /// </summary>
    int state;

    //================================================================================================

    //================================================================================================
    // Singleton

    static private Main s_instance = null;

    void Awake()
    {
        // The first instance survives scene loads; any later copy destroys itself, so only one
        // loader runs.
        if (s_instance == null)
        {
            s_instance = this;
            DontDestroyOnLoad(gameObject);
            Initialize();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    //================================================================================================
    void OnDestroy()
    {
        // Unregisters from BxAds callbacks and clears the singleton only if this is the live
        // instance.
        BxAds.GetInstance().RemoveListener(this);
        if (s_instance == this)
            s_instance = null;
    }

    //================================================================================================

    private void Initialize()
    {
        state = 0;
    }

    //================================================================================================
    void Start()
    {
        if (Reset)
        {
            Configuration.Instance.resetGame();
            Application.Quit();
        }

        // Registers for the ad callbacks, including onAdLoadClosed, which opens the main menu.
        BxAds.GetInstance().AddListener(this);

        _progressBar.SetFloat("_Width", state * 0.1f);

        if (text != null)
            text.text = (state * 10).ToString() + " %";
    }

    //================================================================================================
    void Update()
    {
        // Bar width is step/10, capped at 1; e.g. step 3 gives 0.3 and text "30 %".
        _progressBar.SetFloat("_Width", Mathf.Min(state, 10) * 0.1f);

        if (text != null)
        {
            if (state < 10)
                text.text = (state * 10).ToString() + " %";
            else
                text.text = "100 %";
        }

        switch (state)
        {
            case 1:
                // These prefabs are loaded, instantiated and destroyed on the same call.
                loadPrefab("PrefabsObjects", false);
                break;
            case 2:
                loadPrefab("PrefabsPlayerCars", false);
                break;
            case 3:
                loadPrefab("PrefabsIAcars", false);
                break;
            case 4:
                loadPrefab("PrefabsRoads", false);
                break;
            case 5:
                // Kept as a child named "PrefabsList" so it outlives this scene with its parent.
                loadPrefab("PrefabsList", true);
                break;
            case 6:
                // Loads the music clips one per frame; the returned objects are not kept.
                loadMusic("Music/tr1");
                break;
            case 7:
                loadMusic("Music/tr2");
                break;
            case 8:
                loadMusic("Music/tr3");
                break;
            case 9:
                loadMusic("Music/tr4");
                break;
            case 10:
                // Named "MusicSource" without the clone suffix so GameObject.Find in Game.setMusic
                // can find it.
                loadPrefab("MusicSource", true);
                BxAds.GetInstance().OnLoaded();
                break;
            default:
                break;
        }

        state++;
    }

    //================================================================================================

    private void loadMainMenu()
    {
        Application.LoadLevel("SceneMainMenu");
    }

    //================================================================================================

    private void loadMusic(string pName)
    {
        Resources.Load(pName);
    }

    //================================================================================================

    private void loadPrefab(string pName, bool pPersist)
    {
        // Instantiating a clone gives it an "(Clone)" name, hence the rename when it is kept.
        GameObject _loaded = (GameObject)Instantiate(Resources.Load(pName));
        if (pPersist)
        {
            _loaded.name = pName;
            _loaded.transform.parent = gameObject.transform;
        }
        else
            Destroy(_loaded);
    }

    //================================================================================================
    public void onAdLoadClosed()
    {
        // Leaves the loader only after BxAds reports the load ad closed.
        loadMainMenu();
    }

    //================================================================================================
    public void onAdWinClosed()
    {

    }

    //================================================================================================
    public void onAdLoseClosed()
    {

    }

    //================================================================================================
    public void onAdExitClosed()
    {

    }

    //================================================================================================
    public void onAdRewardedClosed()
    {

    }



}
