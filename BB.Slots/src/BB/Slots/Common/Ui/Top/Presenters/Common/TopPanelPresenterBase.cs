/*
 * Base presenter that maps the top UI state onto the top panel. It uses "off" when the panel is
 * not visible, and otherwise "bonus" or "regular" depending on ShowBonusSpins. Adjust is an
 * overridable no-op, and Dispose has nothing to release.
 */
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Ui.Top.States;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Ui.Top.Presenters.Common
{
    public abstract class TopPanelPresenterBase : ITopUiPresenter
    {
        private readonly ControlNode _panel;

        protected TopPanelPresenterBase(ControlNode panel)
        {
            _panel = panel;
        }

        public void UpdateState(TopUiState state)
        {
            // Visibility is checked first, so a hidden panel ignores ShowBonusSpins.
            if (!state.TopPanelState.IsVisible)
            {
                _panel.ToState("off");
                return;
            }

            _panel.ToState(state.TopPanelState.ShowBonusSpins ? "bonus" : "regular");
        }

        public virtual void Adjust()
        {
        }

        public void Dispose()
        {
        }
    }
}
