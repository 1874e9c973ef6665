/*
 * Keeps a text node showing the current number of bonus spins. It reads the count once in the
 * constructor, then uses the count passed by each SpinUsed or SpinsAdded event. UpdateState does
 * nothing, Adjust is virtual for subclasses, and Dispose removes both handlers.
 */
using System.Globalization;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Ui.Bottom.States;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Ui.Bottom.Presenters.Common
{
    public abstract class SpinsLeftPresenterBase : IBottomUiPresenter
    {
        private readonly AbstractTextRendererNode _spinsLeftText;
        private readonly ISlotStateProvider _slotStateProvider;

        protected SpinsLeftPresenterBase(AbstractTextRendererNode spinsLeftText, ISlotStateProvider slotStateProvider)
        {
            _spinsLeftText = spinsLeftText;
            _slotStateProvider = slotStateProvider;
            _slotStateProvider = slotStateProvider;
            _slotStateProvider.BonusSpins.SpinUsed += UpdateSpinsCount;
            _slotStateProvider.BonusSpins.SpinsAdded += UpdateSpinsCount;
            // The initial sync makes the text correct before the first spin event arrives.
            UpdateSpinsCount(_slotStateProvider.BonusSpins.SpinsCount);
        }

        private void UpdateSpinsCount(int count)
        {
            // The invariant culture keeps the number's text the same whatever the device's locale.
            _spinsLeftText.ChangeText(count.ToString(CultureInfo.InvariantCulture));
        }

        public void UpdateState(BottomUiState state)
        {
           
        }

        public virtual void Adjust()
        {
        }

        public void Dispose()
        {
            _slotStateProvider.BonusSpins.SpinUsed -= UpdateSpinsCount;
            _slotStateProvider.BonusSpins.SpinsAdded -= UpdateSpinsCount;
        }
    }
}
