/*
 * Controls a clickable treasure box in the scene. Hovering changes the cursor. Clicking either
 * walks the controlled actor toward the box or, when it is close enough, rolls the loot, turns the
 * actor to face the box and plays the open animations. The rolled loot stays in boxitems until
 * DisplayItemsOnUI passes it to the fight UI and marks the box open. Task boxes stay hidden until
 * ShowBox or restored archive data makes them visible, and CreateBoxArchive and SetBoxData save
 * and restore the id, open and task flags.
 */
using UnityEngine;
using System.Collections;

public class HandleTreasureBox : MonoBehaviour
{
    public int id;
    public bool isTask;
    public bool isOpen;

    private bool canOpen;
    private float distance;
    Actor ob;
    private Vector3 actorPos;

    int money;
    ArrayList boxitems = new ArrayList();

    public void Init()
    {
        ob = Main.actorMgr.GetMajor();
        // A closed task box starts hidden until ShowBox or SetBoxData makes it visible.
        if (!isOpen && isTask)
        {
            gameObject.SetActive(false);
        }
        // ClampForever keeps the open clip on its last frame once it has played, so an opened box
        // stays open.
        animation["open"].wrapMode = WrapMode.ClampForever;
    }
    /// <summary>
    /// Builds boxitems from the treasure table entry for id. Each entry is a two-element ArrayList
    /// of item and count as strings, with "-1" standing for money. Nothing is rolled when the table
    /// has no entry for id.
    /// </summary>
    private void CalcBoxItems()
    {
        OneTreasureData data = TreasureBoxManager.GetTreasureById(id);
        if (data != null)
        {
            System.Random rand = new System.Random();

            int ran;
            int count;
            int ii;
            // The upper bound of Next is exclusive, so the roll lies between lestMoney - 1 and
            // mostMoney. With 10 and 20 that is 9 to 20, and a result of 0 or less adds no money
            // entry.
            money = rand.Next(data.lestMoney - 1, data.mostMoney + 1);
            boxitems = new ArrayList();

            //根据id, 得到item的名称和数量, 第一个项为Money
            ran = rand.Next(100);
            if (money > 0)
            {
                ArrayList boxitem = new ArrayList();
                boxitem.Add("-1");
                boxitem.Add(money.ToString());
                boxitems.Add(boxitem);
            }
            // Each of the four slots rolls 0 to 99 on its own, so proba1 works as a percent
            // chance: 30 passes on rolls 0 to 29, 0 never passes and 100 always does. A passing
            // slot adds one random item from its list, with the count at the same index.
            if (ran < data.proba1)
            {
                count = data.items1.Count;
                ii = rand.Next(count);
                ArrayList boxitem = new ArrayList();
                boxitem.Add(data.items1[ii]);
                boxitem.Add(data.counts1[ii].ToString());
                boxitems.Add(boxitem);
            }

            ran = rand.Next(100);
            if (ran < data.proba2)
            {
                count = data.items2.Count;
                ii = rand.Next(count);
                ArrayList boxitem = new ArrayList();
                boxitem.Add(data.items2[ii]);
                boxitem.Add(data.counts2[ii].ToString());
                boxitems.Add(boxitem);
            }

            ran = rand.Next(100);
            if (ran < data.proba3)
            {
                count = data.items3.Count;
                ii = rand.Next(count);
                ArrayList boxitem = new ArrayList();
                boxitem.Add(data.items3[ii]);
                boxitem.Add(data.counts3[ii].ToString());
                boxitems.Add(boxitem);
            }

            ran = rand.Next(100);
            if (ran < data.proba4)
            {
                count = data.items4.Count;
                ii = rand.Next(count);
                ArrayList boxitem = new ArrayList();
                boxitem.Add(data.items4[ii]);
                boxitem.Add(data.counts4[ii].ToString());
                boxitems.Add(boxitem);
            }
        }
    }
    public void ShowBox()
    {
        gameObject.SetActive(true);
    }
    /// <summary>
    /// Shows the default cursor over an opened box and the TuoDong cursor over a closed one.
    /// </summary>
    public void mouseEnter()
    {
        if (isOpen)
        {
            Main.MouseSet.ChangeMousesor(MouseType.Default);
            return;
        }
        Main.MouseSet.ChangeMousesor(MouseType.TuoDong);
    }
    public void mouseDown()
    {
         if(isOpen)
         {
             return;
         }
         // Loot is rolled at click time, and only once the actor is in range. The facing vector
         // has y zeroed so the actor turns only around the vertical axis.
         if (CheckDistance())
        {
            CalcBoxItems();
            Vector3 vec = transform.position - Main.actorMgr.GetCurControlActor().moveCtrl.GetPosition();
            vec.y = 0f;
            Main.actorMgr.GetCurControlActor().moveCtrl.Look(vec);
            Main.actorMgr.GetCurControlActor().aniCtrl.Play("kaixiang");
            animation.Play();
        }
    }
    /// <summary>
    /// Hands the rolled items to the fight UI and sets isOpen; the isOpen guard keeps a second call
    /// from sending the items again.
    /// </summary>
    private void DisplayItemsOnUI()
    {
        if (!isOpen)
        {
            FightUIInterface.GetBoxItems(boxitems);
            isOpen = true;
        }
    } 
    private ItemInfo GetItemInfo(int _itemId)
    {
        ItemInfo itemInfo = Main.dataMgr.itemData.GetItemInfo(_itemId);
        return itemInfo;
    }
    public TreasureBoxArchive CreateBoxArchive()
    {
        TreasureBoxArchive boxarchive = new TreasureBoxArchive();
        {
            boxarchive.id = id;
            boxarchive.isOpen = isOpen;
            boxarchive.isTask = isTask;
        }
        return boxarchive;
    }
    /// <summary>
    /// Restores the saved flags. An opened box replays its open clip, which ClampForever holds on
    /// the last frame, and only a closed task box is hidden.
    /// </summary>
    public void SetBoxData(TreasureBoxArchive data)
    {
        isOpen = data.isOpen;
        isTask = data.isTask;
        if (isOpen)
        {
            animation.Play("open");
        }

        if (isOpen || !isTask)
        {
            gameObject.SetActive(true);
        }
        else if (!isOpen && isTask)
        {
            gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Returns true when the controlled actor is within s_fClickDistance. Otherwise it sends the
    /// actor toward the point from GetMiddlePoint, or to the box itself when that returns
    /// Vector3.zero. It then registers this box as the left-click target after the move and returns
    /// false. With no controlled actor it also returns false.
    /// </summary>
    private bool CheckDistance()
    {
        Actor curActor = Main.actorMgr.GetCurControlActor();
        if (curActor != null)
        {
            float distance = Vector3.Distance(transform.position, curActor.moveCtrl.GetPosition());
            if (distance > InputController.s_fClickDistance)//触发活动距离
            {
                Vector3 vec = curActor.ai.moveAI.GetMiddlePoint(transform.position, curActor.moveCtrl.GetPosition(), InputController.s_fClickMoveToDistance);
                if (vec == Vector3.zero)
                {
                    vec = transform.position;
                }
                curActor.moveCtrl.MoveTo(vec, ActorMoveType.None);
                curActor.moveCtrl.SetLeftClickTargetAfterMoveTo(this);
                return false;
            }
            return true;
        }
        return false;
    }
}
