/*
 * Abstract base of every preloader result, which the city controller tells apart by runtime type.
 */
namespace BB.Bingo.City.Preloader
{
    internal abstract class BingoPreloaderResult
    {
        protected BingoPreloaderResult()
        {
        }
    }
}
