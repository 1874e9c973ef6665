/*
 * Adds a mode badge to the base mode selector, whose state follows the mode index (mode 2 gives
 * "badge_mode_2"). Each override sets the badge and then calls the base, so badge and progress
 * states change together on initial setup, on single steps and in the async forms.
 */
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views
{
    internal class ModeSelectorClassicView : ModeSelectorView, IModeSelectorClassicView
    {
        private readonly IControlComponentHolder _modesBadge;

        public ModeSelectorClassicView(ContainerNode rootNode, IHierarchicContentManager contentManager) : 
            base(rootNode, contentManager)
        {
            _modesBadge = rootNode.FindById<IControlComponentHolder>("modes_badge");
        }

        public override void SetModesView()
        {
            base.SetModesView();
            // Must run after base.SetModesView, which sets CurrentModeIndex from the data model's
            // selected page; reversing the order would badge the previous mode.
            SetModesBadge(CurrentModeIndex);
        }
        
        public override void IncreaseModeTo(int modeIndex)
        {
            SetModesBadge(modeIndex);
            base.IncreaseModeTo(modeIndex);
        }

        public override void DecreaseModeTo(int modeIndex)
        {
            SetModesBadge(modeIndex);
            base.DecreaseModeTo(modeIndex);
        }

        public override System.Threading.Tasks.Task IncreaseModeToAsync(int modeIndex)
        {
            SetModesBadge(modeIndex);
            return base.IncreaseModeToAsync(modeIndex);
        }

        public override System.Threading.Tasks.Task DecreaseModeToAsync(int modeIndex)
        {
            SetModesBadge(modeIndex);
            return base.DecreaseModeToAsync(modeIndex);
        }

        private void SetModesBadge(int modeIndex)
        {
            _modesBadge.ToState($"badge_mode_{modeIndex}");
        }
    }
}
