/*
 * Tracks the single current game state, starting at Init on Awake; setCurrState accepts any state
 * in any order.
 */
using UnityEngine;

public class GameStateManager : MonoBehaviour {

    public enum GameState
    {
        None = 0,
        Init = 1,
        ChangeScene = 2,
        Talking = 3,
        Fighting = 4,
        CG = 5,
        Normal = 6,
        UI = 7,
        PopUI = 8,
        Saving = 9,
	    ModalUI = 10
    }
	GameStateManager.GameState currGameState;
	// Use this for initialization
	public void Awake ()
    {
		currGameState = GameStateManager.GameState.Init;
	}

    public GameStateManager.GameState getCurrState()
    {
        return currGameState;
    }

    public void setCurrState(GameStateManager.GameState state)
    {
        // Setting the same state again does nothing.
        if(currGameState == state)
            return;
        currGameState = state;
    }
}
