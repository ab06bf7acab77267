/*
 * Sends account, shop and reward requests to the game server, calling GameServer.Connect again for
 * each request, and passes the answers to ItemManager, JXNetConfig and the prompt text display.
 * Each failure shows a localized prompt with colour value 2 and stops.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 网络管理: 把登录激活, 商城购买, 使用商城物品, 邮件物品与奖励的请求发给服务器(Config/ServerCfg.xml中的GameLogin),
/// 再把回答交给已有的处理代码(ItemManager的Receive/Response方法, 提示, JXNetConfig.SaveUserInfo).
/// </summary>
public class NetManager
{
	public bool loginFlag = false;

	private GameServer GetServer()
	{
		return GameServer.Connect(JXNetConfig.ipServer, JXNetConfig.portServer);
	}

	// 登录注册激活
	public IEnumerator SendActivationAndReg(string user, string password, string code)
	{
		// As a coroutine, the blocking server call is delayed by one frame.
		yield return null;
		if (GetServer().ActivationAndReg(user, password, code))
		{
			// loginFlag records the outcome of the last attempt and is reset to false on failure.
			loginFlag = true;
			JXNetConfig.userAccount = user;
			JXNetConfig.SaveUserInfo(user, password, code);
			FightUIInterface.OpenEnterGame();
			FightUIInterface.ShowPromptText(Localization.Localize("NetMgr-DengLuChengGong"), 1, 3f);
		}
		else
		{
			loginFlag = false;
			FightUIInterface.ShowPromptText(Localization.Localize("NetMgr-DengLuShiBai"), 2, 3f);
		}
	}

	// 取得帐号的邮件物品和实物物品
	public void GetUserBonusItems()
	{
		// Mail items and real items come from two separate server calls, each handed to
		// ItemManager unchanged.
		Main.itemMgr.ReceiveMailItems(GetServer().GetMailItems(JXNetConfig.userAccount));
		Main.itemMgr.ReceiveRealItems(GetServer().GetRealItems(JXNetConfig.userAccount));
	}

	// 击杀后尝试获得奖励
	public void TryGetBonus()
	{
		RealItemInfo info = GetServer().TryGetBonus(JXNetConfig.userAccount);
		// A null answer means no bonus, and nothing else happens.
		if (info != null)
		{
			Main.itemMgr.ObtainBonus(info.nID, info.strName, info.nNum);
		}
	}

	// 商城购买
	public void BuyItem(uint i_nItemID, uint i_nNum)
	{
		int nTotal = GetServer().BuyItem(JXNetConfig.userAccount, i_nItemID, i_nNum);
		// A negative total means the purchase failed; otherwise the total is passed to
		// ItemManager.
		if (nTotal < 0)
		{
			FightUIInterface.ShowPromptText(Localization.Localize("NetMgr-WeiZhiFu"), 2, 3f);
			return;
		}
		// IDs above int.MaxValue become negative in the cast to int.
		Main.itemMgr.ResponseBuyItem((int)i_nItemID, nTotal);
	}

	// 使用商城物品
	public void UseItem(uint i_nItemID, int i_nNum)
	{
		// On failure ItemManager is not told, so the item count there stays unchanged.
		if (!GetServer().UseItem(JXNetConfig.userAccount, i_nItemID, i_nNum))
		{
			FightUIInterface.ShowPromptText(Localization.Localize("NetMgr-WeiZhiFu"), 2, 3f);
			return;
		}
		Main.itemMgr.ResponseUseItem((int)i_nItemID, i_nNum);
	}
}
