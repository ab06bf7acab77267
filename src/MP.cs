/*
 * Tests whether an actor's MP to MaxMP ratio meets one of fourteen fixed thresholds chosen by
 * nConditionNo. The table is static and is filled by the first constructor call, so all instances
 * share it.
 */
using UnityEngine;

public class MP : AICondition
{
	
	public MP()
	{
		if (aMPCompareConditions == null)
		{
			aMPCompareConditions = new CompareCondition[14];
			// Indices 0 to 7 mean "below" 0.9 down to 0.2, and indices 8 to 13 mean "above" 0.4 up
			// to 0.9.
			aMPCompareConditions[0].eType = CompareType.Lower;
			aMPCompareConditions[0].fRatio = 0.9f;
			
			aMPCompareConditions[1].eType = CompareType.Lower;
			aMPCompareConditions[1].fRatio = 0.8f;
			
			aMPCompareConditions[2].eType = CompareType.Lower;
			aMPCompareConditions[2].fRatio = 0.7f;
			
			aMPCompareConditions[3].eType = CompareType.Lower;
			aMPCompareConditions[3].fRatio = 0.6f;
			
			aMPCompareConditions[4].eType = CompareType.Lower;
			aMPCompareConditions[4].fRatio = 0.5f;
			
			aMPCompareConditions[5].eType = CompareType.Lower;
			aMPCompareConditions[5].fRatio = 0.4f;
			
			aMPCompareConditions[6].eType = CompareType.Lower;
			aMPCompareConditions[6].fRatio = 0.3f;
			
			aMPCompareConditions[7].eType = CompareType.Lower;
			aMPCompareConditions[7].fRatio = 0.2f;
			
			aMPCompareConditions[8].eType = CompareType.Higher;
			aMPCompareConditions[8].fRatio = 0.4f;
			
			aMPCompareConditions[9].eType = CompareType.Higher;
			aMPCompareConditions[9].fRatio = 0.5f;
			
			aMPCompareConditions[10].eType = CompareType.Higher;
			aMPCompareConditions[10].fRatio = 0.6f;
			
			aMPCompareConditions[11].eType = CompareType.Higher;
			aMPCompareConditions[11].fRatio = 0.7f;
			
			aMPCompareConditions[12].eType = CompareType.Higher;
			aMPCompareConditions[12].fRatio = 0.8f;
			
			aMPCompareConditions[13].eType = CompareType.Higher;
			aMPCompareConditions[13].fRatio = 0.9f;
		}
	}
	
	private static CompareCondition[] aMPCompareConditions = null;
	
	protected override bool IsActorInvalid (Actor i_actor)
	{
		// An index outside 0 to 13 makes the check return false, not throw.
		if (nConditionNo < 0 || nConditionNo > aMPCompareConditions.Length - 1)
			return false;

		CompareCondition compareCondition = aMPCompareConditions[nConditionNo];
		float fMP = i_actor.attrCtrl.GetAttribute(AttributeType.MP);
		float fMaxMP = i_actor.attrCtrl.GetAttribute(AttributeType.MaxMP);
		// With MP 30 of 100 the ratio is 0.3: index 5 (below 0.4) returns true, while index 6
		// (below 0.3) returns false because the comparison is strict.
		return compareCondition.Reach((float)fMP / (float)fMaxMP);
	}
	
	struct CompareCondition
	{
		public CompareType eType;
		public float fRatio;
		
		/// <summary>
		/// Both comparisons are strict, so a ratio exactly equal to fRatio never matches.
		/// </summary>
		public bool Reach(float i_fRatio)
		{
			if (eType == CompareType.Higher && i_fRatio > fRatio)
				return true;
			if (eType == CompareType.Lower && i_fRatio < fRatio)
				return true;					
			return false;
		}
	}

	enum CompareType
	{
		Higher,
		Lower
	}
}
