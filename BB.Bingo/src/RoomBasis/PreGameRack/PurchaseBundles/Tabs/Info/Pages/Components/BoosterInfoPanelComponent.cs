/*
 * Wraps one booster info panel's node tree. The constructor looks up every child node it needs
 * once, each lookup passed through VerifyElementNotNull with its id, and the setters then write
 * the mode name, the unlocked or locked state and the reward figures, and swap views into
 * placeholders. SetScreenRewards always shows XP, but shows coins and credits only when the model
 * flags them. The chest and stamp setters keep the view they are given and dispose what it
 * replaces.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.Bff.Common.Models;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Tabs.Info.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

using Monosyne.Components;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;

using IStampView = BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Tabs.Info.Views.IStampView;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Pages.Components
{
    internal sealed class BoosterInfoPanelComponent : IBoosterInfoPanelComponent
    {
        private readonly IControlComponentHolder _panelControl;
        private readonly IControlComponentHolder _bigWinControl;
        private readonly ContainerNode _chestPlaceholder;
        private readonly ContainerNode _stampPlaceHolder;
        private readonly ContainerNode _bigWinPlaceHolder;
        private readonly AbstractTextRendererNode _nameTextNode;
        private readonly AbstractTextRendererNode _xpTextNode;
        private readonly AbstractTextRendererNode _coinsTextNode;
        private readonly AbstractTextRendererNode _creditsTextNode;
        private readonly AbstractTextRendererNode _bigWinTextNode;
        private readonly TextLayoutElementNode _coinsLayoutNode;
        private readonly TextLayoutElementNode _creditsLayoutNode;

        private IContentView _chestView;
        private IStampView _stampView;

        public BoosterInfoPanelComponent(ControlNode root)
        {
            _panelControl = root;

            // big_win serves both as a state control and as the search root for its own
            // placeholder and text node, which are looked up under it rather than under root.
            var bigWin = root.FindById<ControlNode>("big_win").VerifyElementNotNull("big_win");
            _bigWinControl = bigWin;
            _chestPlaceholder = root.FindById<ContainerNode>("chest_ph").VerifyElementNotNull("chest_ph");
            _stampPlaceHolder = root.FindById<ContainerNode>("stamp_ph").VerifyElementNotNull("stamp_ph");
            _bigWinPlaceHolder = bigWin.FindById<ContainerNode>("big_win_placeholder").VerifyElementNotNull("big_win_placeholder");

            _nameTextNode = root.FindById<AbstractTextRendererNode>("header_0").VerifyElementNotNull("header_0");

            // The XP text lies three levels down: xp_container, then xp_layout, then xp_txt, with
            // each step verified.
            _xpTextNode = root.FindById<ContainerNode>("xp_container").VerifyElementNotNull("xp_container")
                .FindById<ContainerNode>("xp_layout").VerifyElementNotNull("xp_layout")
                .FindById<AbstractTextRendererNode>("xp_txt").VerifyElementNotNull("xp_txt");
            
            _coinsTextNode = root.FindById<AbstractTextRendererNode>("coins_txt").VerifyElementNotNull("coins_txt");
            _coinsLayoutNode = root.FindById<TextLayoutElementNode>("coins_cont").VerifyElementNotNull("coins_cont");
            _creditsTextNode = root.FindById<AbstractTextRendererNode>("credits_txt").VerifyElementNotNull("credits_txt");
            _creditsLayoutNode = root.FindById<TextLayoutElementNode>("credits_cont").VerifyElementNotNull("credits_cont");
            _bigWinTextNode = bigWin.FindById<AbstractTextRendererNode>("bigwin_txt").VerifyElementNotNull("bigwin_txt");
        }

        public ModeModel Mode { get; private set; }

        public void SetMode(ModeModel mode)
        {
            SetName(mode.Name);
            SetAvailability(mode.Availability);

            Mode = mode;
        }

        public void SetChestView(IContentView view)
        {
            // The previous chest view is detached and disposed before the new one is stored. Any
            // remaining placeholder children are then cleared with disposal, so the placeholder
            // holds only the new view.
            if (_chestView is not null)
            {
                _chestView.RemoveFromParent();
                _chestView.Dispose();
            }

            _chestView = view;

            // The view is scaled to the placeholder's bounds before it is added.
            view.Scale(_chestPlaceholder, StretchMode.Shorthand, StretchDirection.Both);

            _chestPlaceholder.RemoveAllChildren(ComponentRemoveMode.DisposeComponent);
            _chestPlaceholder.AddChild(view);
        }

        public void SetLockStampView(BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Tabs.Info.Views.IStampView view)
        {
            // Same replacement pattern as SetChestView: the old stamp is removed with disposal,
            // any other children are cleared, and then the new view is added.
            _stampView?.RemoveFromParent(ComponentRemoveMode.DisposeComponent);
            _stampView = view;
            _stampPlaceHolder.RemoveAllChildren(ComponentRemoveMode.DisposeComponent);
            _stampPlaceHolder.AddChild(view);
        }

        public void SetBigWinView(IContentView view, int rewardAmount)
        {
            // Adds the view scaled into the placeholder, writes the amount through
            // ToCommaSeparatedString, and then switches the big-win control to its "show" state.
            _bigWinPlaceHolder.AddWithScaling(view);
            _bigWinTextNode.SetText($"{rewardAmount.ToCommaSeparatedString()}");
            _bigWinControl.ToState("show");
        }

        public void SetScreenRewards(ScreenRewardsModel model)
        {
            _xpTextNode.SetText(model.Xp.ToCommaSeparatedString());

            // Visibility of the coins and credits rows follows HasCoins and HasCredits. Their text
            // is written only when the row is shown, so a hidden row keeps whatever text it had
            // before.
            _coinsLayoutNode.SetLayoutElementVisibility(model.HasCoins);

            if (model.HasCoins)
            {
                _coinsTextNode.SetText(model.Coins.ToCommaSeparatedString());
            }

            _creditsLayoutNode.SetLayoutElementVisibility(model.HasCredits);

            if (model.HasCredits)
            {
                _creditsTextNode.SetText(model.Credits.ToCommaSeparatedString());
            }
        }

        private void SetAvailability(AvailabilityModel availability)
        {
            if (availability.IsUnlocked)
            {
                _panelControl.ToState("active");
            }
            else
            {
                _panelControl.ToState("deactive");
            }
        }

        private void SetName(string name)
        {
            _nameTextNode.SetText(name);
        }
    }
}
