/*
 * Shows the death screen over a desaturated scene and handles its retry, revive and main-menu
 * buttons. InitAwake indexes the buttons by the number after the twelve-character prefix of their
 * names, so "Image Button1" gives 1. It records their positions and starts hidden. Display sets
 * game state 0 and drops the main camera's color saturation to 0. It then shows the buttons at
 * once or after one second; either way a coroutine fixes their pixel size a frame later.
 * RoleReLife and Close undo this.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class HeroDeadWindow : MonoBehaviour
{
    private System.Collections.Hashtable btnList = new System.Collections.Hashtable();
    private System.Collections.Hashtable oldPosList = new System.Collections.Hashtable();
    private ColorCorrectionCurves sceneColor;
    private BoxCollider deadBox;
    public void InitAwake()
    {
        base.transform.localPosition = new Vector3(0f, 140f, 0f);
        // The collider goes on the title sprite; Display sizes it to the screen plus 100 on each
        // axis.
        deadBox=base.transform.Find("TitleSprite").gameObject.AddComponent<BoxCollider>();
        Transform gridPar = base.transform.Find("DeadGrid");
        for (int i = 0; i < gridPar.childCount; i++)
        {
            Transform trans = gridPar.GetChild(i);
            int index = int.Parse(trans.name.Substring(12, trans.name.Length - 12));
            btnList.Add(index, trans);
            UIEventListener liener=UIEventListener.Get(trans.gameObject);
            liener.onClick += OnClickEvent;
            oldPosList.Add(index, trans.localPosition);
        }
        Close();
    }
    /// <summary>
    /// Waits until the end of the frame so the freshly activated buttons exist before
    /// MakePixelPerfect runs.
    /// </summary>
    private IEnumerator InitImageButton()
    {
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < this.btnList.Count; i++)
        {
            Transform mTrans = (Transform)btnList[i];
            UIImageButton[] imgBtns = mTrans.GetComponents<UIImageButton>();
            for (int j = 0; j < imgBtns.Length; j++)
            {
                imgBtns[j].target.MakePixelPerfect();
            }
        }
    }
    private void SetButtonListActive(bool show)
    {
        foreach (DictionaryEntry child in btnList)
        {
            Transform mTrans = (Transform)child.Value;
            mTrans.gameObject.SetActive(show);
        }
    }

    /// <summary>
    /// 激活Window状态
    /// 参数state:true:立即显示按钮,false:延迟显示按钮
    /// </summary>
    public void Display(bool state = false)
    {
        // Screen size is read on each Display, so the collider follows resolution changes.
        deadBox.size = new Vector3(Screen.width + 100, Screen.height + 100, 1);
        FightUIInterface.StaticSetGameState(0, false);
        base.gameObject.SetActive(true);
        GameObject goMainCamera = Main.cameraMgr.GetMainCamera().gameObject;
        sceneColor = goMainCamera.GetComponent<ColorCorrectionCurves>();
        // Adds the color correction component when the camera lacks one; either way saturation 0
        // turns the scene grey.
        if (sceneColor == null)
        {
            sceneColor = goMainCamera.AddComponent<ColorCorrectionCurves>();
            sceneColor.enabled = true;
            sceneColor.saturation = 0;
        }
        else
        {
            sceneColor.saturation = 0;
            sceneColor.enabled=true;
        }
        if (state)
        {
            SetButtonListActive(true);
            StartCoroutine(InitImageButton());
        }
        else
        {
            base.StartCoroutine(DelayOpenButton(1f));
        }
    }
    private IEnumerator DelayOpenButton(float par1)
    {
        yield return new WaitForSeconds(par1);
        SetButtonListActive(true);
        StartCoroutine(InitImageButton());
    }
    /// <summary>
    /// 复活
    /// </summary>
    public void RoleReLife()
    {
        // Saturation goes back to 1 only when Display has found or added the component.
        if (sceneColor != null)
        {
            sceneColor.saturation = 1;
        }
        FightUIInterface.StaticSetGameState(3, false);
        Close();
    }

    private void OnClickEvent(GameObject go)
    {
        string name=go.name;
        switch (name)
        {
            //选择重玩该关卡
            case "Image Button0":
                // Re-shows the window with the one-second button delay, then asks the interface to
                // open the replay flow.
                Display(false);
                FightUIInterface.uiInterface.RoleDeadOpenReadGame();
                break;
            //使用复活药草
            case "Image Button1":
                {
                    //人物复活
                    Main.itemMgr.Relive();
                }
                break;
            //选择回主界面
            case "Image Button2":
                Close();
                FightUIInterface.StaticSetGameState(3, false);
                this.BackStartGameMain();
                break;

        }
    }

    public void GoToNetShop()
    {
        Display(false);
        PopUpWindowManage.popObj.OpenNetShop(Localization.Localize("HeroDeadWindow-GoToNetShop"));
    }
    /// <summary>
    /// Reads positions and buttons by index 0..Count-1, so the button indices must run from 0
    /// without gaps. The root is deactivated before the buttons are hidden.
    /// </summary>
    public void Close()
    {
        for (int i = 0; i < oldPosList.Count; i++)
        {
            Vector3 pos = (Vector3)oldPosList[i];
            Transform mTrans=(Transform)btnList[i];
            mTrans.localPosition = pos;
        }
        base.gameObject.SetActive(false);
        SetButtonListActive(false);
    }

    /// <summary>
    /// Shifts a button 40 units left of its recorded position while hovered and puts it back
    /// afterwards.
    /// </summary>
    private void OnHoverBtn(GameObject go, bool state)
    {
        int index = int.Parse(go.name.Substring(12, go.name.Length - 12));
        Vector3 oldPos = (Vector3)oldPosList[index];
        if (state)
        {
            go.transform.localPosition = new Vector3(oldPos.x - 40, oldPos.y, oldPos.z);
        }
        else
        {
            go.transform.localPosition = oldPos;
        }
    }

    public void BackStartGameMain()
    {
        Main.sceneMgr.LoadMainMenu(false);
    }
}
