/*
 * Tracks the active apparatus and the previous apparatus id. It activates an apparatus by id,
 * optionally disposing the previous one, deactivates with optional dispose, and runs the active
 * apparatus.
 */
namespace BB.Slots.Common.Reels
{
    internal interface IApparatusManager
    {
        int PreviousApparatusId { get; }
        bool IsApparatusActive { get; }
        IApparatus ActiveApparatus { get; }
        IApparatus ActivateApparatus(int id, bool disposePrevious);
        void DeactivateCurrentApparatus(bool dispose);
        void RunActiveApparatus();
    }
}
