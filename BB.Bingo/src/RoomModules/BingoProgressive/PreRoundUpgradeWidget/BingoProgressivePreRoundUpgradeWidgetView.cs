/*
 * Drives a pre-round upgrade badge that shows its mode and promo label by switching named
 * component states, and raises its button's clicks again as UpgradeClicked.
 */
namespace BB.Bingo.RoomModules.BingoProgressive.PreRoundUpgradeWidget
{
    using System;
    using Assets;
    using RoomBasis.Bff.Badges;
    using MonosyneExt.Utils;
    using Monosyne.Scene;
    using Monosyne.Scene.Components;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;

    internal class BingoProgressivePreRoundUpgradeWidgetView : UiControl, IBingoProgressivePreRoundUpgradeWidgetView
    {
        private readonly IControlComponentHolder _holder;
        private readonly AbstractButtonNode _buttonUpgrade;
        private readonly IControlComponentHolder _promoLabelComponentHolder;
        private int _modeIndex = 0;

        public event Action UpgradeClicked = () => { };

        public BingoProgressivePreRoundUpgradeWidgetView(ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _holder = _rootNode.FindById<IControlComponentHolder>("feature_bar_progress");
            // The same "feature_bar_progress" node is looked up as both the state holder and the
            // button.
            _buttonUpgrade = _rootNode.FindById<AbstractButtonNode>("feature_bar_progress");
            _promoLabelComponentHolder = rootNode.FindById<IControlComponentHolder>("promo_label");

            _buttonUpgrade.Clicked += delegate { UpgradeClicked(); };
        }

        public void SetMode(int modeIndex, bool locked)
        {
            string modeState;
            // Moving to a lower mode than the last one uses the "_back" states. Going from 2 to 1
            // unlocked gives "mode_1_back", while going from 0 to 1 locked gives "mode_1_locked".
            if (_modeIndex > modeIndex)
            {
                modeState = locked ? $"mode_{modeIndex}_back_locked" : $"mode_{modeIndex}_back";
            }
            else
            {
                modeState = locked ? $"mode_{modeIndex}_locked" : $"mode_{modeIndex}";
            }

            _holder.ToState(modeState);
            // The remembered index starts at 0, so a first call with an index of 0 or more uses
            // the forward states.
            _modeIndex = modeIndex;
        }

        public void SetUpgradeButtonEnabled(bool enabled)
        {
            _buttonUpgrade.Disabled = !enabled;
        }

        public void SetPromoState(bool active)
        {
            string state = active ? "on" : "off";
            _promoLabelComponentHolder.ToState(state);
        }
    }
}
