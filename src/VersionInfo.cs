/*
 * Holds a game-update flag, the latest version string and an update URL.
 */
namespace DeformedSteelSpider
{
    public class VersionInfo 
    {
        public bool GameUpdate { get; set; }

        public string LatestGameVersion { get; set; }

        public string GameUpdateUrl { get; set; }
    }
}
