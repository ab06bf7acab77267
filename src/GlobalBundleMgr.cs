/*
 * Holds static tables of bundle names: five arrays that AssetManager.LoadGlobalRes walks to
 * preload const bundles, and two dictionaries that map a scene name to its camera bundle name and
 * its level bundle name. The static constructor fills all of them once, before the first access to
 * any static member, so no explicit init call is needed. Entries are bare names, and the loader
 * adds the folder and the .ABdata extension, so the folder for each array is set in LoadGlobalRes
 * rather than here.
 */
using System.Collections.Generic;

//  Save const bundle name
public class GlobalBundleMgr  {
    /// <summary>
    /// Loaded from Effects/ as Effect, so diaoluo_E becomes
    /// AssetBaseUrl+"Effects/diaoluo_E.ABdata"; these are also the effect names that
    /// queryConstAsset finds in constPool.
    /// </summary>
    public static string[] GlobalEffect;
    /// <summary>
    /// Loaded from Character/ with type RoleTexture, while RoleUI also comes from Character/ but
    /// with type Character.
    /// </summary>
    public static string[] A001BodyTexture;
	public static string[] RoleUI;
	/// <summary>
	/// Loaded from Sound/ as Sound; the _S suffix is not required, as the last two entries show.
	/// </summary>
	public static string[] GlobalSound;
	/// <summary>
	/// Loaded from Weapon/ as Weapon, so 101_R gives Weapon/101_R.ABdata.
	/// </summary>
	public static string[] GlobalWeapon;
	
	/// <summary>
	/// Keys are scene names compared case-sensitively by the default comparer, so a lookup must
	/// match spellings such as langXieshan exactly.
	/// </summary>
	public static Dictionary<string,string> SceneCameraDic;
	/// <summary>
	/// Same keys as SceneCameraDic, but the values follow their own pattern: BaiYaoMenKeFang maps
	/// to LevelBYMKF here and CameraBYMSN there, and YeWai001 to LevelYW001 against CameraYW01, so
	/// neither table can be derived from the other.
	/// </summary>
	public static Dictionary<string,string> SceneLevelDic;
	public GlobalBundleMgr (){
		
	}
	
	/// <summary>
	/// An exception here, such as a repeated key from Dictionary.Add, makes every later access to
	/// this class throw TypeInitializationException.
	/// </summary>
	static GlobalBundleMgr(){
		// All five arrays share one constPool key space, so a name listed twice is loaded once,
		// with the type of whichever coroutine reaches LoadGlobalAsset first.
		GlobalEffect = new string[]{
            "diaoluo_E",
            "bingdong_E",
            "gongfangyiti",
            "huifuxiaoguo",
            "huixue_E",
            "sangong_E",
            "shengji_E",
            "shouji_H",
            "shoujibiao_H",
            "shoujiChi_H",
            "shoujidao_H",
            "shoujidaonpc_H",
            "shoujidu_H",
            "shoujijian_H",
            "shoujijiannpc_H",
            "shoujiXiao_H",
            "yangxing_E",
            "yinxing_E",
            "duxing_E",
            "hunyuan_E",
            "yunxuan_E",
            "xuanzhongdiren_E",
            "xuanzhongyoujun_E",
            "yangchen_E"
        };
        A001BodyTexture = new string[]{
            "A001_body01",
            "A001_body01_1",
            "A001_body01_2",
            "A001_body01_3",
            "A001_body01_4"
        };
        RoleUI = new string[]{
            "A001UI",
            "A002UI",
            "A003UI",
			"A004UI",
			"A005UI"
		};
		GlobalSound=new string[]{
			"biaoqianqiehuan_S",
			"chushougoumai_S",
			"dakaijiemian_S",
			"dianjibiaoti_S",
			"dianjigouxuan_S",
			"guanbijiemian_S",
			"jueseqiehuan_S",
			"qiehuanjiemian_S",
			"qiehuanjneigong_S",
			"renwuditu_S",
			"shubiaofangzhi_S",
			"shubiaonianlian_S",
			"shubiaoxiangying_S",
			"tanchuerjikuang_S"	,
			"yzhg0618",
			"AoJianJiangHu"
		};
		
		GlobalWeapon=new string[]{
			"101_R",
			"102_R",
			"201_R",
			"202_R",
			"301_R",
			"302_R",
			"401_R",
			"402_R",
			"501_R",
			"502_R",
            "1000_R",
            "1110_R",
            "1111_R",
            "1112_R",
            "1113_R",
            "1114_R",
            "1115_R",
            "1116_R",
            "1117_R",
            "1118_R",
            "1119_R",
            "1120_R",
            "1121_R",
            "1122_R",
            "1123_R",
            "1130_R",
            "1131_R",
            "1132_R",
            "1133_R",
            "1134_R",
            "1140_R",
            "1141_R",
            "1142_R",
            "1143_R",
            "1144_R",
            "1150_R",
            "1151_R",
            "1152_R",
            "1153_R",
            "1154_R",
            "1155_R",
            "1156_R",
            "1700_R",
            "1701_R",
            "1702_R"
		};
		
		// Add is used rather than the indexer, so a repeated scene name throws instead of silently
		// overwriting.
		Dictionary<string,string> dic=new Dictionary<string, string>();
		dic.Add("BaiYaoMen","CameraBYM");
		dic.Add("BaiYaoMenKeFang","CameraBYMSN");
		dic.Add("CuiYanMen","CameraCYM");
		
		dic.Add("GuanYinTangCun","CameraGYTC");
		dic.Add("HangZhouFenDuo","CameraHZFD");
		dic.Add("HanTan","CameraHT");
		
		dic.Add("HuaBeiGuanDao","CameraHBGD");
		dic.Add("KuJing","CameraKJ");
		dic.Add("LinAn","CameraLA");
		
		dic.Add("LinAnJiaoWai","CameraLAJW");
		dic.Add("langXieshan","CameraLXS");
		dic.Add("LuoYingZhen","CameraLYZ");
		
		dic.Add("NanJiang01","CameraNJ1");
		dic.Add("NanJiang02","CameraNJ2");
		dic.Add("RongJinZongBu","CameraRJZB");
		
		dic.Add("ShaoLinSi","CameraSLS");
		dic.Add("SongShanShanDao","CameraSSSD");
		dic.Add("SanYuanLou","CameraSYL");
		
		dic.Add("TianRenJiaoDiGong","CameraTRJDG");
		dic.Add("TianRenJiaoHouYuan","CameraTRJHY");
		dic.Add("TianRenJiaoHouYuan_FB","CameraTRJHYFB");
		
		dic.Add("TianRenJiaoLaoFang","CameraTRJLF");
		dic.Add("TianRenJiaoShiNei","CameraTRJSN");
		dic.Add("TianRenJiaoZongTan","CameraTRJZT");
		
		dic.Add("TianRenJiaoZongTan_FB","CameraTRJZTFB");
		dic.Add("WuDuJiao","CameraWDJ");
		dic.Add("WuLingShan","CameraWLS");
		
		dic.Add("WuLingZhen","CameraWLZ");
		dic.Add("WuXianChi","CameraWXC");
		dic.Add("XiChunLou","CameraXCL");
		
		dic.Add("XiHuXiaoDao","CameraXHXD");
		dic.Add("XiJianZhuang","CameraXJZ");
		dic.Add("XiJianZhuangLaoFang","CameraXJZLF");
		
		dic.Add("XiNanGuanDao","CameraXNGD");
		dic.Add("YueXiangLou","CameraYXL");
		dic.Add("YW_TianRenJiaoHouYuan","CameraTRJHYYW");
		
		dic.Add("YW_TianRenJiaoZongTan","CameraTRJZTYW");
		dic.Add("YeWai001","CameraYW01");
		dic.Add("YeWai002","CameraYW02");
		
		dic.Add("YeWai003","CameraYW03");
		dic.Add("YeWai004","CameraYW04");
		dic.Add("YeWai005","CameraYW05");
		SceneCameraDic=dic;
		
		Dictionary<string,string> dics=new Dictionary<string, string>();
		dics.Add("BaiYaoMen","LevelBYM");
		dics.Add("BaiYaoMenKeFang","LevelBYMKF");
		dics.Add("CuiYanMen","LevelCYM");
		
		dics.Add("GuanYinTangCun","LevelGYTC");
		dics.Add("HangZhouFenDuo","LevelHZFD");
		dics.Add("HanTan","LevelHT");
		
		dics.Add("HuaBeiGuanDao","LevelHBGD");
		dics.Add("KuJing","LevelKJ");
		dics.Add("LinAn","LevelLA");
		
		dics.Add("LinAnJiaoWai","LevelLAJW");
		dics.Add("langXieshan","LevelLXS");
		dics.Add("LuoYingZhen","LevelLYZ");
		
		dics.Add("NanJiang01","LevelNJ1");
		dics.Add("NanJiang02","LevelNJ2");
		dics.Add("RongJinZongBu","LevelRJZB");
		
		dics.Add("ShaoLinSi","LevelSLS");
		dics.Add("SongShanShanDao","LevelSSSD");
		dics.Add("SanYuanLou","LevelSYL");
		
		dics.Add("TianRenJiaoDiGong","LevelTRJDG");
		dics.Add("TianRenJiaoHouYuan","LevelTRJHY");
		dics.Add("TianRenJiaoHouYuan_FB","LevelTRJHYFB");
		
		dics.Add("TianRenJiaoShiNei","LevelTRJSN");
		dics.Add("TianRenJiaoLaoFang","LevelTRJLF");
		dics.Add("TianRenJiaoZongTan","LevelTRJZT");
		
		dics.Add("TianRenJiaoZongTan_FB","LevelTRJZTFB");
		dics.Add("WuDuJiao","LevelWDJ");
		dics.Add("WuLingShan","LevelWLS");
		
		dics.Add("WuLingZhen","LevelWLZ");
		dics.Add("WuXianChi","LevelWXC");
		dics.Add("XiChunLou","LevelXCL");
		
		dics.Add("XiHuXiaoDao","LevelXHXD");
		dics.Add("XiJianZhuang","LevelXJZ");
		dics.Add("XiJianZhuangLaoFang","LevelXJZLF");
		
		dics.Add("XiNanGuanDao","LevelXNGD");
		dics.Add("YueXiangLou","LevelYXL");
		dics.Add("YW_TianRenJiaoHouYuan","LevelTRJHYYW");
		
		dics.Add("YW_TianRenJiaoZongTan","LevelTRJZTYW");
		dics.Add("YeWai001","LevelYW001");
		dics.Add("YeWai002","LevelYW002");
		
		dics.Add("YeWai003","LevelYW003");
		dics.Add("YeWai004","LevelYW004");
		dics.Add("YeWai005","LevelYW005");
		
		SceneLevelDic=dics;
		
	}
	
}
