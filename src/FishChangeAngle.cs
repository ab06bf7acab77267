/*
 * Each LateUpdate turns the object to face the way it moved since the last frame. Without movement
 * the rotation is kept, and Start seeds prePos so the first frame makes no turn.
 */
using UnityEngine;

public class FishChangeAngle : MonoBehaviour {
    private Vector3 dir;
    Vector3 prePos = new Vector3(9999, 9999, 9999);
    Vector3 curPos = new Vector3(9999, 9999, 9999);
    Quaternion q = new Quaternion();
    void Start() {
        curPos = prePos = transform.position;
    }
    void LateUpdate() {
        curPos = transform.position;
        if (prePos != curPos) {
            dir = curPos - prePos;
            q.SetLookRotation(dir);
            transform.eulerAngles = q.eulerAngles;
        }
        prePos = curPos;
    }
}
