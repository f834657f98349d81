/*
 * Holds the current game state and applies its side effects when it is set. It calls BxAds
 * EnterGame on begin and ExitGame on pause, and nearly freezes time for begin and pause. It
 * restores full speed for game and end, then switches the GUI.
 */
using UnityEngine;

public class GameState
{

    ////////////////////////////////////////////////////////////
	//////////////////////////	PRIVATE PROPERTIES
	////////////////////////////////////////////////////////////
    private eGameState _gameState;
   
   
    ////////////////////////////////////////////////////////////
	//////////////////////////	PUBLIC METHODS
	////////////////////////////////////////////////////////////
    public void setGameState(eGameState pState){
        if (pState == eGameState.begin)
            BxAds.GetInstance().EnterGame();
        else if (pState == eGameState.pause)
            BxAds.GetInstance().ExitGame();

		// Any other state leaves Time.timeScale unchanged.
		if (pState == eGameState.pause)
			Time.timeScale = 0.00001f;
        else if (pState == eGameState.begin)
			Time.timeScale = 0.00001f;
        else if (pState == eGameState.game || pState == eGameState.end)
			Time.timeScale = 1;
		
		_gameState=pState;

        // Requires an object named "GUI Camera" with a GUIController; the state is stored before
        // the GUI is told.
        GameObject.Find("GUI Camera").GetComponent<GUIController>().changeGui(pState);
	}

    public eGameState getGameState(){
        return _gameState;
    }
}
