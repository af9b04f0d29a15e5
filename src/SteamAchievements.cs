/*
 * Tracks the game's Steam achievements and unlocks them through Steamworks. A fixed table pairs
 * each Achievement enum value with a display name, a description and a local achieved flag.
 * OnEnable registers the stored-achievement callback, but only when SteamManager is initialized.
 * The public unlock methods scan the table, skip entries already flagged as achieved, and call
 * UnlockAchievement, which sets the achievement in Steam and stores the stats. OnUserStatsReceived
 * refreshes the flags and display texts from Steam, and OnAchievementStored logs unlocks or
 * progress, each only for this game's ID.
 */
using UnityEngine;
using Steamworks;

/// <summary>
/// Script to handle Achievements. When you unlock an achievement by calling UnlockAchievement(),
/// the Steam overlay will automatically notify the player and show the achievement unlocked popup.
/// You can add this script to any object, or create a new manager object.
/// You need to define the associated achievement in Steamworks.
/// For more info go to https://partner.steamgames.com/doc/store/localize/achievements
/// </summary>
public class SteamAchievements : MonoBehaviour
{
    /// <summary>
    /// Stays at its default value when Steam isn't initialized at enable time, because it is
    /// assigned only after that check.
    /// </summary>
    private CGameID m_GameID;

    private class Achievement_t
    {
        /// <summary>
        /// The enum value's name, via ToString, is the API name sent to Steam, so each enum name
        /// must match the achievement's name in Steamworks.
        /// </summary>
        public Achievement m_eAchievementID;
        public string m_strName;
        public string m_strDescription;
        public bool m_bAchieved;

        /// <summary>
        /// Creates an Achievement.
        /// </summary>
        /// <param name="achievementID">Steamworks name of the Achevement</param>
        /// <param name="name">Name that you want displayed</param>
        /// <param name="desc">Description of the Achievement</param>
        public Achievement_t(Achievement achievementID, string name, string desc)
        {
            m_eAchievementID = achievementID;
            m_strName = name;
            m_strDescription = desc;
            m_bAchieved = false;
        }
    }

    /// <summary>
    /// The names and descriptions here are local defaults; a successful stats callback replaces
    /// them with Steam's display attributes.
    /// </summary>
    private Achievement_t[] m_Achievements = new Achievement_t[] {
        new Achievement_t(Achievement.COMPLETE_TUTORIAL, "Tutorialed!", "Learn how to roll."),
        new Achievement_t(Achievement.COMPLETE_W1, "Out of city", "Finish 7 levels."),
        new Achievement_t(Achievement.COMPLETE_W2, "Goodbye jungle!", "Finish 13 levels."),
        new Achievement_t(Achievement.COMPLETE_W3, "So long sea!", "Finish 19 levels."),
        new Achievement_t(Achievement.COMPLETE_W4, "Getting rid of sand", "Finish 25 levels."),
        new Achievement_t(Achievement.COMPLETE_W5, "Defrost procedure", "Finish 31 levels."),
        new Achievement_t(Achievement.COMPLETE_W6, "Deindustrialized", "Finish 37 levels."),
        new Achievement_t(Achievement.COMPLETE_W7, "Welcome home!", "Finish game."),
        new Achievement_t(Achievement.COLLECT_VINYLS_7, "Beginner collector", "Collect first 7 vinyls."),
        new Achievement_t(Achievement.COLLECT_VINYLS_81, "Avid collector", "Collect 81 vinyls."),
        new Achievement_t(Achievement.COLLECT_VINYLS_ALL, "Real deal collector", "Collect all 148 vinyls."),
        new Achievement_t(Achievement.FINISH_BELOW_1, "Close call", "Finished level with 1% furniture integrity left."),
        new Achievement_t(Achievement.BEAT_YOUR_RECORD, "Improvement!", "Beat your own recod."),
        new Achievement_t(Achievement.W1L2_UNDER_7, "You rock!", "Beat developers time trial record (7.00 seconds) in 'First obstacles' - 2nd level in city."),
        new Achievement_t(Achievement.W2L3_MP_FURNITURE_NO_LOST, "Jungle prudence", "Beat 'Downfall' (3rd level in jungle) in coop while keeping furniture inside of room for whole time. Do not drop furniture."),
        new Achievement_t(Achievement.W3L6_MP_FURNITURE_NO_LOST, "Restraint on sea", "Beat 'Landing Time' (6th level on boat) in coop while keeping furniture inside of room for whole time. Do not drop furniture."),
        new Achievement_t(Achievement.FINISH_LAB_SP_1, "Jim on wheels", "Finish 1st lab level (single player mode)."),
        new Achievement_t(Achievement.FINISH_LAB_SP_2, "Zero gravity", "Finish 2nd lab level (single player mode)."),
        new Achievement_t(Achievement.FINISH_LAB_SP_3, "Unexpected shape", "Finish 3rd lab level (single player mode)."),
        new Achievement_t(Achievement.FINISH_LAB_SP_4, "Cursed bet", "Finish 4th lab level  (single player mode)."),
        new Achievement_t(Achievement.FINISH_LAB_SP_5, "Collectionist", "Finish 5th lab level (single player mode)."),
        new Achievement_t(Achievement.FINISH_LAB_SP_6, "Seriously mashed up", "Finish 6th lab level (single player mode)."),
        new Achievement_t(Achievement.COLLECT_ALL_ITEMS, "Stuffed", "Collect all items in all levels in collect mode."),
    };

    /// <summary>
    /// Keeping the callback in a field holds on to the registration made in OnEnable.
    /// </summary>
    protected Callback<UserAchievementStored_t> m_UserAchievementStored;

    private void OnEnable()
    {
        if (!SteamManager.Initialized)
            return;

        // Cache the GameID for use in the Callbacks
        m_GameID = new CGameID(SteamUtils.GetAppID());

        m_UserAchievementStored = Callback<UserAchievementStored_t>.Create(OnAchievementStored);
    }

    /// <summary>
    /// Unlocks an achievement on Steamworks and in the game.
    /// </summary>
    /// <param name="achievement"></param>
    private void UnlockAchievement(Achievement_t achievement)
    {
        // The local flag is set before the Steam calls, so later unlock calls in this session skip
        // this entry even if the Steam calls fail.
        achievement.m_bAchieved = true;

        // mark it down
        SteamUserStats.SetAchievement(achievement.m_eAchievementID.ToString());

        // Store stats in the Steam database
        SteamUserStats.StoreStats();
    }

    private void OnUserStatsReceived(UserStatsReceived_t pCallback)
    {
        if (!SteamManager.Initialized)
            return;

        // we may get callbacks for other games' stats arriving, ignore them
        if ((ulong)m_GameID == pCallback.m_nGameID)
        {
            if (EResult.k_EResultOK == pCallback.m_eResult)
            {
                Debug.Log("Received stats and achievements from Steam\n");

                foreach (Achievement_t ach in m_Achievements)
                {
                    // The out argument writes Steam's achieved state straight into the entry's
                    // flag.
                    bool ret = SteamUserStats.GetAchievement(ach.m_eAchievementID.ToString(), out ach.m_bAchieved);
                    if (ret)
                    {
                        // The display texts are replaced only when Steam knows the achievement;
                        // otherwise the local defaults stay.
                        ach.m_strName = SteamUserStats.GetAchievementDisplayAttribute(ach.m_eAchievementID.ToString(), "name");
                        ach.m_strDescription = SteamUserStats.GetAchievementDisplayAttribute(ach.m_eAchievementID.ToString(), "desc");
                    }
                    else
                    {
                        Debug.LogWarning("SteamUserStats.GetAchievement failed for Achievement " + ach.m_eAchievementID + "\nIs it registered in the Steam Partner site?");
                    }
                }
            }
            else
            {
                Debug.Log("RequestStats - failed, " + pCallback.m_eResult);
            }
        }
    }

    private void OnAchievementStored(UserAchievementStored_t pCallback)
    {
        // we may get callbacks for other games' stats arriving, ignore them
        if ((ulong)m_GameID == pCallback.m_nGameID)
        {
            // A maximum progress of zero is treated as a full unlock; any other value is logged as
            // progress.
            if (0 == pCallback.m_nMaxProgress)
            {
                Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' unlocked!");
            }
            else
            {
                Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' progress callback, (" + pCallback.m_nCurProgress + "," + pCallback.m_nMaxProgress + ")");
            }
        }
    }
    /// <summary>
    /// Every table entry with this ID that isn't flagged yet is unlocked, and an entry already
    /// flagged achieved is never sent to Steam again.
    /// </summary>
    public void unlockSpecificAchievement(Achievement achi) {
        foreach (var a in this.m_Achievements)
        {
            if (!a.m_bAchieved)
            {
                if (a.m_eAchievementID == achi)
                {
                    UnlockAchievement(a);
                }
            }
        }
    }
    /// <summary>
    /// Maps 0 to the tutorial and 1 to 7 to COMPLETE_W1 to COMPLETE_W7; for example, worldId 3
    /// unlocks only COMPLETE_W3. Any other value unlocks nothing.
    /// </summary>
    public void unlockWorldAchievement(int worldId)
    {
        foreach (var a in this.m_Achievements)
        {
            //dont check unlocked
            if (!a.m_bAchieved)
            {
                switch (a.m_eAchievementID)
                {
                    case Achievement.COMPLETE_TUTORIAL:
                        if (worldId == 0)
                            UnlockAchievement(a);
                        break;
                    case Achievement.COMPLETE_W1:
                        if (worldId == 1)
                            UnlockAchievement(a);
                        break;
                    case Achievement.COMPLETE_W2:
                        if (worldId == 2)
                            UnlockAchievement(a);
                        break;
                    case Achievement.COMPLETE_W3:
                        if (worldId == 3)
                            UnlockAchievement(a);
                        break;
                    case Achievement.COMPLETE_W4:
                        if (worldId == 4)
                            UnlockAchievement(a);
                        break;
                    case Achievement.COMPLETE_W5:
                        if (worldId == 5)
                            UnlockAchievement(a);
                        break;
                    case Achievement.COMPLETE_W6:
                        if (worldId == 6)
                            UnlockAchievement(a);
                        break;
                    case Achievement.COMPLETE_W7:
                        if (worldId == 7)
                            UnlockAchievement(a);
                        break;
                }
            }
        }
    }
    /// <summary>
    /// Maps lab levels 1 to 6 to FINISH_LAB_SP_1 to FINISH_LAB_SP_6; any other value unlocks
    /// nothing.
    /// </summary>
    public void unlockLabAchievement(int labLevel)
    {
        foreach (var a in this.m_Achievements)
        {
            //dont check unlocked
            if (!a.m_bAchieved)
            {
                switch (a.m_eAchievementID)
                {
                    case Achievement.FINISH_LAB_SP_1:
                        if (labLevel == 1)
                            UnlockAchievement(a); break;
                    case Achievement.FINISH_LAB_SP_2:
                        if (labLevel == 2)
                            UnlockAchievement(a);
                        break;
                    case Achievement.FINISH_LAB_SP_3:
                        if (labLevel == 3)
                            UnlockAchievement(a);
                        break;
                    case Achievement.FINISH_LAB_SP_4:
                        if (labLevel == 4)
                            UnlockAchievement(a);
                        break;
                    case Achievement.FINISH_LAB_SP_5:
                        if (labLevel == 5)
                            UnlockAchievement(a);
                        break;
                    case Achievement.FINISH_LAB_SP_6:
                        if (labLevel == 6)
                            UnlockAchievement(a);
                        break;
                }
            }
        }
    }
}
