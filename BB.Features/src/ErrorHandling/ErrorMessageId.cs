namespace BB.Features.ErrorHandling
{
    /// <summary>
    /// Error codes shown by the error popups when a call has no code of its own.
    /// </summary>
    public static class ErrorMessageId
    {
        public const int Undefined = 0;
    }
}
