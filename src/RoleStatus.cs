/*
 * Plain data holder for one role's status, with every value a public field and no logic. Strings
 * start empty and the buff list starts allocated, while numbers, enums and the attribute table
 * keep their defaults.
 */
using UnityEngine;
using System.Collections;

public class RoleStatus {
	public GameObject obj = null;
	public int nID = 0;
	
	public string szName = string.Empty;
	public string szIcon = string.Empty;
	
	public FightCharacterType eFightType = FightCharacterType.None;
	
	public int nMaxHP;
	public int nHP;
	public int nHPRecover;
	
	public int nMaxMP;
	public int nMP;
	public int nMPRecover;
	public int nLockMP;	
	
	public int nLevel;
	public int nExp;
	public int nUpgradeExp;
	
	public bool bDead = false;
	
	public NPCType eNpcType;
	public TeamFlag eTeamFlag;
	
	public ArrayList arrBuff = new ArrayList();
	
	public string szDisplayWeapon = string.Empty;
	
	public Hashtable htAttr;//所投素属怿1睿
	
	public int nFavorability = 0;
	
	public bool bDisplayName;
	public bool bDisplayHP;

	public RoleStatus()
	{}
}
