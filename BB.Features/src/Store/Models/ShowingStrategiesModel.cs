/*
 * Pairs the Initial and Switching UI actions. StoreHelper's default fills both with the same
 * animation sequence.
 */
using BB.Features.UiActions.Models;

namespace BB.Features.Store.Models
{
    public class ShowingStrategiesModel
    {
        public ShowingStrategiesModel(UiActionModel initial, UiActionModel switching)
        {
            Initial = initial;
            Switching = switching;
        }

        public readonly UiActionModel Initial;
        public readonly UiActionModel Switching;
    }
}
