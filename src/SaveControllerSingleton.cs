/*
 * Serves as a persistent front for a SaveSystem holding level progress and best times, and
 * resolves the current world and level through a LevelProgressionContainer. Awake keeps the first
 * instance, destroys later copies, marks the object to survive scene loads and loads the save
 * data. The static Instance getter returns that instance or builds a new GameObject with this
 * component. Progress is queried as flags keyed by world, level and an ObjectivesCount value, with
 * separate single-player and multiplayer unlock and completion flags. Many queries catch
 * exceptions and return false, 0 or -1 instead.
 */
using System;
using System.IO;
using UnityEngine;

public class SaveControllerSingleton : MonoBehaviour {
    /// <summary>
    /// Set in Awake by the first copy to wake.
    /// </summary>
    private static SaveControllerSingleton instance;

    public LevelProgressionContainer levelProgressionContainer;

    public SaveSystem saveSystem;

    [Tooltip("if testing, working only with shared assed")]
    public bool testingMode;
    
    public LevelObjectiveType actualLevelObjectveType { get; private set; }

    public static SaveControllerSingleton Instance {
        get {
            if(instance == null) {
                // AddComponent runs Awake at once, so the new component registers itself as
                // instance; its saveSystem and levelProgressionContainer are unset, so its
                // loadData does nothing.
                GameObject go = new GameObject();
                go.name = "saveController";

                return go.AddComponent<SaveControllerSingleton>();
            } else {
                return instance;
            }
        }
    }

    public static string SaveFilePath {
        get {
            // Combines Application.persistentDataPath with a fixed file name, so the location
            // depends on the platform and is rebuilt on each access.
            const string saveFileName = "savefile.sav";
            return Path.Combine(Application.persistentDataPath, saveFileName);
        }
    }

    private void Awake() {
        if(instance == null) {
            instance = this;
        } else if(instance != this) {
            // Destroy is deferred to the end of the frame, so a duplicate still reaches
            // DontDestroyOnLoad and loadData below.
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
        loadData();
    }

    public bool isLevelCompleted(int worldId, int levelId) {
        // A level counts as completed when either mode's completion flag is set.
        if(saveSystem.checkSavedData(worldId, levelId, (int)ObjectivesCount.LEVELS_COMPLETED_SP) || saveSystem.checkSavedData(worldId, levelId,(int)ObjectivesCount.LEVELS_COMPLETED_MP)) {
            return true;
        }
        return false;
    }

    public bool isObjectiveCompleted(int objectiveValue) {
        try {
            // Any exception, such as from an unset container or save system, yields false.
            if(saveSystem.checkSavedData(levelProgressionContainer.getActualWorldId(), levelProgressionContainer.getActualLevelId(), objectiveValue)) {
                return true;
            } else {
                return false;
            }
        } catch (Exception) {
            return false;
        }
        
    }

    public bool isObjectiveCompleted(int worldId, int levelId, int objectiveValue) {
        try {
            return saveSystem.checkSavedData(worldId, levelId, objectiveValue);
        } catch (Exception){
            return false;
        } 
    }

    /// <summary>
    /// Flags are checked from most to least advanced: time trial, collect, single-player
    /// completion, single-player unlock. -1 means none of these four is set.
    /// </summary>
    public int getHighestObjectiveId(int worldId, int levelId) {
        if(saveSystem.checkSavedData(worldId, levelId, (int)ObjectivesCount.TIME_TRIAL)) 
        {
            return (int)ObjectivesCount.TIME_TRIAL;
        } 
        if(saveSystem.checkSavedData(worldId, levelId, (int)ObjectivesCount.COLLECT)) 
        {
            return (int)ObjectivesCount.COLLECT;
        }
        if(saveSystem.checkSavedData(worldId, levelId, (int)ObjectivesCount.LEVELS_COMPLETED_SP)) 
        {
            return (int)ObjectivesCount.LEVELS_COMPLETED_SP;
        } 
        if(saveSystem.checkSavedData(worldId, levelId, (int)ObjectivesCount.LEVELS_UNLOCKED_SP)) 
        {
            return (int)ObjectivesCount.LEVELS_UNLOCKED_SP;
        }

        return -1;
    }   

    public void setActiveObjectiveType(int world, int levelId){
        // Each flag selects the next objective to play: unlocked gives Classic, completed gives
        // Collect, and both collect and time trial give TimeTrial. A result of -1 matches no case
        // and leaves the current type unchanged.
        switch(getHighestObjectiveId(world, levelId)){
            case (int)ObjectivesCount.LEVELS_UNLOCKED_SP:
                actualLevelObjectveType = LevelObjectiveType.Classic;
            break;
            case (int)ObjectivesCount.LEVELS_COMPLETED_SP:
                actualLevelObjectveType = LevelObjectiveType.Collect;
            break;
            case (int)ObjectivesCount.COLLECT:
                actualLevelObjectveType = LevelObjectiveType.TimeTrial;
            break;
            case (int)ObjectivesCount.TIME_TRIAL:
                actualLevelObjectveType = LevelObjectiveType.TimeTrial;
            break;
            case (int)ObjectivesCount.LEVELS_UNLOCKED_MP:
                actualLevelObjectveType = LevelObjectiveType.Classic;
            break;
            case (int)ObjectivesCount.LEVELS_COMPLETED_MP:
                actualLevelObjectveType = LevelObjectiveType.Classic;
            break;
        }
    }

    public bool isLevelUnlocked(int worldId, int levelId, bool multiplayer = false) {
        try {
            // The flag selects which mode's unlock flag is read; a failure reads as locked.
            if(multiplayer) {
                return saveSystem.checkSavedData(worldId, levelId, (int)ObjectivesCount.LEVELS_UNLOCKED_MP);
            } else {
                return saveSystem.checkSavedData(worldId, levelId, (int)ObjectivesCount.LEVELS_UNLOCKED_SP);
            }
        } catch (Exception){
            return false;
        }
    }

    public void setActiveObjectiveType(LevelObjectiveType type){
        this.actualLevelObjectveType = type;
    }

    public bool isAnyLevelInWorldOpened(int worldId){
        if(saveSystem.checkSavedData(worldId)){
            return true;
        }
        return false;
    }

    public bool isAnyLevelInWorldCompleted(int worldId){
        try{
            // True when either mode's completion flag is set for any level in the world.
            if(saveSystem.checkWorldSavedDataforValue(worldId, (int)ObjectivesCount.LEVELS_COMPLETED_SP) || saveSystem.checkWorldSavedDataforValue(worldId, (int)ObjectivesCount.LEVELS_COMPLETED_MP)){
                return true;
            }
            return false;
        } catch (Exception){
            return false;
        }
    }

    public bool areAllCollectModeLevelsCompleted(){
        try {
            // Worlds 1 to 6 and levels 1 to 6, 36 pairs in all, are checked. The first missing
            // COLLECT flag returns false, and so does any exception.
            for(int i = 1; i < 7; i++) {
                for(int j = 1; j < 7; j++) {
                    if(!saveSystem.checkSavedData(i, j, (int)ObjectivesCount.COLLECT)) {
                        return false;
                    }
                } 
            }
            return true;
        } catch {
            return false;
        }
    }

    public void saveLevelsData(int type){
        try {    
            // Unlock flags are written for the next level, found through getNextWorldId(true) and
            // getNextLevelId(true). Nothing is saved while the current world equals the last world
            // id. Other types are saved against the current level, and any exception is silently
            // discarded.
            if(type == (int)ObjectivesCount.LEVELS_UNLOCKED_SP || type == (int)ObjectivesCount.LEVELS_UNLOCKED_MP){
                if(levelProgressionContainer.getActualWorldId() == levelProgressionContainer.getLastWorldId()){
                    return;
                } 

                saveSystem.saveLevelProgress(levelProgressionContainer.getNextWorldId(true), levelProgressionContainer.getNextLevelId(true), type, testingMode);
            } else {
                saveSystem.saveLevelProgress(levelProgressionContainer.getActualWorldId(), levelProgressionContainer.getActualLevelId(), type, testingMode);
            }
        }
        catch(Exception) {
        }
    }

    public void saveLevelsData(int worldId, int levelId, int type){
        // Unlike the one-argument overload, this write has no try block, so exceptions reach the
        // caller.
        saveSystem.saveLevelProgress(worldId, levelId, type, testingMode);
    }

    public void    saveUnlockedLevel(bool multiplayer) {
        if(!multiplayer){
            // This overload marks the current level, not the next one, as unlocked in the chosen
            // mode.
            saveSystem.saveLevelProgress(levelProgressionContainer.getActualWorldId(), levelProgressionContainer.getActualLevelId(),  (int)ObjectivesCount.LEVELS_UNLOCKED_SP, testingMode);
        } else {
            saveSystem.saveLevelProgress(levelProgressionContainer.getActualWorldId(), levelProgressionContainer.getActualLevelId(),  (int)ObjectivesCount.LEVELS_UNLOCKED_MP, testingMode);
        }
    }

    public void saveUnlockedLevel() {
        // Marks the current level unlocked in both modes, one write each.
        saveSystem.saveLevelProgress(levelProgressionContainer.getActualWorldId(), levelProgressionContainer.getActualLevelId(),  (int)ObjectivesCount.LEVELS_UNLOCKED_SP, testingMode);
        saveSystem.saveLevelProgress(levelProgressionContainer.getActualWorldId(), levelProgressionContainer.getActualLevelId(),  (int)ObjectivesCount.LEVELS_UNLOCKED_MP, testingMode);
    }

    public void saveBestLevelTime(float time) {
        saveSystem.saveBestLevelTime(levelProgressionContainer.getActualWorldId(), levelProgressionContainer.getActualLevelId(), time, testingMode);
    }

    public float getBestTimeForLevel() {
        return saveSystem.getBestTime(levelProgressionContainer.getActualWorldId(), levelProgressionContainer.getActualLevelId());
    }

    public float getBestTimeForLevel(int worldId, int levelId){
        return saveSystem.getBestTime(worldId, levelId);
    }

    public float getBestTimeForLevel(string sceneName) {
        try{
            // Scene names the container cannot resolve end in the catch and give a best time of 0.
            int worldId = levelProgressionContainer.getWorldId(sceneName);
            int levelId = levelProgressionContainer.getLevelId(sceneName);

            return saveSystem.getBestTime(worldId, levelId);
        } catch {
            return 0;
        }
    }

    public int getLatestWorld(int id = (int)ObjectivesCount.LEVELS_UNLOCKED_SP){
        try{
            // The id defaults to the single-player unlock flag; failures give world 0.
            return saveSystem.getLatestWorld(id);
        } catch (Exception){
            return 0;
        }
    }

    public int getLatestLevelInWorld(int worldId, bool multiplayer = false){
        try {
            if(multiplayer) {
                return saveSystem.getLatestLevelId(worldId, (int)ObjectivesCount.LEVELS_UNLOCKED_MP);
            } else {
                return saveSystem.getLatestLevelId(worldId, (int)ObjectivesCount.LEVELS_UNLOCKED_SP);
            }

            
        } catch (Exception){
            return 0;
        }
    }

    public int getProgressPoints(){
        try{
            return saveSystem.getPoints();
        } catch (Exception){
            return 0;
        }
    }

    public bool isItStoryLevel(int worldId, int levelId){
        if(saveSystem == null){
            return false;
        }

        
        // The world must be the latest unlocked world in at least one mode, and the level the
        // latest unlocked level of that world in at least one mode; the two checks may be met by
        // different modes. Example: latest single-player world 2 and multiplayer world 3 lets
        // worldId 3 pass. No exceptions are caught here.
        if((saveSystem.getLatestWorld((int)ObjectivesCount.LEVELS_UNLOCKED_SP) != worldId) && saveSystem.getLatestWorld((int)ObjectivesCount.LEVELS_UNLOCKED_MP) != worldId){
            return false;
        }

        if(saveSystem.getLatestLevelId(worldId, (int)ObjectivesCount.LEVELS_UNLOCKED_SP) != levelId && saveSystem.getLatestLevelId(worldId, (int)ObjectivesCount.LEVELS_UNLOCKED_MP) != levelId){
            return false;
        }

        return true;
    }

    public bool isActualLevelLastInWorld() {
        if (saveSystem == null){
            return false;
        }

        int latestWorldSp = saveSystem.getLatestWorld((int)ObjectivesCount.LEVELS_UNLOCKED_SP);
        int latestWorldMp = saveSystem.getLatestWorld((int)ObjectivesCount.LEVELS_UNLOCKED_MP);

        int worldID = levelProgressionContainer.getActualWorldId();

        // The current world must be the latest unlocked world in at least one mode.
        if(worldID != latestWorldMp && worldID != latestWorldSp){
            return false;
        }

        int latestLevelSp = saveSystem.getLatestLevelId(worldID, (int)ObjectivesCount.LEVELS_UNLOCKED_SP);
        int latestLevelMp = saveSystem.getLatestLevelId(worldID, (int)ObjectivesCount.LEVELS_UNLOCKED_MP);

        int finalLevel = levelProgressionContainer.getLatestLevelInWorld(worldID, true);
        int actualLevel = levelProgressionContainer.getActualLevelId();
        
        // Requires the current level to be the latest in either mode.
        if(actualLevel != latestLevelMp && actualLevel != latestLevelSp) {
            return false;
        }

        // Example: the container's final level 5, current level 5 and latest single-player unlock
        // 5 give true.
        if ((latestLevelSp == finalLevel) || (latestLevelMp == finalLevel)){
            return true;
        } else {
            return false;
        }
    }

    public bool isItStoryLevel(){
        if(saveSystem == null){
            return false;
        }

        int latestWorldSp = saveSystem.getLatestWorld((int)ObjectivesCount.LEVELS_UNLOCKED_SP);
        int latestWorldMp = saveSystem.getLatestWorld((int)ObjectivesCount.LEVELS_UNLOCKED_MP);

        int worldID = levelProgressionContainer.getActualWorldId();      
        int latestLevelSp = saveSystem.getLatestLevelId(worldID, (int)ObjectivesCount.LEVELS_UNLOCKED_SP);
        int latestLevelMp = saveSystem.getLatestLevelId(worldID, (int)ObjectivesCount.LEVELS_UNLOCKED_MP);
        int actualLevel = levelProgressionContainer.getActualLevelId();

        // A save whose latest single-player world and level are both 0 is treated as a fresh
        // start, where any level counts as story.
        if((latestWorldSp == 0) && latestLevelSp == 0) {
            return true;
        }

        // These are the same either-mode checks as the overload that takes explicit ids, applied
        // to the current world and level.
        if((latestWorldSp != worldID) && latestWorldMp != worldID){
            return false;
        }

        if((latestLevelSp != actualLevel) && latestLevelMp != actualLevel) {
            return false;
        }

        return true;
    }

    public bool isLastLevelInWorldFinished(int worldId, bool includeCutscenes) {
        try{
            int latestLevel = levelProgressionContainer.getLatestLevelInWorld(worldId, includeCutscenes);
            // Takes the larger of the single-player and multiplayer latest completed level ids, so
            // 4 and 6 gives 6; the result is true only when that equals the container's latest
            // level for the world.
            int finalStoryLevelCompleted = saveSystem.getLatestLevelId(worldId, (int)ObjectivesCount.LEVELS_COMPLETED_SP) > saveSystem.getLatestLevelId(worldId, (int)ObjectivesCount.LEVELS_COMPLETED_MP) ? saveSystem.getLatestLevelId(worldId, (int)ObjectivesCount.LEVELS_COMPLETED_SP) : saveSystem.getLatestLevelId(worldId, (int)ObjectivesCount.LEVELS_COMPLETED_MP); 

            if(latestLevel == finalStoryLevelCompleted){
                return true;
            } else {
                return false;
            }
        } catch (Exception) {
            return false;
        }
    }

    public int getNumberOfWorlds(){
        // The last world id is returned as the number of worlds.
        return levelProgressionContainer.getLastWorldId();
    }

    public void deleteSaveData(){
        saveSystem.clearData();
    }

    public void deleteSaveFile() {
        saveSystem.deleteSaveFile();
    }

    private void loadData() {
        // Loading is skipped when no SaveSystem is assigned, which is the case for an instance
        // built by the Instance getter.
        if(saveSystem == null) { return; }
        saveSystem.loadData(testingMode);
    }
}
