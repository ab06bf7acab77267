/*
 * Declares an empty serializable class with no members.
 */
using UnityEngine;

[System.Serializable]
public class GameChat {

}
