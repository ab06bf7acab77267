/*
 * Displays the targeted enemy's health and mana bars, name, level, portrait and buffs. InitAwake
 * must run first to find the child widgets and anchor the labels; Display then fills them from a
 * RoleStatus.
 */
using UnityEngine;

public class UIEnemyInfo : MonoBehaviour {

	#region Parameter

	//血条
    private CustomXueTiaoManage redObj;
    private CustomXueTiaoManage blueObj;
	//敌人名字
	private UILabel enemyName;
	//敌人等级
	private UILabel levelLa;

	private RoleStatus DataObj;
	//buff
	private UIBuffManage buffObj;	

	private UISprite enemyHeadSp;

	#endregion

	#region Function

	/// <summary>
	/// 初始化组件
	/// </summary>
	public void InitAwake(){
		enemyName = transform.Find("EnemyName").GetComponent<UILabel>();

		enemyName.pivot = UIWidget.Pivot.Left;
		enemyName.transform.localPosition = new Vector3(-9.3f,30,-52);

		buffObj = transform.Find("BuffGrid").GetComponent<UIBuffManage>();
		buffObj.InitAwake();

		//初始化血条
        redObj = transform.Find("RedSlider").GetComponent<CustomXueTiaoManage>();
        blueObj = transform.Find("BlueSlider").GetComponent<CustomXueTiaoManage>();

		//敌人等级
		levelLa = transform.Find("LevelLabel").GetComponent<UILabel>();
		levelLa.pivot = UIWidget.Pivot.Right;
		levelLa.transform.localPosition = new Vector3(-17.8f,29,-35);

		//敌人头像
		enemyHeadSp = transform.Find("EnemyHead").GetComponent<UISprite>();
		// The portrait stays hidden until an enemy has been displayed.
		enemyHeadSp.enabled = false;

	}

	/// <summary>
	/// 窗体打开
	/// </summary>
	public void Open(){
		if(this.gameObject.activeSelf)return;
		this.gameObject.SetActive(true);
	}

	/// <summary>
	/// 窗体关闭
	/// </summary>
	public void Close(){
		if(!this.gameObject.activeSelf)return;
		this.gameObject.SetActive(false);
		// A visible buff tooltip is hidden too, so it does not outlast the panel.
		if (BuffTipManage.GetBuffTipActive())
			BuffTipManage.OnHoverShowTip(false,null);
	}


	public void Display(RoleStatus enemy){
		FeedingParameter(enemy);
		buffObj.ShowBuffUIList(enemy.arrBuff);
		
	}

	private void FeedingParameter(RoleStatus enemy){
		//红血
		if(enemy.nHP == 0)
		{
			// Zero HP hides the panel and skips the rest of the fill, though Display still passes
			// the buff list on.
			this.gameObject.SetActive(false);
			return;
		}
		//以隐藏的ui再显示在亮出
        if (redObj != null)
            redObj.PlayTween((float)enemy.nHP / enemy.nMaxHP, null);
        // Each bar gets a float fraction of its maximum; for example 50 of 200 HP gives 0.25.
        if (blueObj != null)
            blueObj.PlayTween((float)enemy.nMP / enemy.nMaxMP, null);

		//敌人名字
		enemyName.text = enemy.szName;
		//等级
		levelLa.text = "LV. " + enemy.nLevel;

		// The portrait sprite is named by the enemy ID as text, so ID 3001 selects sprite "3001".
		enemyHeadSp.spriteName =  enemy.nID + string.Empty;
		enemyHeadSp.enabled = true;
		enemyHeadSp.MakePixelPerfect();
	}

	#endregion

}
