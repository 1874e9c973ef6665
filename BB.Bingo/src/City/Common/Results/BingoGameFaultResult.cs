/*
 * Result for a faulted bingo game, holding its exception and an error code that defaults to zero.
 */
using System;

namespace BB.Bingo.City.Common.Results
{
    public class BingoGameFaultResult : BingoGameResultBase
    {
        public readonly Exception Exception;
        public readonly int Code;

        public BingoGameFaultResult(Exception ex, int code = default) => (Exception, Code) = (ex, code);
    }
}
