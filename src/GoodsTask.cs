/*
 * Applies one change chosen by goodstype: it adds or removes an item or money, sets the main
 * character's HP percent, adds experience, or grants and uses an item. A goods id of -1 means
 * money, which SetJinBi handles while also building the prompt. Deductions branch the node, taking
 * firstid on success and secondid on failure, while the other types finish with an empty string. A
 * goodstype matching no branch leaves the node unfinished.
 */
using System;
using UnityEngine;

/// <summary>
/// 获得物品类
/// </summary>
public class GoodsTask : Task
{
    private MainTaskNode curNode;
    private bool succeed;
    /// <summary>
    /// Localized prefixes for the gain and loss prompts, loaded on each Exec.
    /// </summary>
    private string huoqu = string.Empty;
    private string shiqu = string.Empty;
    private int goodId;

    public GoodsTask()
    {
    }

    public override void Exec(MainTaskNode taskNode)
    {
        curNode = taskNode;
        succeed = false;
        huoqu = Localization.Localize("GameTip-huode");
        shiqu = Localization.Localize("GameTip-shiqu");

        goodId = GameData.ReadInt(taskNode.goodsid);

        if (taskNode.goodstype == SetGoodsType.AddGoods)//物品类
        {
            if (goodId == -1)
            {
                SetJinBi();
            }
            else
            {
                // int.Parse throws on a non-numeric goodsnum, while the UseGood branch reads
                // goodsnum with GameData.ReadInt.
                Main.itemMgr.ObtainItem(goodId, int.Parse(taskNode.goodsnum));
                ItemInfo i1 = Main.dataMgr.itemData.GetItemInfo(goodId);
                if (i1 != null)
                {
                    string name = GameData.GetItemName(i1.szName);
                    FightUIInterface.NGUILabelShowPromptText(huoqu + name, 3);
                }
                else
                {
                    Debug.LogError("not have this Goods ID:" + goodId);
                }
            }
            Finish(taskNode.id, string.Empty, false);
        }
        else if (taskNode.goodstype == SetGoodsType.DeductGoods)//丢失物品
        {
            if (goodId == -1)
            {
                int Inum = SetJinBi();
                // Only a return of 2, a successful change with a non-positive amount, takes
                // firstid. A positive amount returns 1 or -1 and takes secondid.
                if (Inum == 2)
                {
                    Finish(taskNode.id, taskNode.firstid, false);
                }
                else
                {
                    Finish(taskNode.id, taskNode.secondid, false);
                }
            }
            else if (Main.itemMgr.DropItem(goodId, int.Parse(taskNode.goodsnum)))
            {
                // DropItem returned true here, so the loss prompt is shown and firstid is taken. A
                // false result takes secondid below.
                ItemInfo i2 = Main.dataMgr.itemData.GetItemInfo(goodId);
                if (i2 != null)
                {
                    string name = GameData.GetItemName(i2.szName);
                    FightUIInterface.NGUILabelShowPromptText(shiqu + name, 3);
                }
                else
                {
                    Debug.LogError("not have this Goods ID:" + goodId);
                }
                Finish(taskNode.id, taskNode.firstid, false);
            }
            else
            {
                Finish(taskNode.id, taskNode.secondid, false);
            }
        }
        else if (taskNode.goodstype == SetGoodsType.SetBlood)//设置玩家血量
        {
            if (taskNode.allNodeint > 0)//在剧情里面设置血百分比.
            {
                // Zero or negative percentages leave HP untouched.
                Main.actorMgr.SetMajorHPPercent(taskNode.allNodeint);
            }
            Finish(taskNode.id, string.Empty, false);
        }
        else if (taskNode.goodstype == SetGoodsType.AddExp) //设置经验
        {
            if (taskNode.Exp > 0)//在剧情里面设置经验.
            {
                Main.actorMgr.AddExp(taskNode.Exp);
            }
            Finish(taskNode.id, string.Empty, false);
        }
        else if (taskNode.goodstype == SetGoodsType.UseGood)
        {
            int num = GameData.ReadInt(taskNode.goodsnum);
            // The item is granted first and then used by the main character.
            Main.itemMgr.ObtainItem(goodId, num);

            Actor actor = Main.actorMgr.GetMajor();
            Main.itemMgr.UseItem(actor, goodId, false);

            Finish(taskNode.id, string.Empty, false);
        }
    }

    /// <summary>
    /// 设置金币数量
    /// </summary>
    private int SetJinBi()
    {
        // Changes money by goodsnum and shows a prompt. It returns 1 for a gain and 2 for a loss,
        // with zero counted as a loss, and -1 or -2 when ChangeMoney fails for a positive or
        // non-positive amount.
        int money = GameData.ReadInt(curNode.goodsnum);
        succeed = Main.itemMgr.ChangeMoney(money);
        if (succeed)
        {
            string sten = string.Empty;
            string shi = string.Empty;
            string goodsNum = curNode.goodsnum;
            string wen = Localization.Localize("GameTip-wen");
            string liang = Localization.Localize("GameTip-liang");
            int lengeh = goodsNum.Trim().Length;
            if (money > 0)
            {
                // Four or more digits are split into the leading part, liang, the last three
                // digits and wen. For example, "12500" gives "12" and "500", and "3000" gives "3"
                // with "000" shown as "0".
                if (lengeh < 4)
                {
                    FightUIInterface.NGUILabelShowPromptText(huoqu + goodsNum + wen, 3);
                }
                else
                {
                    sten = goodsNum.Substring(0, lengeh - 3);
                    shi = goodsNum.Substring(lengeh - 3, 3);
                    if (shi == "000")
                    {
                        shi = "0";
                    }
                    FightUIInterface.NGUILabelShowPromptText(huoqu + sten + liang + shi + wen, 3);
                }

                return 1;
            }
            else
            {
                // Drops the first character, the minus sign. For example, "-2500" becomes "2500"
                // and is shown as "2" and "500"; here "000" is not shortened.
                lengeh -= 1;
                goodsNum = goodsNum.Substring(1, lengeh);
                if (lengeh < 4)
                {
                    // Loss prompts pass 2 as the second argument, while gain prompts pass 3.
                    FightUIInterface.NGUILabelShowPromptText(shiqu + goodsNum + wen, 2);
                }
                else
                {
                    sten = goodsNum.Substring(0, lengeh - 3);
                    shi = goodsNum.Substring(lengeh - 3, 3);
                    FightUIInterface.NGUILabelShowPromptText(shiqu + sten + liang + shi + wen, 2);
                }

                return 2;
            }
        }
        else
        {
            if (money > 0)
            {
                return -1;
            }
            else
            {
                return -2;
            }
        }
    }
}
