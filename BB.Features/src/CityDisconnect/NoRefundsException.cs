/*
 * Marks a process-round failure that ProcessRoundCommand handles like ProcessRoundException.
 */
using Core;

namespace BB.Features.CityDisconnect
{
    internal class NoRefundsException : AppException
    {
        public NoRefundsException(string message) : base(message)
        { }
    }
}
