using Core;
using System;

namespace BB.Slots.Features.PickGames.Common.Info
{
    /// <summary>
    /// An exception which will be thrown if some errors are in pick game config.
    /// </summary>
    public class PickGameRegistrationException : AppException
    {
        public PickGameRegistrationException(string message) : base(message)
        {
        }

        public PickGameRegistrationException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
