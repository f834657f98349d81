// Stand-in for the ads SDK's cross-promotion (the "bubble" of other games): never in bubble mode.
// Leaves out the bubble and its promoted games.
namespace BxLib.BxAds.CrossPromotion
{
    public class CrossPromotionManager
    {
        private static CrossPromotionManager g_instance;

        public static CrossPromotionManager GetInstance()
        {
            if (g_instance == null)
                g_instance = new CrossPromotionManager();
            return g_instance;
        }

        public bool isInBubbleMode
        {
            get { return false; }
        }

        public void ExitBubbleMode()
        {
            System.Console.WriteLine("CrossPromotionManager ExitBubbleMode");
        }
    }
}
