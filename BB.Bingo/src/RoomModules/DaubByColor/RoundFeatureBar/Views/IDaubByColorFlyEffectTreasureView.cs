/*
 * A fly-effect view that also takes a treasure state id.
 */
namespace BB.Bingo.RoomModules.DaubByColor.RoundFeatureBar.Views
{
    internal interface IDaubByColorFlyEffectTreasureView : IDaubByColorFlyEffectView
    {
        void SetTreasureState(int stateId);
    }
}
