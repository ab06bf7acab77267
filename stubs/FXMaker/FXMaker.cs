// Stand-in for FXMaker effect scripts (NcTrailTexture, NcCurveAnimation) — not the real package; keeps state, draws nothing.
using UnityEngine;

public class NcTrailTexture : MonoBehaviour
{
}

// ResetAnimation restarts the curve animation from its first frame.
public class NcCurveAnimation : MonoBehaviour
{
	float mStartTime;

	public void ResetAnimation()
	{
		mStartTime = Time.time;
		enabled = true;
	}
}
