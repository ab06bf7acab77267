/*
 * Runs a level's teleport puzzle. Init indexes the scene's teleport points, enemy spawn points and
 * gate effects; StartChuanSong begins a faded jump; Update counts the jump down, moving the player
 * partway through and spawning an enemy team at the end. While that team lives, isFight blocks
 * jumps; its death allows them again and restores the effects or obstacles for the point reached.
 * Entering point 2.1 records, through SetColor, the effect of the gate last used to reach 2.2, and
 * once all three are recorded the 2.1 destination changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LangXieShan
{
	/// <summary>
	/// Holds one entry per teleport point, stored in ChuanSongDianInfoHs under the same
	/// three-character key. Clear leaves it alone, so a saved or earlier list is reused by Init.
	/// </summary>
	private List<OneChuanSongData> datalst;
	public List<Transform> BorthPosLst=new List<Transform>();
	public Hashtable enemyBirthPosHs = new Hashtable();
	private Actor zhujiaoActor;
	private bool isChuanSong = true;
	private LevelState levelstate =LevelState.undone;//传送门是否破坏
	private bool isFight=false;
	private bool chuansongFinish=true;
	private bool curred=false;
	private bool curgreed=false;
	private bool curblue=false;
	private Hashtable ChuanSongDianInfoHs = new Hashtable();
	private Hashtable ChuanSongDianObjHs= new Hashtable();

	private string curEffectsName=string.Empty;
	private Transform curBirtTransform; //当前出生点
	float heiAnShiJian=0;//黑屏时间
	List<Transform> texiaoLst=new List<Transform>();
	/// <summary>
	/// Team to spawn and watch; Clear sets it to 6, and SetChuanSong replaces it when the
	/// destination has a team.
	/// </summary>
	int curTeamId=6; //当前刷出的team
	private bool haveteam=false;
	private string curBirtNum=string.Empty;
	private string curChuanNum=string.Empty;
	private string preChuanNum=string.Empty;
	private int[] ColorTeamIDAll=new int[]{401,402,400};
	private int[] TeamIDAll=new int[]{403,404,405};
	private GameObject Particle2_1;
	public void Init ()
	{
		Clear();
		// Effects whose names start with the 17-character prefix and are at least 18 characters
		// long form the pool CreateEffects draws from; all start hidden.
		Transform[] childs=GameObject.Find("03_Particle/E_LangXieShan").GetComponentsInChildren<Transform>();
		foreach(Transform obj in childs)
		{			
			if(obj.name.Length<18||obj.name.Substring(0,17)!="E_langxieshan_csC")
				continue;
			texiaoLst.Add(obj);
			obj.gameObject.SetActive(false);
		}
		Particle2_1= GameObject.Find("03_Particle/E_LangXieShan/E_langxieshan_csB1");
		Particle2_1.SetActive(false);
		zhujiaoActor = Main.actorMgr.GetMajor();
		Transform[] birthpos=GameObject.Find("10_DesignLevel/LevelFunc/LevelBirthPos").GetComponentsInChildren<Transform>();
		foreach(Transform obj in birthpos)
		{
			// GetComponentsInChildren also returns the parent, hence the skip by name. Each spawn
			// point is keyed by the second underscore-separated part of its name and takes its
			// radius from its OnDrawGizmos component.
			if(obj.name.Length<13||obj.name=="LevelBirthPos")
				continue;
			string[] strs=obj.name.Split('_');
			OnDrawGizmos gizmos=obj.GetComponent<OnDrawGizmos>();
			BirthPos birthpos1=new BirthPos();
			birthpos1.pos=obj.position;
			birthpos1.Range=gizmos.explosionRadius;
			enemyBirthPosHs.Add(strs[1],birthpos1);
		}
		Transform[] chuansong=GameObject.Find("10_DesignLevel/LevelFunc/ChuanSongPos").GetComponentsInChildren<Transform>();
		foreach(Transform obj in chuansong)
		{
			if(obj.name=="ChuanSongPos")
				continue;
			// Points are keyed by the three characters from index 13 of their names;
			// StartChuanSong cuts the entered gate's name the same way.
			string csPos=obj.name.Substring(13,3);
			ChuanSongDianObjHs.Add(csPos,obj);
		}
		// datalst is null after ClearSave or a null save, and is then built with empty effect
		// names. A restored list is re-keyed instead, and the saved destination's visible state is
		// brought back: the 4.1 effects or the 2.2 particle.
		if(datalst==null)
		{
		   datalst=new List<OneChuanSongData>();		
		   foreach(Transform obj in chuansong)
		   {
				if(obj.name=="ChuanSongPos")
					continue;
				OneChuanSongData data=new OneChuanSongData();
				string csPos=obj.name.Substring(13,3);

				data.name=csPos;
				data.TexiaoName=string.Empty;
				datalst.Add(data);
				ChuanSongDianInfoHs.Add(csPos,data);
		   }
		}
		else
		{
		    foreach(OneChuanSongData data in datalst)
			{			
				ChuanSongDianInfoHs.Add(data.name,data);
			}
			if(curBirtNum=="4.1")
			   CreateEffects();
			else if(curBirtNum=="2.2")
				Particle2_1.SetActive(true);
		}
	}
	//更新
	public void Update ()
	{
		// The end of a fight is found by polling the team every frame; what gets unlocked depends
		// on the point the player arrived at.
		if(isFight&&Main.actorMgr.IsTeamDead(curTeamId))
		{
			isFight=false;
			isChuanSong=true;	
			if(curBirtNum=="4.1")
			    CreateEffects();	
			if(curBirtNum=="2.2")
				Particle2_1.SetActive(true);
			else if(curBirtNum == "3.1")
			{
				FightAreaShield.GetInstance().SetObstacles("1", false);		
			}
			else if(curBirtNum == "5.1")
			{
				FightAreaShield.GetInstance().SetObstacles("2", false);	
			}
			// This undoes the setAllowFlag(false) made when the team spawned.
			Main.archiveMgr.setAllowFlag(true);
		}
		// The countdown starts at 1.55 in StartChuanSong. The player is moved once it reaches 0.6,
		// about 0.95 s in, and the team spawns and the state returns to Normal at 0, about 1.55 s
		// in.
		if(heiAnShiJian>0)
		{
			heiAnShiJian-=Time.deltaTime;
			// chuansongFinish makes the move happen once per jump; the else means spawning waits
			// for a later frame.
			if(heiAnShiJian<=0.6f&&!chuansongFinish)
			{
				chuansongFinish=true;
				SetChuanSong();
			}
			else if(heiAnShiJian<=0)
			{			
				if(haveteam){
				    haveteam=false;
				        isChuanSong=false;
					// enemyBirthPosHs uses the same three-character code as curBirtNum, so the
					// team spawns at the destination's own spawn point and radius.
					BirthPos pos=((BirthPos)enemyBirthPosHs[curBirtNum]);
					EnemyTeamBorth.GetInstance().BorthTeam(curTeamId,pos.pos
														,0,pos.Range,1.5f,0.7f);
					isFight=true;
					Main.archiveMgr.setAllowFlag(false);
				}
				Main.stateMgr.setCurrState(GameStateManager.GameState.Normal);
			}
				
		}
		
	}
	void CreateEffects()
	{		
		List<Transform> txlst=new List<Transform>();
		texiaoLst.ForEach(delegate(Transform i) {
			txlst.Add(i);
			return;
		}
			);
			
		// The pool needs at least three effects. Each pick is removed from the copy, so gates 4.2,
		// 4.3 and 4.4 get different effects, each placed 0.7495 below its gate. Each gate's data
		// keeps its effect name for saving and for SetChuanSong.
		for(int i=0;i<3;i++)
		{
			string csPos="4."+(i+2);
			Transform chuansongtr=(Transform)ChuanSongDianObjHs[csPos];
			int random=Random.Range(0,txlst.Count);
			Transform tr=txlst[random];
			tr.position=chuansongtr.position-new Vector3(0,0.7495f,0);
			txlst.RemoveAt(random);
			tr.gameObject.SetActive(true);				
			((OneChuanSongData)ChuanSongDianInfoHs[csPos]).TexiaoName=tr.name;
		}
	}
	public void StartChuanSong(string csName,List<Transform> randomPos)
	{
		preChuanNum=curChuanNum;
		curChuanNum=csName.Substring(13,3);
		isChuanSong=true;
		// A jump is refused between 6.1 and 7.2 in either direction, during a fight, or in the
		// Talking state; setting Talking below is what blocks a second jump during this one.
		if((preChuanNum == "6.1" && curChuanNum == "7.2") || (preChuanNum == "7.2" && curChuanNum == "6.1"))
			isChuanSong=false;
		else if(isFight)
			isChuanSong=false;
		else if(Main.stateMgr.getCurrState()==GameStateManager.GameState.Fighting)
		{
		}
		else if(Main.stateMgr.getCurrState()==GameStateManager.GameState.Talking)
		{
			isChuanSong=false;	
		}
		if(isChuanSong)
		{		
			zhujiaoActor.moveCtrl.StopMoving();
            Main.stateMgr.setCurrState(GameStateManager.GameState.Talking);
			chuansongFinish=false;
            Main.sceneMgr.SetInOutPara(0.3f, true, 0, 0.001f, 0.07f, 0.005f, false);
			
			Transform curBirtPos;
			// At 2.1 the destination is fixed: randomPos[0] until all three colours are recorded,
			// randomPos[1] after. Elsewhere a random entry is used, so randomPos must not be
			// empty.
			if(curChuanNum=="2.1")
			{
				SetColor(curEffectsName);
				if(levelstate==LevelState.undone)
				   curBirtPos=randomPos[0];
				else
				   curBirtPos=randomPos[1];
			}
			else
			{
				int random=Random.Range(0,randomPos.Count);
				curBirtPos=randomPos[random];
			}
			heiAnShiJian=1.55f;
			// The destination code is three characters from index 8 of its name; SetChuanSong and
			// the unlocks in Update depend on it.
			curBirtNum=curBirtPos.name.Substring(8,3);
			curBirtTransform =curBirtPos;
		}
			
	}
	private void SetChuanSong(){
		zhujiaoActor.moveCtrl.StopMoving();
		zhujiaoActor.moveCtrl.SetPosition(curBirtTransform.position);
		zhujiaoActor.moveCtrl.SetAngle(curBirtTransform.eulerAngles);
        NearCamera.ResetViewAngle(3);
		if(curBirtNum!=string.Empty)
		{
			if(curBirtNum == "2.2")
			{
				// The gate just entered picks the team: its effect name maps to one entry of
				// ColorTeamIDAll, and an unmatched name leaves curTeamId as it was. The name is
				// also kept for SetColor.
				curEffectsName=((OneChuanSongData)ChuanSongDianInfoHs[curChuanNum]).TexiaoName;
				if(curEffectsName=="E_langxieshan_csC2")
					curTeamId=ColorTeamIDAll[1];
				else if(curEffectsName=="E_langxieshan_csC1")
					curTeamId=ColorTeamIDAll[0];
				else if(curEffectsName=="E_langxieshan_csC3")
					curTeamId=ColorTeamIDAll[2];
				haveteam=true;
				DelTexiao();	
				Particle2_1.gameObject.SetActive(false);
			}
			else if(curBirtNum == "3.1" || curBirtNum == "5.1" || curBirtNum == "4.1")
			{
				// The first digit picks the team, for example 3.1 gives index 0 and team 403, 4.1
				// gives 404 and 5.1 gives 405.
				int secmentindex = GameData.ReadInt(curBirtNum.Substring(0,1));				
				curTeamId=TeamIDAll[secmentindex-3];
				haveteam=true;
				if(curBirtNum == "3.1")
					FightAreaShield.GetInstance().SetObstacles("1",true);	
				else if(curBirtNum == "5.1")
					FightAreaShield.GetInstance().SetObstacles("2",true);	
            }
		}
	}
	/// <summary>
	/// Records a colour until the puzzle is finished; all three colours set levelstate to finish.
	/// </summary>
	private void SetColor(string texiaoname)
	{
		if(levelstate==LevelState.finish)
			return;
		if(texiaoname=="E_langxieshan_csC2")
			curred=true;
		else if(texiaoname=="E_langxieshan_csC3")
			curgreed=true;
		else if(texiaoname=="E_langxieshan_csC1")
			curblue=true;
		if(curgreed&&curblue&&curred)
			levelstate=LevelState.finish;
	}
	private void DelTexiao()
	{
		foreach(Transform obj in texiaoLst)
		{
			obj.gameObject.SetActive(false);
		}
	}
    #region 数据
	public void SetSaveData(LangXieShanData data){
		// A null save resets progress exactly as ClearSave does.
		if(data!=null)
		{
		    curred=data.red;
		    curgreed=data.green;
		    curblue=data.blue;
		    levelstate=data.state;
		    datalst=data.dataLst;
		    curBirtNum=data.curBirthpos;
		    curEffectsName=data.curEffectsName;
		}
		else
		{
			curred=false;
			curgreed=false;
			curblue=false;
			levelstate=LevelState.undone;
			datalst=null;
			curBirtNum=string.Empty;
			curEffectsName=string.Empty;
		}
	}
	public LangXieShanData GetSaveData()
	{
		// Nothing is saved until Init has built datalst or a save has supplied one.
		if(datalst==null)
			return null;
		LangXieShanData data=new LangXieShanData();
		data.state=levelstate;
		// The list is stored by reference, so later TexiaoName changes also appear in this saved
		// object.
		data.dataLst=datalst;
		data.curBirthpos=curBirtNum;
		data.blue=curblue;
		data.red=curred;
		data.green=curgreed;
		data.curEffectsName=curEffectsName;
		return data;
	}
	/// <summary>
	/// Resets only per-visit state; progress fields, curBirtNum and datalst are kept for Init to
	/// restore from.
	/// </summary>
	private void Clear(){
		enemyBirthPosHs.Clear();
		ChuanSongDianInfoHs.Clear();		
		ChuanSongDianObjHs.Clear();		
		BorthPosLst.Clear();
		texiaoLst.Clear();
		isChuanSong=true;
		chuansongFinish=true;
		isFight=false;
		curTeamId=6;
		curChuanNum=string.Empty;
		preChuanNum=string.Empty;
		heiAnShiJian=0;
		haveteam=false;
	}
	public void ClearSave(){
		curred=false;
		curgreed=false;
		curblue=false;
		levelstate=LevelState.undone;
		datalst=null;
		curBirtNum=string.Empty;
		curEffectsName=string.Empty;
	}
	#endregion
	/// <summary>
	/// A spawn point's world position and the radius passed to BorthTeam.
	/// </summary>
	public class BirthPos
	{
		public Vector3 pos;
		public float Range;
	}
}
