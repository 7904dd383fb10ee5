// Stand-in for GooglePlayGames.PlayGamesPlatform: sign-in, achievements, saved games and
// real-time multiplayer (RealTime.cs).
// Sign-in always succeeds for the local player, named by environment variable GAME_PLAYER
// (default "Player"). Achievements are recorded in UnlockedAchievements and AchievementSteps for
// the host and tests. Saved games are files (see SavedGame.cs).
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        static PlayGamesPlatform instance;

        readonly PlayGamesClientConfiguration config;
        readonly ISavedGameClient savedGameClient;

        public List<string> UnlockedAchievements = new List<string>();
        public Dictionary<string, int> AchievementSteps = new Dictionary<string, int>();

        PlayGamesPlatform(PlayGamesClientConfiguration config)
        {
            this.config = config;
            savedGameClient = new FileSavedGameClient(this);
        }

        /// <summary>
        /// The first call sets the platform up; later calls (a scene reload) keep it, so the
        /// sign-in and the recorded achievements last for the whole run.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            if (instance == null)
                instance = new PlayGamesPlatform(configuration);
        }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                    instance = new PlayGamesPlatform(new PlayGamesClientConfiguration.Builder().Build());
                return instance;
            }
        }

        public static PlayGamesPlatform Activate()
        {
            UnityEngine.Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser => this;

        public string userName { get; private set; } = "";

        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            string name = Environment.GetEnvironmentVariable("GAME_PLAYER");
            userName = string.IsNullOrEmpty(name) ? "Player" : name;
            authenticated = true;
            callback(true);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (!authenticated)
            {
                callback(false);
                return;
            }
            if (!UnlockedAchievements.Contains(achievementID))
                UnlockedAchievements.Add(achievementID);
            callback(true);
        }

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            if (!authenticated)
            {
                callback(false);
                return;
            }
            AchievementSteps.TryGetValue(achievementID, out int count);
            AchievementSteps[achievementID] = count + steps;
            callback(true);
        }

        public BasicApi.Multiplayer.RealTimeClient RealTime { get; } = new BasicApi.Multiplayer.RealTimeClient();

        public ISavedGameClient SavedGame
        {
            get
            {
                if (!config.SavedGamesEnabled)
                    throw new InvalidOperationException("Saved games are not enabled in the client configuration.");
                return savedGameClient;
            }
        }
    }
}
