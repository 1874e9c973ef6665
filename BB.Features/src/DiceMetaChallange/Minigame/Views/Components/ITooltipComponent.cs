/*
 * Tooltip component whose only operation is Show, taking no arguments.
 */
namespace BB.Features.DiceMetaChallange.Minigame.Views.Components
{
    using BB.UI.Controls;

    public interface ITooltipComponent
    {
        void Show();
    }
}
