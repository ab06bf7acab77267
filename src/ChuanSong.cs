/*
 * Any collider entering the trigger passes this object's name and BirthPos to StartChuanSong.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChuanSong : MonoBehaviour
{
    public List<Transform> BirthPos;
    void OnTriggerEnter(Collider other)
    {
        Main.leveMgr.LXS.StartChuanSong(transform.name, BirthPos);
    }
}
