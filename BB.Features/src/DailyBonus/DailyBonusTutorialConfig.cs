/*
 * Daily bonus tutorial config that stores its three step flags inverted. A field that is true
 * means the step has not been shown yet.
 */
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.DailyBonus
{
    public class DailyBonusTutorialConfig : GameConfigBase
    {
        /// <summary>
        /// The defaults of false make every Is…Shown property true for a new config.
        /// </summary>
        public bool lobby_step = false;
        public bool collect_step = false;
        public bool spin_step = false;

        public bool IsTutorialLobbyStepShown
        {
            get => !lobby_step;
            set => lobby_step = !value;
        }

        public bool IsTutorialCollectStepShown
        {
            get => !collect_step;
            set => collect_step = !value;
        }

        public bool IsTutorialSpinStepShown
        {
            get => !spin_step;
            set => spin_step = !value;
        }

        /// <summary>
        /// The lobby step does not count here. The result is true once either the collect step or
        /// the spin step is marked shown.
        /// </summary>
        public bool IsTutorialShown => IsTutorialCollectStepShown || IsTutorialSpinStepShown;

        /// <summary>
        /// Setting every field to true makes every Is…Shown property false, so all steps count as
        /// not yet shown.
        /// </summary>
        public void ResetTutorial()
        {
            lobby_step = true;
            collect_step = true;
            spin_step = true;
        }
    }
}
