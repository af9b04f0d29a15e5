/*
 * Keeps the table of levels, each row pairing a world and level number with its single- and
 * multiplayer scene names. Lookups scan the rows in list order. Scene names map back to IDs and
 * IDs to names, with -1 or "-1" when nothing matches. The next level comes from the world's last
 * level number, rolling into the next world's first level and ending at creditsSceneName.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class LevelData
{
	public int worldId;
	public int levelId;
	public string spSceneName;
	public string mpSceneName;
}

[CreateAssetMenu]
public class ScenesDataContainer : ScriptableObject 
{

	public List<LevelData> levels;
	public string creditsSceneName = "EndGameCredits";
	public string cutsceneName = "4Cutscene";

	public void addNewLevel()
	{
		levels.Add (new LevelData ());
	}

	public void clearLevels()
	{
		levels.Clear ();
	}

	public string calculateNextSceneName(ref int worldId, ref int levelId, bool multiplayer)
	{
		int newLevelId = levelId;
		int newWorldId = worldId;
		
		// Example: with world 1 ending at level 3, level 3 moves on to world 2 at its first level.
		if (levelId + 1 > getLastLevelIdInWorld (worldId)) {
			newWorldId ++;
			newLevelId = getFirstLevelInWorld (newWorldId);
			// When this returns, the refs keep their old values.
			if (worldId > getLastWorldId()) {
				return creditsSceneName;
			}
		} else {
			newLevelId ++;
		}
		
		worldId = newWorldId;
		levelId = newLevelId;

		foreach (LevelData data in levels) {
			if (data.levelId == newLevelId && data.worldId == newWorldId && multiplayer)
				return data.mpSceneName;
			if(data.levelId == newLevelId && data.worldId == newWorldId && !multiplayer)
				return data.spSceneName;

		}
		// Reached when no row has the new IDs; the refs already hold them.
		return creditsSceneName;		
	}

	public string getSceneName(int world, int level, bool multiplayer = false)
	{
		foreach (LevelData data in levels) 
		{
			if(world == data.worldId && level == data.levelId && multiplayer)
				return data.mpSceneName;
			if(world == data.worldId && level == data.levelId && !multiplayer)
				return data.spSceneName;
		}
		
		return "-1";
	}

public int getActualWorldId(string sceneName)
	{
		foreach(LevelData data in levels)
		{
			if(sceneName == data.mpSceneName || sceneName == data.spSceneName)
			{
				return data.worldId;
				
			}
		}
		
		return -1;
	}
	
	public int getActualLevelId(string sceneName)
	{	

		foreach(LevelData data in levels)
		{
        	if(sceneName == data.mpSceneName || sceneName == data.spSceneName)
			{
				return data.levelId;
			}
		}
	    
		return -1;
	}

	public bool isLevelMultiplayer(string sceneName)
	{
		foreach(LevelData data in levels)
		{
			if(sceneName == data.mpSceneName)
			{
				return true;
			}

			if(sceneName == data.spSceneName)
			{
				return false;
			}
		}

		return false;
	}

	/// <summary>
	/// Defaults to 1. A row of the world with a level below 1, such as 0, takes its place, and the
	/// last such row wins.
	/// </summary>
	public int getFirstLevelInWorld(int worldId)
	{
		int firstLevelInWorld = 1;
		
		foreach (LevelData data in levels) {
			if(data.levelId < 1 && data.worldId == worldId)
				firstLevelInWorld = data.levelId;
		}
		
		return firstLevelInWorld;
	}

	/// <summary>
	/// Past the world's last level, the answer is the first level of the next world; getNextWorldId
	/// makes the same test.
	/// </summary>
	public int getNextLevelId(int actualWorldId, int actualLevelId, bool excludeCutscene = false)
	{
		if (actualLevelId + 1 > getLastLevelIdInWorld (actualWorldId, excludeCutscene)) {

				return getFirstLevelInWorld(actualWorldId+1);
		}

		return actualLevelId + 1;

	}

	public int getNextWorldId(int actualWorldId, int actualLevelId, bool excludeCutscene = false)
	{
		if (actualLevelId + 1 > getLastLevelIdInWorld (actualWorldId, excludeCutscene)) {
			
			return actualWorldId+1;
		}
		
		return actualWorldId;
		
	}

	public int getLastLevelIdInWorld(int worldId)
	{
		// Counts up by one for each row of the world whose level exceeds the count so far, so rows
		// 0, 1, 2, 3 in order give 3.
		int lastLevelInWorldId = 0;
		
		foreach (LevelData data in levels) {
			if(lastLevelInWorldId < data.levelId && data.worldId == worldId)
				lastLevelInWorldId++;	        
		}
		
		return lastLevelInWorldId;
	}

	public int getLastLevelIdInWorld(int worldId, bool excludeCutscenes)
	{
		int lastLevelInWorldId = 0;
	
		foreach (LevelData data in levels) {
			if(excludeCutscenes)
			{
				if(lastLevelInWorldId < data.levelId && data.worldId == worldId && (data.mpSceneName != cutsceneName || data.spSceneName != cutsceneName)){
					lastLevelInWorldId++;	   
				}
			} 
			else if(lastLevelInWorldId < data.levelId && data.worldId == worldId)
				lastLevelInWorldId++;	    
		}

		return lastLevelInWorldId;
	}

	public int getLastWorldId()
	{
		// Counted the same way over all rows, so worlds 1, 1, 2 in order give 2.
		int lastWorldid = 0;

		foreach (LevelData data in levels) {
			if(lastWorldid < data.worldId)
				lastWorldid++;	        
		}

		return lastWorldid;
	}

	/// <summary>
	/// Counts every row of the world, whatever its level number.
	/// </summary>
	private int numberOfLevelsInWorld(int worldId)
	{
		int actualLevel = 0;
		
		foreach (LevelData data in levels) 
			if(data.worldId == worldId)
				actualLevel++;
		
		return actualLevel;
	}
}
