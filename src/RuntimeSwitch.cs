/*
 * Holds process-wide runtime settings as statics: a debug environment, set to DebugEnv.Normal at
 * start, and an array of scene names. The array is public and can be changed at runtime. It has 37
 * entries, is not sorted, and "TianRenJiaoShiNei" appears twice, so a lookup such as Array.IndexOf
 * finds the first copy. String comparisons are case-sensitive by default, so the entry
 * "langXieshan" must be matched with that casing.
 */
using UnityEngine;

public class RuntimeSwitch
{
    /// <summary>
    /// Shared by all code that reads RuntimeSwitch.Env; a change here applies everywhere at once.
    /// </summary>
    public static DebugEnv Env = DebugEnv.Normal;

    //场景名称
    public static string[] SceneNames = 
    {"BaiYaoMen",
                                     "CuiYanMen",
                                     "GameStart",
                                     "GuanYinTangCun",
                                     "HangZhouFenDuo",
                                     "HanTan",
                                     "HuaBeiGuanDao",
                                     "KuJing",
                                     "langXieshan",
                                     "LuoYingZhen",
                                     "LinAn",
                                     "LinAnJiaoWai",
                                     "MainMenu",
                                     "NanJiang01",
                                     "NanJiang02",
                                     "RongJinZongBu",
                                     "SanYuanLou",
                                     "ShaoLinSi",
                                     "SongShanShanDao",
                                     "TestScene",
                                     "TianRenJiaoDiGong",
                                     "TianRenJiaoShiNei",
                                     "TianRenJiaoHouYuan_FB",
                                     "TianRenJiaoShiNei",
                                     "TianRenJiaoZongTan_FB",
                                     "WuDuJiao",
                                     "WuLingZhen",
                                     "WuXianChi",
                                     "XiChunLou",
                                     "XiHuXiaoDao",
                                     "XiJianZhuangLaoFang",
                                     "XiNanGuanDao",
                                     "YueXiangLou",
                                     "TianRenJiaoHouYuan",
                                     "TianRenJiaoZongTan",
                                     "WuLingShan",
                                     "XiJianZhuang"
                                 };
}
