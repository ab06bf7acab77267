/*
 * Pairs one big id with its small ids; clone copies the list, so changes to the copy leave the
 * original alone.
 */
using UnityEngine;
using System.Collections.Generic;

public class TaskStoryParam  {

	public string bigId;
	public List<string> smallId = new List<string>();
	
	public TaskStoryParam clone()
	{
		TaskStoryParam tsp = new TaskStoryParam();
		tsp.bigId = this.bigId;
		tsp.smallId = new List<string>();
		for(int i =0;i<this.smallId.Count;i++)
		{
			string strTemp = this.smallId[i];
			tsp.smallId.Add(strTemp);
		}
		return tsp;
	}
}
