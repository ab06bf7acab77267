// Stand-in for the game's server (licence/machine-code check, sign-in and activation, shop billing, mail and bonus items).
// The server is not rebuilt: the client (NetManager) reaches this class in-process at the address of Config/ServerCfg.xml.
// As licence and sign-in server it always refuses; as billing it answers unpaid unless a test's own call sets it; it gives no bonus.
using System.Collections;

public class GameServer
{
	private static GameServer instance = new GameServer();
	private static bool bBillingPaid = false;

	// Only a test calls this: the game never pays through the stand-in.
	public static void SetBillingPaidForTest(bool i_bPaid)
	{
		bBillingPaid = i_bPaid;
	}

	public static GameServer Connect(string i_strIp, int i_nPort)
	{
		UnityEngine.Debug.Log("GameServer stand-in reached at " + i_strIp + ":" + i_nPort);
		return instance;
	}

	public bool CheckMachineCode(string i_strMachineCode)
	{
		return false;
	}

	public bool ActivationAndReg(string i_strUser, string i_strPassword, string i_strCode)
	{
		return false;
	}

	// Answers the buyer's new total of the item, or -1 when the purchase is not paid.
	public int BuyItem(string i_strAccount, uint i_nItemID, uint i_nNum)
	{
		return bBillingPaid ? (int)i_nNum : -1;
	}

	public bool UseItem(string i_strAccount, uint i_nItemID, int i_nNum)
	{
		return bBillingPaid;
	}

	public ArrayList GetMailItems(string i_strAccount)
	{
		return new ArrayList();
	}

	public ArrayList GetRealItems(string i_strAccount)
	{
		return new ArrayList();
	}

	public RealItemInfo TryGetBonus(string i_strAccount)
	{
		return null;
	}
}
