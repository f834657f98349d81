/*
 * Swaps whole GUI prefabs as the game state changes. Begin builds the in-game GUI, drops the end
 * and options GUIs and may restore audio. Pause builds the options GUI, mutes audio and drops the
 * in-game GUI. End waits four seconds to build the end GUI, then 0.3 s later calls the BxAds exit
 * routine.
 */
using UnityEngine;

public class GUIController : MonoBehaviour
{
	
	[SerializeField]
	private GameObject GuiEndGameType;
	[SerializeField]
	private GameObject GuiInGameType;
	[SerializeField]
	private GameObject GuiInGameOptionsType;
	
	private GameObject _guiEndGame;
	private GameObject _guiInGame;
	private GameObject _guiInGameOptions;

	// Use this for initialization
	void Start ()
	{
		
	}

	public void changeGui (eGameState pState)
	{
		switch (pState) {
		
		case eGameState.end:
			// Invoke finds these methods by their string names, so renaming either method stops
			// the delayed calls without any compile error.
			Invoke ("llamarEndConDelay", 4);
            Invoke("llamarEndConDelayBanner", 4.3f);
			break;
		case eGameState.begin:
			_guiInGame = (GameObject)Instantiate (GuiInGameType, Vector3.zero, new Quaternion (0, 0, 0, 0));
			Destroy (_guiEndGame);
			Destroy (_guiInGameOptions);
			// Volume is set back to 1 only when the sound setting is on. With sound off, the 0 set
			// on pause stays in place.
			if (Configuration.Instance.getSound ())
				AudioListener.volume = 1;
			break;
		case eGameState.pause:			
			_guiInGameOptions = (GameObject)Instantiate (GuiInGameOptionsType, Vector3.zero, new Quaternion (0, 0, 0, 0));
			
			AudioListener.volume = 0;
			Destroy (_guiInGame);			
			break;			
		}
	}
	
	private void llamarEndConDelay ()
	{
		_guiEndGame = (GameObject)Instantiate (GuiEndGameType, Vector3.zero, new Quaternion (0, 0, 0, 0));
		Destroy (_guiInGame);
	}

    private void llamarEndConDelayBanner()
    {
        
        BxAds.GetInstance().ExitGame();
        
    }
}
