/*
 * A projectile that flies straight ahead after ArrowFire aims it. It is destroyed on environment
 * layers and applies its EffectSkill to actors the source may attack.
 */
using UnityEngine;

public class HandleArrow : MonoBehaviour
{
	public bool bRemoveAfterHit;
	
	private Transform tr;
		
	public float fFlySpeed = 40.0f;
	
	private FightCharacterType eSrcCharacterType = FightCharacterType.NPC;
	private TeamFlag eSrcTeamFlag;
	
	void Awake ()
	{
		tr = transform;
		// A kinematic body lets the trigger still fire while movement comes only from Update.
		rigidbody.isKinematic = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The arrow moves along its own forward axis, for example 40 × 0.02 s = 0.8 units per
		// frame.
		tr.Translate(Vector3.forward * fFlySpeed * Time.deltaTime);
	}
	
	public void ArrowFire(Vector3 i_v3Target, FightCharacterType i_eCharacterType, TeamFlag i_eTeamFlag)
	{
		tr.rotation = Quaternion.LookRotation(i_v3Target - tr.position);
		
		// These source values decide through CanBeAttacked which actors the arrow can affect.
		eSrcCharacterType = i_eCharacterType;
		eSrcTeamFlag = i_eTeamFlag;
	}
		
	void OnTriggerEnter (Collider col)
	{
		if (col.gameObject.layer == ActorManager.s_nRoofLayer
			|| col.gameObject.layer == ActorManager.s_nBuildingLayer
			|| col.gameObject.layer == ActorManager.s_nPlantLayer
			|| col.gameObject.layer == ActorManager.s_nTerrainLayer)
		{
			GameObject.Destroy(gameObject);
			return;
		}
		
		ActorComponent tg = col.transform.GetComponent<ActorComponent>();
		if (tg == null)
		{
			return;
		}
				
		if (!tg.GetActor().attrCtrl.CanBeAttacked(eSrcCharacterType, eSrcTeamFlag))
		{
			return;
		}
		
		EffectSkill es = GetComponent<EffectSkill>();
		if (es != null)
		{
			es.HandleArrowSkillExec(tg.GetActor());
		}

		// When this is false, the arrow keeps flying and can hit further actors.
		if (bRemoveAfterHit)
		{
			GameObject.Destroy(gameObject);
		}
	}
}
