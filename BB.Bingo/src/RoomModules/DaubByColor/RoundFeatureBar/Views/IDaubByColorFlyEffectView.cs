/*
 * A flying item view whose colour particle is chosen by id.
 */
namespace BB.Bingo.RoomModules.DaubByColor.RoundFeatureBar.Views
{
    internal interface IDaubByColorFlyEffectView : IDaubByColorFlyItemView
    {
        void SetupColorParticle(int particleId);
    }
}
