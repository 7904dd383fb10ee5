// Stand-in for GooglePlayGames.BasicApi.SavedGame: the saved-game client. Saved games are files
// in the folder named by environment variable GAME_CLOUD_DIR (read at each call; default "cloud"
// under the current directory): the data in <name>.bin and its metadata in <name>.meta (JSON:
// description, played time in ticks, time of change). Every call needs a signed-in player and
// calls back before it returns.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Only one strategy exists in this stub. The plugin's enum also offers strategies such as
    /// UseLongestPlaytime and UseMostRecentlySaved, and here the value passed is ignored anyway.
    /// </summary>
    public enum ConflictResolutionStrategy
    {
        UseLastKnownGood
    }

    /// <summary>
    /// The numbering differs from the plugin's, where Success is 1 and the errors are negative. The
    /// plugin's TimeoutError and BadInputError are also absent.
    /// </summary>
    public enum SavedGameRequestStatus
    {
        Success,
        InternalError,
        AuthenticationError
    }

    public interface ISavedGameMetadata
    {
        string Filename { get; }
        string Description { get; }
        TimeSpan TotalTimePlayed { get; }
        DateTime LastModifiedTimestamp { get; }
    }

    public class SavedGameMetadataUpdate
    {
        public string UpdatedDescription { get; private set; }
        public TimeSpan? UpdatedPlayedTime { get; private set; }

        public class Builder
        {
            string description;
            TimeSpan? playedTime;

            public Builder WithUpdatedDescription(string description)
            {
                this.description = description;
                return this;
            }

            public Builder WithUpdatedPlayedTime(TimeSpan playedTime)
            {
                this.playedTime = playedTime;
                return this;
            }

            public SavedGameMetadataUpdate Build()
            {
                return new SavedGameMetadataUpdate { UpdatedDescription = description, UpdatedPlayedTime = playedTime };
            }
        }
    }

    public interface ISavedGameClient
    {
        void FetchAllSavedGames(DataSource source, Action<SavedGameRequestStatus, List<ISavedGameMetadata>> callback);
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
    }

    class SavedGameMetadata : ISavedGameMetadata
    {
        public string Filename { get; set; }
        public string Description { get; set; } = "";
        public TimeSpan TotalTimePlayed { get; set; }
        public DateTime LastModifiedTimestamp { get; set; }
    }

    /// <summary>The contents of a .meta file.</summary>
    class MetaFile
    {
        public string Description { get; set; }
        public long PlayedTimeTicks { get; set; }
        public DateTime LastModified { get; set; }
    }

    class FileSavedGameClient : ISavedGameClient
    {
        readonly ILocalUser user;

        public FileSavedGameClient(ILocalUser user)
        {
            this.user = user;
        }

        static string Folder
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_CLOUD_DIR");
                return string.IsNullOrEmpty(dir) ? Path.Combine(Directory.GetCurrentDirectory(), "cloud") : dir;
            }
        }

        static SavedGameMetadata ReadMeta(string filename)
        {
            MetaFile meta = JsonSerializer.Deserialize<MetaFile>(File.ReadAllText(Path.Combine(Folder, filename + ".meta")));
            return new SavedGameMetadata
            {
                Filename = filename,
                Description = meta.Description ?? "",
                TotalTimePlayed = TimeSpan.FromTicks(meta.PlayedTimeTicks),
                LastModifiedTimestamp = meta.LastModified,
            };
        }

        /// <summary>
        /// The data source is ignored, so cache and network requests give the same folder listing.
        /// The plugin uses the source to choose between its cache and the server.
        /// </summary>
        public void FetchAllSavedGames(DataSource source, Action<SavedGameRequestStatus, List<ISavedGameMetadata>> callback)
        {
            List<ISavedGameMetadata> list = new List<ISavedGameMetadata>();
            if (!user.authenticated)
            {
                callback(SavedGameRequestStatus.AuthenticationError, list);
                return;
            }
            if (Directory.Exists(Folder))
                foreach (string path in Directory.GetFiles(Folder, "*.meta"))
                    list.Add(ReadMeta(Path.GetFileNameWithoutExtension(path)));
            callback(SavedGameRequestStatus.Success, list);
        }

        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            // One device writes the files, so there are never two versions to resolve.
            if (!user.authenticated)
            {
                callback(SavedGameRequestStatus.AuthenticationError, null);
                return;
            }
            if (File.Exists(Path.Combine(Folder, filename + ".meta")))
                callback(SavedGameRequestStatus.Success, ReadMeta(filename));
            else
                callback(SavedGameRequestStatus.Success, new SavedGameMetadata { Filename = filename });
        }

        /// <summary>
        /// There is no check that the metadata was opened first. The plugin refuses metadata that
        /// is not open with an error status.
        /// </summary>
        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            if (!user.authenticated)
            {
                completedCallback(SavedGameRequestStatus.AuthenticationError, null);
                return;
            }
            string path = Path.Combine(Folder, metadata.Filename + ".bin");
            if (!File.Exists(path))
            {
                completedCallback(SavedGameRequestStatus.InternalError, null);
                return;
            }
            completedCallback(SavedGameRequestStatus.Success, File.ReadAllBytes(path));
        }

        /// <summary>
        /// Any metadata is accepted here, opened or not. The plugin only commits metadata that is
        /// still open from an earlier open call.
        /// </summary>
        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (!user.authenticated)
            {
                callback(SavedGameRequestStatus.AuthenticationError, null);
                return;
            }
            MetaFile meta = new MetaFile
            {
                Description = updateForMetadata.UpdatedDescription ?? metadata.Description,
                PlayedTimeTicks = (updateForMetadata.UpdatedPlayedTime ?? metadata.TotalTimePlayed).Ticks,
                LastModified = DateTime.Now
            };
            string folder = Folder;
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, metadata.Filename + ".bin"), updatedBinaryData);
            File.WriteAllText(Path.Combine(folder, metadata.Filename + ".meta"), JsonSerializer.Serialize(meta));
            callback(SavedGameRequestStatus.Success, ReadMeta(metadata.Filename));
        }
    }
}
