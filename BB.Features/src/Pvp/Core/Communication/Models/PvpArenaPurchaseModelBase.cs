/*
 * Shared base for purchase outcomes; it fixes the game status at construction so both subclasses
 * expose it.
 */
namespace BB.Features.Pvp.Core.Communication.Models
{
    internal abstract class PvpArenaPurchaseModelBase
    {
        public readonly PvpGameStatus Status;

        protected PvpArenaPurchaseModelBase(PvpGameStatus status)
        {
            Status = status;
        }
    }
}
