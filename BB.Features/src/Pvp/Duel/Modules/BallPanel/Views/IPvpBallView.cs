/*
 * A single ball view. Its number is set directly, and it returns show and hide actions for the
 * caller to run: show is an interval action, hide a plain one.
 */
namespace BB.Features.Pvp.Duel.Modules.BallPanel.Views
{
    using BB.Assets;

    using Monosyne.Actions;
    using Monosyne.Actions.Interval;

    internal interface IPvpBallView : IContentView
    {
        AbstractAction GetHideAction();

        AbstractIntervalAction GetShowAction();

        void SetNumber(int number);
    }
}
