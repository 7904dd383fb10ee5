// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms: the social API the scripts call.
// A platform (the GooglePlayGames stand-in) makes itself active; until then no one is signed in.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string userName { get; }
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class Offline : ISocialPlatform, ILocalUser
        {
            public ILocalUser localUser => this;
            public string userName => "";
            public bool authenticated => false;
            public void Authenticate(Action<bool> callback) => callback(false);
            public void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback(false);
        }

        public static ISocialPlatform Active { get; set; } = new Offline();
        public static ILocalUser localUser => Active.localUser;
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
    }
}
