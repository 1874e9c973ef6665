/*
 * Tag values passed to row SetData calls to play an animation instead of rebinding data.
 */
namespace BB.Features.PlayerTournament.Tabs.Participants.Common
{
    internal class ParticipantsTagConstants
    {
        public const int BlackOverlay = 8;
        public const int BlackOverlayHidingAnimation = 22;
        public const int LightingAnimation = 50;
    }
}
