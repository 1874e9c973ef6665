/*
 * Failed preloader result holding an exception and a numeric code, which default to 0. The city
 * controller passes both to its bingo error handler.
 */
using System;

namespace BB.Bingo.City.Preloader
{
    internal class BingoPreloaderFaultResult : BingoPreloaderResult
    {
        public readonly Exception Exception;
        public readonly int Code;

        public BingoPreloaderFaultResult(Exception exception, int code = 0)
        {
            Code = code;
            Exception = exception;
        }
    }
}
