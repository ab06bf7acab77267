/*
 * Boots 750 frames, then checks the main menu is loaded in Normal state, with item data present
 * and no exception logged.
 */
using UnityEngine;
using Xunit;

public class BootTests
{
	[Fact]
	public void BootLoadsTablesAndOpensMainMenu()
	{
		GameHost.Boot(750);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.NotNull(Main.dataMgr.itemData);
		Assert.Equal("Normal", Main.stateMgr.getCurrState().ToString());
		Assert.True(GameObject.Find("EnterGameButtonPanel").activeSelf);
		Assert.DoesNotContain("Exception:", GameHost.Log);
	}
}
