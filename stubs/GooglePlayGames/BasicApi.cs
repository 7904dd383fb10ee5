// Stand-in for GooglePlayGames.BasicApi: the client configuration and where saved-game data is
// read from (there is only the local folder here, so both sources read the same files).
namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public bool SavedGamesEnabled { get; private set; }

        PlayGamesClientConfiguration(bool savedGamesEnabled)
        {
            SavedGamesEnabled = savedGamesEnabled;
        }

        public class Builder
        {
            bool savedGames;

            public Builder EnableSavedGames()
            {
                savedGames = true;
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration(savedGames);
            }
        }
    }

    public enum DataSource
    {
        ReadCacheOrNetwork
    }
}
