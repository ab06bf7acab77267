/*
 * The poem-answer panel. Open shows a question, clears the answer box and focuses it. On the sure
 * button, the trimmed input is compared with the trimmed answer, and the result goes to
 * Main.uiMgr.TiShi. InitAwake must run before Open, because it finds the label and input and hooks
 * the button.
 */
using UnityEngine;

/// <summary>
/// 填词(诗词)任务面板: 显示题目, 玩家输入后点确定, 结果通过 Main.uiMgr.TiShi 交回任务.
/// </summary>
public class TaskShiCiSelected : MonoBehaviour
{
    private UILabel tipLa;      //题目
    private UIInput answerInput;    //答案输入
    private string resultStr;   //正确答案
    private bool isOver;        //答错也结束

    public void InitAwake()
    {
        transform.localPosition = Vector3.zero;
        tipLa = transform.Find("TipLabel").GetComponent<UILabel>();
        answerInput = transform.Find("AnswerInput").GetComponent<UIInput>();
        UIEventListener.Get(transform.Find("SureButton").gameObject).onClick += OnClickSure;
        gameObject.SetActive(false);
    }

    public void Open(string tip, string result, bool over)
    {
        tipLa.text = tip;
        resultStr = result;
        isOver = over;
        answerInput.text = string.Empty;
        gameObject.SetActive(true);
        answerInput.selected = true;
    }

    public void OnClickSure(GameObject go)
    {
        // Only the two ends are trimmed, so case and inner spaces still count: " ab " matches
        // "ab", but "a b" does not.
        bool isRight = answerInput.text.Trim() == resultStr.Trim();
        // 不是一次定结果时, 答错清空重填
        if (!isRight && !isOver)
        {
            answerInput.text = string.Empty;
            return;
        }
        // Deselecting drops keyboard focus from the input before the panel hides.
        answerInput.selected = false;
        gameObject.SetActive(false);
        // The result is reported once, after the panel is hidden; with no TiShi set, the answer is
        // dropped.
        if (Main.uiMgr.TiShi != null)
        {
            Main.uiMgr.TiShi(isRight);
        }
    }
}
