/*
 * Animates a caught fish flying from the water toward the player, then removes it. Start turns the
 * fish to face the player horizontally. Update runs a short slow rise, then an arc whose forward
 * speed grows and whose upward speed shrinks each frame. Finally it pauses for stopTime seconds
 * before the object destroys itself.
 */
using UnityEngine;

public class FishOutWater : MonoBehaviour
{

    public GameObject player;
    Vector3 dir;
    Quaternion q = new Quaternion();
    public float speedY = 2.0f;
    float speedX = 0.1f;
    public float MaxMoveTime = 0.8f;
    public float stopTime = 0.4f;
    enum TypeFish
    {
        chushui,
        paoWuXian,
        tingzi
    }
    float time;
    float fishFlyStopTime;
    public float minDistance = 1.1f;
    /// <summary>
    /// Holds squared horizontal distances so they can be compared without a square root;
    /// minDistance 1.1 gives 1.21.
    /// </summary>
    float sqrDis;
    float minSqrDis;
    void Start()
    {
        Actor zhujiao = Main.actorMgr.GetMajor();
        if (zhujiao != null)
        {
            player = zhujiao.GetObject();
        }
        if (player != null)
        {
            dir = player.transform.position - transform.position;
            dir.y = 0;
            q.SetLookRotation(dir);
            transform.eulerAngles = q.eulerAngles;
        }
        minSqrDis = minDistance * minDistance;
    }
    public float delaySpeedX = 0.5f;
    public float delaySpeedY = 0.1f;
    public float delayTime=0.17f;
    void Update()
    {
        if (player == null)
        {
            return;
        }

        if (fishFlyStopTime > 0)
        {
            fishFlyStopTime -= Time.deltaTime;
            if (fishFlyStopTime <= 0)
            {
                Destroy(gameObject);
            }
            return;
        }

        time += Time.deltaTime;
        Vector3 disXY = new Vector3(transform.position.x,0, transform.position.z) - new Vector3(player.transform.position.x,0, player.transform.position.z);
        sqrDis = disXY.sqrMagnitude;

        if (time < delayTime)
        {
            transform.Translate(Vector3.forward * Time.deltaTime * delaySpeedX, Space.Self);
            transform.Translate(Vector3.up * Time.deltaTime * delaySpeedY, Space.Self);
        }
        else if (time <= MaxMoveTime && sqrDis >= minSqrDis)
        {
            // These changes are per frame. From the default 2, speedY passes -1.5 after 44 frames
            // and ends at -1.52. From 0.1, speedX takes about 53 frames to reach 16. The vertical
            // step is also scaled by 5.
            if (speedY > -1.5f)
            {
                speedY -= 0.08f;
            }
            if (speedX < 16.0f)
            {
                speedX += 0.3f;
            }
            transform.Translate(Vector3.forward * Time.deltaTime * speedX, Space.Self);
            transform.Translate(Vector3.up * Time.deltaTime * speedY * 5, Space.Self);
        }
        else
        {
            // Reached once MaxMoveTime passes or the fish comes within minDistance of the player.
            // Later frames then run the countdown above.
            fishFlyStopTime = stopTime;
        }
    }
}
