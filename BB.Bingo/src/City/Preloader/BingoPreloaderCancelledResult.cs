/*
 * Cancelled preloader result, shared as a single instance.
 */
namespace BB.Bingo.City.Preloader
{
    internal class BingoPreloaderCancelledResult : BingoPreloaderResult
    {
        /// <summary>
        /// Being private, this constructor leaves Default as the only instance.
        /// </summary>
        private BingoPreloaderCancelledResult()
        {
        }

        public static readonly BingoPreloaderResult Default = new BingoPreloaderCancelledResult();
    }
}
