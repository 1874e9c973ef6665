/*
 * Outcome of a bee purchase: IsPurchaseCompleted is true only when LivesCount is positive, so
 * Default, with zero lives, never counts as completed.
 */
namespace BB.Bingo.RoomModules.Bee.MiniGame.Purchase
{
    internal class BeePurchaseResult
    {
        public static BeePurchaseResult Default = new BeePurchaseResult();
        
        public readonly int LivesCount;
        public readonly bool IsPurchaseCompleted;
        
        public BeePurchaseResult(int livesCount = 0)
        {
            LivesCount = livesCount;
            IsPurchaseCompleted = LivesCount > 0;
        }
    }
}
