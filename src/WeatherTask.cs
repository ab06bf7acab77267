/*
 * Applies the node's weather id to every scene in its scene list, logging the id each time, then
 * finishes the node.
 */
using UnityEngine;
public class WeatherTask :Task
{
    public WeatherTask()
	{
		
	}
	
	public override void Exec(MainTaskNode taskNode)
	{
		foreach (string var in taskNode.sceneNameLst)
        {
            Debug.Log("weatherId:" + taskNode.WeatherID);
            Main.sceneMgr.ChangeSceneWeather(var, taskNode.WeatherID);
        }
		
		Finish(taskNode.id, string.Empty);	
	}
}
