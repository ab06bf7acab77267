/*
 * Marks a scene object as a fight shield with a string id and a default open flag that
 * FightAreaShield reads.
 */
using UnityEngine;

public class FightShield : MonoBehaviour {
    public string ID;
    public bool Open;
}
