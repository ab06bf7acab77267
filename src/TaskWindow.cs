/*
 * The task log window, with two pages of which only one is active at a time. InitAwake finds both
 * pages and hooks both title buttons to one handler, which tells them apart by the clicked
 * object's name. Open shows the window, initializes both page managers on the first open only, and
 * always starts on the current-task page.
 */
using UnityEngine;

/// <summary>
/// 任务日志: 当前任务(CurrentTaskManage)和已完成任务(FinishTaskManage)两页, 用 CurrTaskButton/FinishTaskButton 切换.
/// </summary>
public class TaskWindow : MonoBehaviour
{
    private CurrentTaskManage currTaskObj;     //当前任务
    private FinishTaskManage finishTaskObj;    //已完成任务
    private bool isInitTask;

    public void InitAwake()
    {
        transform.localPosition = Vector3.zero;
        currTaskObj = transform.Find("CurrentTaskUI").GetComponent<CurrentTaskManage>();
        finishTaskObj = transform.Find("FinishTaskUI").GetComponent<FinishTaskManage>();
        UIEventListener.Get(transform.Find("TitleList/CurrTaskButton").gameObject).onClick += OnClickTaskTitle;
        UIEventListener.Get(transform.Find("TitleList/FinishTaskButton").gameObject).onClick += OnClickTaskTitle;
        gameObject.SetActive(false);
    }

    public void Open()
    {
        gameObject.SetActive(true);
        // 两页的任务列表在第一次打开时才初始化
        if (!isInitTask)
        {
            isInitTask = true;
            currTaskObj.InitAwake();
            finishTaskObj.InitAwake();
        }
        ShowTaskPage(false);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    private void OnClickTaskTitle(GameObject go)
    {
        // Any name other than FinishTaskButton, including CurrTaskButton, selects the current-task
        // page.
        ShowTaskPage(go.name == "FinishTaskButton");
    }

    private void ShowTaskPage(bool isFinish)
    {
        // The chosen page is activated before its Display fills it.
        currTaskObj.gameObject.SetActive(!isFinish);
        finishTaskObj.gameObject.SetActive(isFinish);
        if (isFinish)
        {
            finishTaskObj.Display();
        }
        else
        {
            currTaskObj.Display();
        }
    }
}
