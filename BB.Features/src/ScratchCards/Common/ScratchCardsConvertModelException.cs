/*
 * Application exception for failures in converting scratch-card data into models, with or without
 * an inner cause.
 */
using Core;

namespace BB.Features.ScratchCards.Common
{
    public class ScratchCardsConvertModelException: AppException
    {
        public ScratchCardsConvertModelException(string message, System.Exception inner) : base(message, inner)
        {
        }

        public ScratchCardsConvertModelException(string message) : base(message)
        {
        }
    }
}
