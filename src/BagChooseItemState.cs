using UnityEngine;

/// <summary>
/// 背包的物品分类按钮(ArmButtonList), 与商店的 ShopTitleManage 相同, 自己在 Awake 初始化.
/// </summary>
public class BagChooseItemState : ShopTitleManage
{
    private void Awake()
    {
        InitAwake();
    }
}
