/*
 * A login and registration window built from UI input widgets. InitAwake must run first: it finds
 * the username and password fields and indexes the activation-code boxes by the number in each
 * box's name. It also subscribes to their typing events, blanks all placeholder text and hides the
 * window. OnInputJiHuo moves keyboard focus between code boxes as the user types. OnClickDengLu
 * joins the boxes into one code and starts a network coroutine.
 */
using UnityEngine;
using System.Collections;

public class DengLuZhuCeWindow : MonoBehaviour
{
    private GameObject dengluWnd;

    private UIInput userInput;
    private UIInput passwordInput;
    /// <summary>
    /// Maps each code box's integer index to its UIInput.
    /// </summary>
    private Hashtable jihuoList = new Hashtable();

    /// <summary>
    /// Index of the code box that focus moves to next.
    /// </summary>
    private int uiCount;

    public void InitAwake()
    {
        transform.localPosition = Vector3.zero;

        dengluWnd = transform.Find("DengLuUI").gameObject;

        userInput = transform.Find("DengLuUI/UserUI/Input").GetComponent<UIInput>();
        passwordInput = transform.Find("DengLuUI/PasswordUI/Input").GetComponent<UIInput>();
        
        UILabel tishiLabel = transform.Find("DengLuUI/JiHuoMaUI/TiShiLabel").GetComponent<UILabel>();
        tishiLabel.text = Localization.Localize("InputTiShi0") + " [ff0000]Ctrl+V[-] " + Localization.Localize("InputTiShi1");

        Transform grid = transform.Find("DengLuUI/JiHuoMaUI/InputGrid");
        for (int i = 0; i < grid.childCount; i++)
        {
            Transform child = grid.GetChild(i);
            // The name's first five characters are dropped, so a child named "Input3" gets key 3.
            // A duplicate index makes Hashtable.Add throw.
            int index = int.Parse(child.name.Substring(5, child.name.Length - 5));
            UIInput inputUi = child.GetComponent<UIInput>();
            jihuoList.Add(index, inputUi);

            UIEventListener inputListener = UIEventListener.Get(inputUi.gameObject);
            inputListener.onInput += OnInputJiHuo;
        }

        SetInputDefaultText();

        Close();
        
    }

    
    void OnInputJiHuo(GameObject go, string text)
    {
        int inputIndex = int.Parse(go.name.Substring(5, go.name.Length - 5));
        uiCount = inputIndex;

        // On backspace, focus moves back only when this box is already empty. The index is clamped
        // so it stays at 0 or above.
        if (text == "\b")
        {
            UIInput input = ((UIInput)jihuoList[inputIndex]);
            if (input.text.Length > 0)
            {
                return;
            }
            uiCount--;
            if (uiCount <= 0)
            {
                uiCount = 0;
            }
            UIInput last = ((UIInput)jihuoList[uiCount]);
            last.selected = true;
        }
        else
        {
            uiCount++;
            // With four boxes, typing in box 3 makes uiCount 4, and focus stays put.
            if (uiCount >= jihuoList.Count)
            {
                return;
            }

            UIInput input = ((UIInput)jihuoList[inputIndex]);
            if (input.text.Length == 5)
            {
                UIInput next = ((UIInput)jihuoList[uiCount]);
                next.selected = true;
            }
        }
    }

    public void Open()
    {
        gameObject.SetActive(true);
    }

    private void SetInputDefaultText()
    {
        userInput.defaultText = string.Empty;
        passwordInput.defaultText = string.Empty;

        userInput.label.text = string.Empty;
        passwordInput.label.text = string.Empty;
        // Reads keys 0 to Count-1, so box numbering must run contiguously from 0.
        for (int i = 0; i < jihuoList.Count; i++)
        {
            UIInput ui = ((UIInput)jihuoList[i]);
            ui.defaultText = string.Empty;
            ui.label.text = string.Empty;
        }


    }
    public void Close()
    {
        gameObject.SetActive(false);
        dengluWnd.SetActive(true);
    }

    public void OpenZhuCe()
    {
        dengluWnd.SetActive(false);
    }

    public void OnClickDengLu(GameObject go)
    {
        string user = userInput.text == string.Empty ? string.Empty : userInput.text;
        string password = passwordInput.text == string.Empty ? string.Empty : passwordInput.text;

        string jihuoCode = string.Empty;
        // The boxes are joined in the Hashtable's enumeration order, which the key values do not
        // set.
        foreach (DictionaryEntry de in jihuoList)
        {
            UIInput ui = (UIInput)de.Value;
            jihuoCode += ui.text;
        }

        // The coroutine belongs to this object, so Close, which deactivates it, also halts the
        // request.
        StartCoroutine(Main.netMgr.SendActivationAndReg(user, password, jihuoCode));
    }

}
