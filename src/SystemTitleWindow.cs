/*
 * Runs the system title window: it caches grouped title-grid buttons and the title-bar image
 * buttons by their numeric name suffixes. Open marks title entry 5 as pressed, activates the
 * window and sets the grid buttons to pixel-perfect size. Close reverses the title state.
 * BackGameEnter asks the scene manager to load the main menu.
 */
using System.Collections;
using UnityEngine;

public class SystemTitleWindow : MonoBehaviour
{
    private Hashtable titleList = new Hashtable();
    private Hashtable imgBtnList = new Hashtable();

    public void InitAwake()
    {
        this.transform.localPosition = Vector3.zero;
        Transform titleGrid = this.transform.Find("TitleGrid");
        for (int i = 0; i < titleGrid.childCount; i++)
        {
            Transform curr = titleGrid.GetChild(i);
            UIImageButton[] btnList = curr.GetComponentsInChildren<UIImageButton>();
            ArrayList l = new ArrayList();
            // Each TitleGrid child is keyed by the integer after its first eleven name characters
            // and maps to an ArrayList of its image buttons. The keys must run from 0 to Count-1
            // for SetSystemTitleBtnInit.
            int num = int.Parse(curr.name.Substring(11, curr.name.Length - 11));
            for (int k = 0; k < btnList.Length; k++)
            {
                UIImageButton img = btnList[k];
                l.Add(img);
            }
            titleList.Add(num, l);
        }

        Transform titleListObj = this.transform.Find("PublicBG/UITitleAnchor/UITitle").GetComponent<Transform>();
        for (int j = 0; j < titleListObj.childCount; j++)
        {

            Transform curr = titleListObj.GetChild(j);
            // Uses the same five-character prefix rule and entry-5 handling as the settings
            // window's title bar.
            int i = int.Parse(curr.name.Substring(5, curr.name.Length - 5));
            imgBtnList.Add(i, curr.Find("Image Button").GetComponent<UIImageButton>());
        }
    }

    public void Open()
    {
        SetGameTitleState(true);
        this.gameObject.SetActive(true);
        SetSystemTitleBtnInit();
    }

    public void Close()
    {
        // Unlike Open, the object is deactivated before the title state is reset.
        this.gameObject.SetActive(false);

        SetGameTitleState(false);
    }

    private void SetSystemTitleBtnInit()
    {
        for (int j = 0; j < titleList.Count; j++)
        {
            ArrayList bs = (ArrayList)titleList[j];
            foreach (UIImageButton curr in bs)
            {
                curr.target.MakePixelPerfect();
            }
        }
    }

    private void SetGameTitleState(bool flg)
    {
        for (int i = 0; i < imgBtnList.Count; i++)
        {
            UIImageButton img = (UIImageButton)imgBtnList[i];
            if (i == 5)
            {
                if (flg)
                {
                    img.enabled = false;
                    img.target.spriteName = img.pressedSprite;
                }
                else
                {
                    img.enabled = true;
                    img.target.spriteName = img.normalSprite;
                }
            }
            img.target.MakePixelPerfect();
        }
    }
    public void BackGameEnter()
    {
        // The false argument is passed straight to LoadMainMenu.
        Main.sceneMgr.LoadMainMenu(false);
    }
}
