/*
 * Pairs a water material with a shader vector name and that vector's saved value.
 */
using UnityEngine;

public class WaterProparty
{
    public Material CaiZhi;
    public string propartyName = "_InvFadeParemeter";
    public Vector4 fading;
}
