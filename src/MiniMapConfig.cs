/*
 * Static lookup tables of per-scene map settings, indexed by the ordinal of a SceneName enum
 * member. Lookups by name convert a scene name to that ordinal through Enum.GetNames, so each
 * table's order must match the enum's declaration order. GetEnglishSceneName goes the other way,
 * from a display name back to the enum name. Index-based getters return raw table entries, and
 * GetMapBounds turns an entry into a screen-centred rectangle. haveMiniMap is a separate,
 * unordered name list checked only by IsHaveMiniMap.
 */
using UnityEngine;
using System;

public class MiniMapConfig : MonoBehaviour 
{
	//地图配置表
	//索引1从数字1开始，和scenename的枚举项对应，依次需要补全
	//transform位置配置,寻路用摄像机的位置   
	//每个地图默认放大倍数,寻找大小,偏移归0，移动地图用到 -- 因为CFG文件用不到，现在没用了
	public static string[] chinaSceneName = new string[]
	{
		string.Empty,
		"天忍教总坛",
		"天忍教后院",
		"华北官道",
		"柴家村",
		"翠烟门",
		"周庄",
		"临安郊外",
		"少林寺",
		"嵩山山道",
		"雾灵山",
		"西湖小道",
		"瘴雨林外围",
		"瘴雨林",
		"雾灵镇",
		"西南官道",
		"寒潭",
		"落英阵",
		"五毒教",
		"五仙池",	
		"琅琊山",
		"月香楼",
		"百药门",
		"三元楼",
		"地宫",
		"卧室",
		"牢房",
		"洗剑庄",
		"枯井",
		"熙春楼",
		"临安",
		"天忍教后院副本",
		"天忍教总坛副本",
		"融金总舵",
		"客房",
		"天忍教总坛夜晚",
		"天忍教后院夜晚",
		"牢房",
		"黑风寨",
		"万兽谷",
		"毒疠谷",
		"佛陨坡",
		"邪魔谷",
		"测试场景",
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,

	};
	
	/// <summary>
	/// Order does not matter here; only exact, case-sensitive matches count.
	/// </summary>
	private static string[] haveMiniMap = new string[]
	{
		"BaiYaoMen",
		"CuiYanMen",
		"GuanYinTangCun",
		"HangZhouFenDuo",
		"HanTan",
		"HuaBeiGuanDao",
		"langXieshan",
		"LinAn",
		"LinAnJiaoWai",
		"LuoYingZhen",
		"NanJiang01",
		"NanJiang02",
		"RongJinZongBu",
		"ShaoLinSi",
		"SongShanShanDao",
		"TianRenJiaoDiGong",
		"TianRenJiaoHouYuan",
		"TianRenJiaoZongTan",
		"WuDuJiao",
		"WuLingShan",
		"WuLingZhen",
		"WuXianChi",
		"XiHuXiaoDao",
		"XiJianZhuang",
		"XiNanGuanDao",
		"YeWai001",
		"YeWai002",
		"YeWai003",
		"YeWai004",
		"YeWai005",
		"TianRenJiaoHouYuan_FB",
		"TianRenJiaoZongTan_FB",
		"YW_TianRenJiaoZongTan",
		"YW_TianRenJiaoHouYuan",
	};


	//小地图大小
	private static int[] mapSizeList = new int[]
	{0,80,74,120,85,110,53,90,127,59,88,
	 104,105,127,86,125,100,131,120,65,114,0,
	 120,0,86,0,0,75,0,0,195,74,80,112,0,80,
	 74,0,149,131,131,149,149,0};
	//地图范围和地图位置
	private static Vector4[] fullMapV4 = new Vector4[] 
	{
		new Vector4(-0,0,0,0),
		new Vector4(0,22,600,542),
		new Vector4(0,22,600,542),
		new Vector4(0,22,616,542),
		new Vector4(0,22,550,542),
		new Vector4(0,22,500,542),
		new Vector4(0,22,500,542),
		new Vector4(0,22,500,530),
		new Vector4(-72.3f,22.82f,457,540),
		new Vector4(0,22,600,395),
		new Vector4(0,22,612,502),
		new Vector4(0,22,412,542),
		new Vector4(0,22,650,400),
		new Vector4(0,22,579,542),
		new Vector4(0,22,521,542),
		new Vector4(0,22,621,542),
		new Vector4(0,22,600,542),
		new Vector4(0,22,550,542),
		new Vector4(0,22,550,542),
		new Vector4(0,22,550,542),
		new Vector4(0,22,519,542),
		new Vector4(0,0,0,0),
		new Vector4(0,22,600,542),
		new Vector4(0,0,0,0),
		new Vector4(0,22,603,542),
		new Vector4(0,0,0,0),
		new Vector4(0,0,0,0),
		new Vector4(0,22,250,542),
		new Vector4(0,0,0,0),
		new Vector4(0,0,0,0),
		new Vector4(0,22,584,542),
		new Vector4(0,22,600,542),
		new Vector4(0,22,600,542),
		new Vector4(0,67,475,632),
		new Vector4(0,0,0,0),	
		new Vector4(0,22,600,542),
		new Vector4(0,22,600,542),
		new Vector4(0,0,0,0),
		new Vector4(-4,22,545,542),
		new Vector4(0,22,547,542),
		new Vector4(0,22,547,542),
		new Vector4(-4,22,545,542),
		new Vector4(-4,22,545,542),
		new Vector4(0,0,0,0),	
		
		
	};
		
	//对应每个图    据之前的总数十二个地图的比例值
	private static Vector3[] vList = new Vector3[] 
	{
		new Vector3(1,1,1),//测试
		new Vector3(222.7f,260.4f,175.3f),//TianRenJiaoZongTan后截图设置的值
		new Vector3(133.1f,177.7f,128.1f),//TianRenJiaoHouYuan后截图设置的值
		new Vector3(154.4f,136.3f,148.3f),//HuaBeiGuanDao已按照200米设置按照200(BigMapScale)设的值
		new Vector3(104.8f,99.2f, 95.6f),//ChaiJiaCun已按照82米设置按照82(BigMapScale)的值
		new Vector3(131.0f,221.2f,131.2f),//CuiYanMen已按照150米设置按照150(BigMapScale)的值
		new Vector3(85.1f,131.0f, 66.6f),//ZhouZhuang已按照50米设置按照60(BigMapScale)的值
		new Vector3(80.2f,67.5f, 104.8f),//LinAnJiaoQu已按照82米设置按照82(BigMapScale)的值
		new Vector3(44.7f,52.8f,123.7f),//ShaoLinSi已按照50米设置按照50(BigMapScale)设的值
		new Vector3(101.0f,93.7f, 74.7f),//SongShanShanDao已按照60米设置按照50(BigMapScale)设的值
		new Vector3(125.0f,296.7f,102.0f),//WuLingShan已按照90米设置按照90(BigMapScale)的值
		new Vector3(158.6f,127.9f,133.0f),//XiHuXiaoDao已经设置
		new Vector3(197.7f, 85.1f,109.7f),//ZhangYuLin2已经设置
		new Vector3(154.3f,112.7f,152.7f),//ZhangYuLin3已经设置
		new Vector3(122.4f, 98.3f,122.7f),//WuLingZhen已经设置
		new Vector3(142.0f,109.2f,149.0f),//XiNanGuanDao已经设置
		new Vector3(142.4f,152.6f,143.6f),//hantan
		new Vector3(151.3f,141.2f,151.0f),//luoyingzhen
		new Vector3(132.6f,227.9f,145.6f),//wudujiao
		new Vector3(88.8f,163.4f,86.5f),//wuxianchi已经设置
		new Vector3(145.0f,218.8f,146.6f),//langxieshan
		new Vector3(0,0,0),
		new Vector3(165.7f,192.9f,149),//yanwai001
		new Vector3(0,0,0),
		new Vector3(59.9f,113.5f,86.4f),//yanwai002
		new Vector3(0,0,0),
		new Vector3(0,0,0),
		new Vector3(98,116,99),//yanwai003
		new Vector3(0,0,0),
		new Vector3(0,0,0),
		new Vector3(387.8f,170f,355.2f),//TianRenJiaoHouYuan_FB		
		new Vector3(133.1f,177.7f,128.1f),//TianRenJiaoHouYuan后截图设置的值
		new Vector3(222.7f,260.4f,175.3f),//TianRenJiaoZongTan后截图设置的值
		new Vector3(96,145,141),//RongJinZongBu
		new Vector3(0,0,0),
		new Vector3(222.7f,260.4f,175.3f),//TianRenJiaoZongTan后截图设置的值
		new Vector3(133.1f,177.7f,128.1f),//TianRenJiaoHouYuan后截图设置的值
		new Vector3(0,0,0),
		new Vector3(150.1f,372.7f,150.5f),//YW_TianRenJiaoZongTan
		new Vector3(151,205.4f,150.2f),//YW_TianRenJiaoHouYuan
		new Vector3(151,205.4f,150.2f),//YW_CaoDiTianRenZongTan
		new Vector3(150.1f,372.7f,150.5f),//TianRenJiaoZongTan_FB	
		new Vector3(150.1f,372.7f,150.5f),//TianRenJiaoHouYuan_FB	
		new Vector3(0,0,0),
		
		
		
		
		};
	
	
	//场景其他对象的平放高度
	private static float[] sceneOtherGameObj = new float[] 
	{0,		110,	50,	110,	50,		50,		60,		25,	 0,		20,
	 20,	28,    50,  50,		50,		40,		50,		50,	 60,   90, 
	 70,    0,     50,	  0,	   65,		0,	    0,    65,	  0,	 0,
	 50,	50,	  110,   85,	   0,	    110,	50,	 0,		82,   82,
	 82,	82,	   82,	   0,};
	
	public static bool IsHaveMiniMap(string sceneName)
	{
		foreach (string name in haveMiniMap)
		{
			if (name == sceneName)
				return true;
		}
		return false;
	}
	
	/// <summary>
	/// Finds sceneName's position among the enum names and returns the display name at the same
	/// index in chinaSceneName, e.g. the fifth enum member maps to chinaSceneName[4]. An unknown
	/// name returns string.Empty.
	/// </summary>
	public static string GetChinaSceneName(string sceneName)
	{
		string[] chinaName = Enum.GetNames(typeof(SceneName));
		for (int i=0; i<chinaName.Length; i++)
		{
			string tmpName = chinaName[i];
			if(tmpName == sceneName )
			{
				// The night and instance variants of these two scenes return the base scene's
				// display name instead of their own table entry.
				if ((tmpName =="YW_TianRenJiaoZongTan")||(tmpName =="TianRenJiaoZongTan_FB"))
					return "天忍教总坛";
				
				if ((tmpName =="YW_TianRenJiaoHouYuan")||(tmpName =="TianRenJiaoHouYuan_FB"))
					return "天忍教后院";
				
				return chinaSceneName[i];
			}
				
		}
		return string.Empty;
	}
	
	public static string GetEnglishSceneName(string chinaName)
	{
		string[] enName = Enum.GetNames(typeof(SceneName));
		for (int i=0; i<chinaSceneName.Length; i++)
		{
			// Duplicate display names resolve to the first matching index, and the result is read
			// from the enum name list at that index.
			if (chinaSceneName[i] == chinaName )
				return enName[i];
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Returns the sceneOtherGameObj entry at the scene's enum ordinal, or 0 for an unknown name.
	/// </summary>
	public static float GetScenePosY(string sceneName)
	{
		string[] sceneTempName = Enum.GetNames(typeof(SceneName));
		
		for (int i=0; i<sceneTempName.Length; i++)
		{
			string tmpName = sceneTempName[i];
			if (tmpName == sceneName )
				return sceneOtherGameObj[i];			
		}
		return 0;
	}
	
	/// <summary>
 	/// 通过场景索引值获取寻路用摄像机的位置   
 	/// 每个地图默认放大倍数,寻找大小,偏移归0，移动地图用到 -- 因为CFG文件用不到，现在没用了
 	/// </summary>
	public static Vector3 GetCameraLookPoint(int index)
	{
		// There is no range check here, so an index past the end of vList throws
		// IndexOutOfRangeException.
		return vList[index];
	}
	/// <summary>
 	/// 通过场景索引值获取当前场景下小地图大小
 	/// </summary>
	public static int GetCameraZoom(int index)
	{
		// Only indices at or past the end are caught; zero entries in the table are returned as
		// they are.
		if (index >= mapSizeList.Length)
			return -1;
		
		return mapSizeList[index];
	}
	

	/// <summary>
	/// Turns a fullMapV4 entry into a screen-centred rectangle: x and y are the top-left offsets of
	/// a z-by-w box plus the entry's own x and y shift, and z and w pass through unchanged. For
	/// index 1, (0,22,600,542), on a 1280x720 screen: x = 640 - 300 + 0 = 340, y = 360 - 271 + 22 =
	/// 111.
	/// </summary>
	public static Vector4 GetMapBounds(int index)
	{
		//获得World地图大小
		Vector4 tmp = fullMapV4[index];
		Vector4 mapV4 = new Vector4();
		// Screen.width/2 is integer division, so an odd width rounds down before the float math.
		mapV4.x = Screen.width/2 - tmp.z/2 + tmp.x;
		//转换后高度加偏差，大约3个单位
		mapV4.y = Screen.height/2 - tmp.w/2 + tmp.y;
		
		mapV4.z = tmp.z;
		mapV4.w = tmp.w;
		return mapV4;
	}	
}
