/*
 * Process-wide settings store, created on first Instance access, which loads saved values from
 * PlayerPrefs once. Input modes, car and conductor types, sound and music live in fields that
 * their setters also write to PlayerPrefs. Selection indices, colors, camera preset and shown-once
 * flags go straight to PlayerPrefs on every call. Game mode and night mode are kept in memory only
 * and start at their defaults each run. It also picks the gameplay scene to load and uses
 * PlayerPrefs counters to decide when the unlock and full-version screens appear.
 */
using UnityEngine;
using Market;

public class Configuration
{
	////////////////////////////////////////////////////////////
	//////////////////////////	STATIC
	////////////////////////////////////////////////////////////
    public static Configuration Instance
    {
		get{ 
            if(g_instance == null)
            {
                g_instance = new Configuration();
                // loadData runs here only once, so saved values changed outside these setters are
                // not picked up by the fields.
                g_instance.loadData();
            }
				
			return g_instance;
		}
	}

    ////////////////////////////////////////////////////////////
    //////////////////////////	PRIVATE PARAMETERS
    ////////////////////////////////////////////////////////////
    private static Configuration g_instance;
    private sInputMode _inputMode;
    private ePlayerCarType _playerCarType;
    private ePlayerConductorType _playerConductorType;
    private eGameMode _gameMode;


    private bool _loginLeaderboardShowed;

    private bool _soundEnabled;
    private bool _musicEnabled;

    private bool _nightMode;
    ////////////////////////////////////////////////////////////
    //////////////////////////	PUBLIC METHODS
    ////////////////////////////////////////////////////////////


    public void resetGame()
    {
        Debug.LogError("********************   RESET GAME   ********************");
        // This wipes every saved key and the store's data, but the fields keep their values until
        // loadData runs again.
        PlayerPrefs.DeleteAll();
        Store.Instance.resetStore();
    }

    public void loadData()
    {
        // Defaults when nothing is saved are Bottoms for turning, Gesture for accelerating, type 0
        // for car and conductor, and sound and music on; any stored value other than 1 reads as
        // off.
        _inputMode.turnMode = (eInputMode)PlayerPrefs.GetInt("TurnMode", (int)eInputMode.Bottoms);
        _inputMode.accelerateMode = (eInputMode)PlayerPrefs.GetInt("AccelerationMode", (int)eInputMode.Gesture);
        _playerCarType = (ePlayerCarType)PlayerPrefs.GetInt("PlayerCar");
        _playerConductorType = (ePlayerConductorType)PlayerPrefs.GetInt("PlayerConductor");
        _soundEnabled = PlayerPrefs.GetInt("Sound", 1) == 1 ? true : false;
        _musicEnabled = PlayerPrefs.GetInt("Music", 1) == 1 ? true : false;
    }
        
    public sInputMode getInputMode()
    {
        return _inputMode;
    }

    public void setAccelerationMode(eInputMode pMode)
    {
        _inputMode.accelerateMode = pMode;
        PlayerPrefs.SetInt("AccelerationMode", (int)pMode);
    }

    public void setTurnMode(eInputMode pMode)
    {
        _inputMode.turnMode = pMode;
        PlayerPrefs.SetInt("TurnMode", (int)pMode);
    }

    public eGameMode getGameMode()
    {
        return _gameMode;
    }

    public void setGameMode(eGameMode pMode)
    {
        _gameMode = pMode;
    }

    public ePlayerCarType getPlayerCarType()
    {
        return _playerCarType;
    }

    public void setPlayerCarType(ePlayerCarType pType)
    {
        _playerCarType = pType;
        PlayerPrefs.SetInt("PlayerCar", (int)pType);
    }

    public void setIndexCarSelected(int pType)
    {
       
        PlayerPrefs.SetInt("IndexCarSelection", pType);
    }
    public int getIndexCarSelect()
    {
        return PlayerPrefs.GetInt("IndexCarSelection", 0); //Devuelve el indice del carro seleccionado en CarSelectBegin
    }
    public int getIndexPlayerSelect()
    {
        return PlayerPrefs.GetInt("IndexPlayerSelection", 0);
    }
    

    public int getPlayerCarColor(ePlayerCarType pType)
    {
        // Each type has its own key, so type 2 uses "PlayerCarColor_2", and unset types default to
        // eCarColor.Azul.
        return PlayerPrefs.GetInt("PlayerCarColor_" + (int)pType, (int)eCarColor.Azul);
    }
    public void setPlayerCarColor(ePlayerCarType pType, int IdColor)
    {
        PlayerPrefs.SetInt("PlayerCarColor_" + (int)pType, IdColor);
    }

    public ePlayerConductorType getPlayerConductorType()
    {
        return _playerConductorType;
    }

    public void setPlayerConductorType(ePlayerConductorType pType)
    {
        _playerConductorType = pType;
        PlayerPrefs.SetInt("PlayerConductor", (int)pType);
    }


    public void setIndexConductorSelected(int pType)
    {
       
        PlayerPrefs.SetInt("IndexConductorSelection", pType);
    }

    public int getIndexConductorSelect()
    {
        return PlayerPrefs.GetInt("IndexConductorSelection",0);
    }

    public int getPlayerConductorColor(ePlayerConductorType pType)
    {
        return PlayerPrefs.GetInt("PlayerConductorColor_" + (int)pType, (int)eCarColor.Azul);
    }
    public void setPlayerConductorColor(ePlayerConductorType pType, int IdColor)
    {
        PlayerPrefs.SetInt("PlayerConductorColor_" + (int)pType, IdColor);
    }

    public eCamara getCamara()
    {
        // Camara2 is the default; CameraController reads this in Start and changeCamera writes it
        // back.
        return (eCamara)PlayerPrefs.GetInt("Camara", (int)eCamara.Camara2);
    }

    public void setCamara(eCamara pType)
    {
        PlayerPrefs.SetInt("Camara", (int)pType);
    }

    public void setCameraHandShowed()
    {
        // This flag is inverted: the getter is true while the key is missing (default 1) and turns
        // false once this stores 0.
        PlayerPrefs.SetInt("CameraHand", 0);
    }

    public bool getCameraHandShowed()
    {
        return PlayerPrefs.GetInt("CameraHand", 1) == 1 ? true : false;
    }

    public void setTutorialShowed()
    {
        PlayerPrefs.SetInt("TutorialShow", 1);
    }

    public bool getTutorialShowed()
    {
        // Unlike CameraHand, these flags read false until their setter stores 1.
        return PlayerPrefs.GetInt("TutorialShow", 0) == 1 ? true : false;
    }

    public void setInputSelectionShowed()
    {
        PlayerPrefs.SetInt("InputSelection", 1);
    }

    public bool getInputSelectionShowed()
    {
        return PlayerPrefs.GetInt("InputSelection", 0) == 1 ? true : false;
    }

    public void changeMusic()
    {
        _musicEnabled = !_musicEnabled;
        PlayerPrefs.SetInt("Music", _musicEnabled ? 1 : 0);
    }

    public void changeSound()
    {
        _soundEnabled = !_soundEnabled;
        PlayerPrefs.SetInt("Sound", _soundEnabled ? 1 : 0);
    }

    public bool getMusic()
    {
        return _musicEnabled;
    }

    public bool getSound()
    {
        return _soundEnabled;
    }

    /// <summary>
    /// Night mode is not saved; it only chooses between the two gameplay scenes in loadIngame.
    /// </summary>
    public bool getNightMode()
    {
        return _nightMode;
    }

    public void setNightMode(bool pMode)
    {
        _nightMode = pMode;
    }

    /// <summary>
    /// Divides 0.6 by the screen's height/width ratio and clamps the result to [0.5, 2]. For
    /// 1920x1080 this gives 0.6/0.5625 ≈ 1.07, while 1080x1920 gives 0.3375, which is raised to
    /// 0.5. A zero width makes the ratio infinite and the result 0, which is also raised to 0.5.
    /// </summary>
    public float getScaleXFactor()
    {
        float width = Screen.width;
        float height = Screen.height;

        float ratio = 0.6f ;
        float ratioActual = height / width;

        float result = ratio / ratioActual;

        if (result > 2)
            result = 2;

        if (result < 0.5f)
            result = 0.5f;

        return result;
    }

    public float getScaleYFactor()
    {
        return 1f;
    }
    
    
    public bool getLoginLeaderboardShowed()
    {
        return PlayerPrefs.GetInt("LoginLeaderboardShowed", 0) == 1 ? true : false;
    }

    public void setLoginLeaderboardShowed()
    {
        PlayerPrefs.SetInt("LoginLeaderboardShowed", 1);
    }
    
    public void loadIngame()
    {
        // Until the input selection screen has been marked shown, every call loads it instead of
        // gameplay.
        if (getInputSelectionShowed())
        {
            if (getNightMode())
            {
                Application.LoadLevel("SceneInGameNight");
            }
            else
            {
                Application.LoadLevel("SceneInGame");
            }
        }
        else
        {
            Application.LoadLevel("SceneInputSelection");
        }
    }

    public bool getShowUnlockGui()
    {
        bool result = false;

        // Once either ticket has a nonzero quantity, this returns false and leaves the counter
        // untouched.
        if (Store.Instance.FindTicket("unlockall").Quantity == 0 &&         // Solo si no ha comprado "unlock all"
            Store.Instance.FindTicket("removeads").Quantity == 0)
        {
            // The counter starts at 1 and is stored plus one on every eligible call. First it
            // shows when the counter equals "unlock_all_initial_show" (2 passed as default), then
            // resets and leaves that phase. After that it shows on multiples of
            // "unlock_all_repeat_show" (5 passed as default). With the defaults, calls 1 to 7 give
            // false, true, false, false, false, false, true, then every fifth call.
            int showGuiCount = PlayerPrefs.GetInt("UnlockGuiCount", 1);
            if (PlayerPrefs.GetInt("UnlockGuiInitialShowed", 0) == 0)
            {
                if (showGuiCount == BxAds.GetInstance().GetIntProperty("unlock_all_initial_show", 2))
                {
                    result = true;
                    showGuiCount = 0;
                    PlayerPrefs.SetInt("UnlockGuiInitialShowed", 1);
                }
            }
            else
            {
                if (showGuiCount % BxAds.GetInstance().GetIntProperty("unlock_all_repeat_show", 5) == 0)
                {
                    result = true;
                    showGuiCount = 0;
                }
            }
            PlayerPrefs.SetInt("UnlockGuiCount", showGuiCount + 1);
        }

        return result;
    }

    public bool getShowFullVersion()
    {
        bool result = false;

        if (Store.Instance.FindTicket("unlockall").Quantity == 0 &&         // Solo si no ha comprado "unlock all"
            Store.Instance.FindTicket("removeads").Quantity == 0)
        {
            // Same scheme with 1 and 8 passed as defaults: the first eligible call shows the
            // screen, then every eighth call after it.
            int showGuiCount = PlayerPrefs.GetInt("FullVersionGuiCount", 1);
            if (PlayerPrefs.GetInt("FullVersionGuiInitialShowed", 0) == 0)
            {
                if (showGuiCount == BxAds.GetInstance().GetIntProperty("full_version_initial_show", 1))
                {
                    result = true;
                    showGuiCount = 0;
                    PlayerPrefs.SetInt("FullVersionGuiInitialShowed", 1);
                }
            }
            else
            {
                if (showGuiCount % BxAds.GetInstance().GetIntProperty("full_version_repeat_show", 8) == 0)
                {
                    result = true;
                    showGuiCount = 0;
                }
            }
            PlayerPrefs.SetInt("FullVersionGuiCount", showGuiCount + 1);
        }
        return result;
    }
}
