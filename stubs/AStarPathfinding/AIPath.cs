// Stand-in for A* Pathfinding Project (AIPath, Seeker, StartEndModifier) in the game's modified form (isOnTarget, changePath,
// finalPoint, finalFlag, calcPoint, Seeker.GetExactEndPoint/ChangeExactEndPoint). There is no navigation graph: a path is the
// straight line to the target, searched again every repathRate seconds or when changePath is set, and followed in Update.
using UnityEngine;

[System.Serializable]
public class StartEndModifier
{
	public enum Exactness { SnapToNode, Original, Interpolate, ClosestOnNode }

	public Exactness exactStartPoint = Exactness.ClosestOnNode;
	public Exactness exactEndPoint = Exactness.ClosestOnNode;
}

public class Seeker : MonoBehaviour
{
	public StartEndModifier startEndModifier = new StartEndModifier();

	public int GetExactEndPoint() { return (int)startEndModifier.exactEndPoint; }
	public void ChangeExactEndPoint(int exactness) { startEndModifier.exactEndPoint = (StartEndModifier.Exactness)exactness; }
}

[RequireComponent(typeof(Seeker))]
public class AIPath : MonoBehaviour
{
	public Transform target;
	public Transform tr;
	public Seeker seeker;
	public float repathRate = 0.5f;
	public bool canSearch = true;
	public bool canMove = true;
	public float speed = 3f;
	public float turningSpeed = 5f;
	public float endReachedDistance = 0.2f;
	public bool targetReached;
	public bool isOnTarget;
	public bool changePath;
	public Vector3 finalPoint;
	public bool finalFlag;
	// The point the current path was searched to.
	public Vector3 calcPoint;

	bool mHasPath;
	float mLastRepath = -9999f;
	CharacterController mController;

	protected virtual void Awake()
	{
		tr = transform;
		seeker = GetComponent<Seeker>();
		mController = GetComponent<CharacterController>();
	}

	protected virtual void Start()
	{
		if (canSearch && target != null) SearchPath();
	}

	public virtual void SearchPath()
	{
		mLastRepath = Time.time;
		changePath = false;
		calcPoint = target.position;
		mHasPath = true;
		targetReached = false;
	}

	public virtual void OnTargetReached()
	{
	}

	// Moves straight at the path's end at speed, turning about y by turningSpeed; within endReachedDistance the target counts
	// as reached and OnTargetReached runs once.
	protected virtual void Update()
	{
		if (canSearch && target != null && (changePath || !mHasPath || Time.time - mLastRepath >= repathRate)) SearchPath();
		if (!canMove || !mHasPath || targetReached) return;

		Vector3 dir = calcPoint - tr.position;
		float dist = dir.magnitude;
		if (dist <= endReachedDistance)
		{
			targetReached = true;
			OnTargetReached();
			return;
		}

		Vector3 flat = new Vector3(dir.x, 0f, dir.z);
		if (flat.sqrMagnitude > 0.0001f)
			tr.rotation = Quaternion.Slerp(tr.rotation, Quaternion.LookRotation(flat), Mathf.Clamp01(turningSpeed * Time.deltaTime));

		Vector3 step = dir * (Mathf.Min(speed * Time.deltaTime, dist) / dist);
		if (mController != null) mController.Move(step);
		else tr.position += step;
	}
}
