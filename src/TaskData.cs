/*
 * ScriptableObject asset whose only data is the serialized list of BigTaskData.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TaskData : ScriptableObject
{
    [SerializeField] public List<BigTaskData> allTaskData;

    public TaskData()
    {
    }
}
