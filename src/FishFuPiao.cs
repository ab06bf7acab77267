/*
 * FishManager keys floats by FishingId and hands these camera values to the cut camera.
 */
using UnityEngine;

public class FishFuPiao : MonoBehaviour
{
    public int FishingId;
    public float CameraHeight=0.5f;
    public float CameraDistance = 1.7f;
}
