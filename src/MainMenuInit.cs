/*
 * Sets the game to Normal state when the main menu loads and shows the entry UI. It returns to the
 * main game UI unless the previous scene was GameStart, then plays background music.
 */
using UnityEngine;

/// <summary>
/// 主菜单图片初始化
/// </summary>
public class MainMenuInit : MonoBehaviour {
    void Start()
    {
        Main.stateMgr.setCurrState(GameStateManager.GameState.Normal);
        Main.uiMgr.ShowEnterUI();
        if (Main.sceneMgr.preSceneName != "GameStart" )
            FightUIInterface.BackGameMainUI();

        Main.audioMgr.PlayBackground("AoJianJiangHu");   
    }
	
}
