/*
 * Keeps currentPage within 1..totalPage and in step with a CustomScrollBar. Wheel and button input
 * go through SetPage, which fires the matching event only when the page actually changes. Each
 * Update either reads a drag from the bar and turns it into a page, or pushes the page into the
 * bar when it changed some other way or totalPage changed.
 */
using UnityEngine;

/// <summary>
/// 列表翻页: 鼠标滚轮, 上下按钮和拖动滚动条都换页(1 到 totalPage), 换页后发对应事件, 滚动条跟随当前页.
/// </summary>
public class ChangePageManage : MonoBehaviour
{
    public delegate void ChangePageEvent(GameObject go, int page);
    public event ChangePageEvent onMouseClickEvent;     //按钮翻页
    public event ChangePageEvent onMouseScrollEvent;    //滚轮翻页
    public event ChangePageEvent onMoveScrollEvent;     //拖动滚动条翻页

    public int lineCount = 1;       //一页移动几行
    public int pageTotal = 1;       //一页显示几个
    public int totalPage;
    public int currentPage = 1;
    public CustomScrollBar myCustomScrollbar;
    public float onScrollCDTime = 0.2f;     //滚轮翻页间隔

    private float scrollCD;
    /// <summary>
    /// -1 means the bar has not been synced yet. The first Update pushes the page into the bar
    /// before any drag is read.
    /// </summary>
    private float barValue = -1f;
    private int barPage;
    private int barTotalPage;

    public void MouseScrollSetPage(float delta)
    {
        if (scrollCD > 0)
        {
            return;
        }
        // The cooldown restarts on every wheel tick that gets past the check, even one at the
        // first or last page. This limits wheel paging to one page per onScrollCDTime seconds.
        scrollCD = onScrollCDTime;
        // 滚轮向上为上一页
        if (SetPage(currentPage + (delta > 0 ? -1 : 1)) && onMouseScrollEvent != null)
        {
            onMouseScrollEvent(gameObject, currentPage);
        }
    }

    public void MouseClickSetPage(int addPage)
    {
        if (SetPage(currentPage + addPage) && onMouseClickEvent != null)
        {
            onMouseClickEvent(gameObject, currentPage);
        }
    }

    private bool SetPage(int page)
    {
        // Rejecting the current page stops events firing for no-op input, such as clicking past
        // the last page.
        if (page < 1 || page > totalPage || page == currentPage)
        {
            return false;
        }
        currentPage = page;
        return true;
    }

    private void Update()
    {
        if (scrollCD > 0)
        {
            scrollCD -= Time.deltaTime;
        }
        if (myCustomScrollbar == null)
        {
            return;
        }
        if (barValue >= 0 && myCustomScrollbar.scrollValue != barValue)
        {
            // 滚动条被拖动
            barValue = myCustomScrollbar.scrollValue;
            // Example: with totalPage 5, dragging the bar to 0.8 gives RoundToInt(3.2) + 1 = page
            // 4.
            int page = totalPage > 1 ? Mathf.RoundToInt(barValue * (totalPage - 1)) + 1 : 1;
            barPage = page;
            if (page != currentPage)
            {
                currentPage = page;
                if (onMoveScrollEvent != null)
                {
                    onMoveScrollEvent(gameObject, currentPage);
                }
            }
        }
        else if (barValue < 0 || barPage != currentPage || barTotalPage != totalPage)
        {
            barPage = currentPage;
            barTotalPage = totalPage;
            // This is the inverse of the drag mapping: page 3 of 5 gives 0.5. With one page or
            // none, the bar sits at 0.
            barValue = totalPage > 1 ? (currentPage - 1) / (float)(totalPage - 1) : 0f;
            myCustomScrollbar.scrollValue = barValue;
        }
    }
}
