// Stand-in for the Xbox LIVE Guide and Marketplace: the game is a trial and the Marketplace
// sells nothing. Only a test's own call may set IsTrialMode.
namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        public static bool IsTrialMode { get; internal set; } = true;

        public static bool IsVisible
        {
            get { return false; }
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
        }
    }
}
