// Stand-in for Steamworks.NET (Steamworks), a sign-in/platform service, and its SteamManager
// helper: it acts as a running client, so SteamManager.Initialized is true. SteamUserStats
// keeps the achievements set in memory (what StoreStats stored is readable); callbacks never fire.
using System;
using System.Collections.Generic;

public static class SteamManager
{
    public static bool Initialized { get { return true; } }
}

namespace Steamworks
{
    public enum EResult { k_EResultOK = 1 }

    public struct AppId_t { public uint m_AppId; }

    public struct CGameID
    {
        readonly ulong id;
        public CGameID(AppId_t appId) { id = appId.m_AppId; }
        public static explicit operator ulong(CGameID g) { return g.id; }
    }

    public struct UserStatsReceived_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
    }

    public struct UserAchievementStored_t
    {
        public ulong m_nGameID;
        public string m_rgchAchievementName;
        public uint m_nCurProgress, m_nMaxProgress;
    }

    public static class SteamUtils { public static AppId_t GetAppID() { return new AppId_t(); } }

    public class Callback<T>
    {
        public delegate void DispatchDelegate(T param);
        public static Callback<T> Create(DispatchDelegate func) { return new Callback<T>(); }
    }

    public static class SteamUserStats
    {
        static readonly HashSet<string> set = new HashSet<string>();
        static readonly HashSet<string> stored = new HashSet<string>();
        /// <summary>Not Steam's: how many times each achievement was set.</summary>
        public static readonly Dictionary<string, int> SetCount = new Dictionary<string, int>();

        public static bool SetAchievement(string name)
        {
            set.Add(name);
            int n; SetCount.TryGetValue(name, out n); SetCount[name] = n + 1;
            return true;
        }
        public static bool StoreStats() { stored.UnionWith(set); return true; }
        public static bool GetAchievement(string name, out bool achieved) { achieved = stored.Contains(name); return true; }
        public static string GetAchievementDisplayAttribute(string name, string key) { return name; }
        internal static void Reset() { set.Clear(); stored.Clear(); SetCount.Clear(); }
    }
}
