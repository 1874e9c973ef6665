/*
 * Pre-round tier view contract: tier component and user and bot participant components, plus the
 * user participant's position on the tier. Like the mini-game tier view, it is a disposable owner.
 */
using BB.Assets;
using BB.Bingo.RoomModules.HorseRace.MiniGame.Views;
using Monosyne;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.HorseRace.PreRoundWidget.Views
{
    interface IHorseRacePreRoundTierView: IContentView, IDisposableOwner
    {
        IHorseRaceTierComponent TierComponent { get; }
        IHorseRaceParticipantComponent UserParticipantComponent { get; }
        IHorseRaceParticipantComponent BotParticipantComponent { get; }
        Vector2D GetUserParticipantTierPosition();
    }
}
