/*
 * Pairs one big task's data with a Hashtable of its current parts, with no logic of its own.
 */
using UnityEngine;
using System.Collections;

public class TaskChain
{
    public BigTaskData bigTaskData;

    public Hashtable arrCurTaskPart = new Hashtable();
}
