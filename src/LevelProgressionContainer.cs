/*
 * Asset holding the current world, level and multiplayer flag, answering scene questions by
 * passing them to scenesDataContainer. getNextSceneName moves world and level forward in place, so
 * each call advances progress by one scene.
 */
using UnityEngine;

[CreateAssetMenu]
public class LevelProgressionContainer : ScriptableObject 
{

	public ScenesDataContainer scenesDataContainer;

	public int world;
	public int level;

	/// <summary>
	/// Not public and not marked for serialization, so Unity keeps it in memory only, not in the
	/// asset.
	/// </summary>
	bool multiplayer;

	public void CopyFromTemplate(LevelProgressionContainer Template)
	{
		// Copying also sets the static level selection highlight type to story levels.
		LevelSelectionButtonHandler.highlightType = LevelSelectionButtonHandler.HighlightButtonType.StoryLevel;

		world = Template.world;
		level = Template.level;
		multiplayer = Template.multiplayer;
	}

	public void storeLevelInformations(string sceneName)
	{	
		world = scenesDataContainer.getActualWorldId(sceneName);
		level = scenesDataContainer.getActualLevelId(sceneName);	
		multiplayer = scenesDataContainer.isLevelMultiplayer(sceneName);
	}

	public void setWorldAndLevelId(int worldId, int levelId, bool multiplayer = false)
	{
		this.world = worldId;
		this.level = levelId;
		this.multiplayer = multiplayer;
	}

	internal string getCustomSceneName(int worldIdToLoad, int levelIdToLoad, bool isMultiplayerLoading) 
	{
		return scenesDataContainer.getSceneName(worldIdToLoad, levelIdToLoad, isMultiplayerLoading);
	}

	public string getNextSceneName()
	{
		// world and level pass by ref and take the next scene's IDs; they stay unchanged only when
		// the current world is already past the last one.
		return scenesDataContainer.calculateNextSceneName(ref world, ref level, multiplayer);
	}

	public string getActualSceneName()
	{
		return scenesDataContainer.getSceneName(world, level, multiplayer);
	}

	public int getActualWorldId()
	{
		return this.world;
	}

	public int getActualLevelId()
	{
		return this.level;
	}

	public int getLastWorldId()
	{
		return scenesDataContainer.getLastWorldId();
	}

	/// <summary>
	/// excludeCutscene is passed to the last-level lookup that decides whether the world ends here.
	/// </summary>
	public int getNextWorldId(bool excludeCutscene = false)
	{
		return scenesDataContainer.getNextWorldId(world, level, excludeCutscene);
	}

	public int getNextLevelId(bool excludeCutscene = false)
	{
		return scenesDataContainer.getNextLevelId(world, level, excludeCutscene);
	}

	public int getLevelId(string sceneName)
	{
		return scenesDataContainer.getActualLevelId (sceneName);
	}

	public int getWorldId(string sceneName)
	{
		return scenesDataContainer.getActualWorldId (sceneName);
	}

	public int getLatestLevelInWorld(int worldId, bool excludeCutscenes = false)
	{	
		return scenesDataContainer.getLastLevelIdInWorld (worldId, excludeCutscenes);
	}
}
