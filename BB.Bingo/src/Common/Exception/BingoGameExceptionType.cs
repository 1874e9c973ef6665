using BB.Features.ErrorHandling;

namespace BB.Bingo.Common.Exception
{
    /// <summary>
    /// The codes a BingoGameException names by kind: a failed server exchange is the catalogue's
    /// communication error.
    /// </summary>
    public static class BingoGameExceptionType
    {
        public const int CommunicationGeneralError = Errors.CommunicationError;
    }
}
