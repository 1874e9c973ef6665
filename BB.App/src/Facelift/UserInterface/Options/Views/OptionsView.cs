/*
 * Side menu popup. The constructor finds the state machine, text fields and back to map layout
 * element by id, wires the close and secret_btn buttons, and wraps each menu button in a component
 * whose Clicked event callers subscribe to. ShowAsync drives the state machine to "show" and marks
 * the menu as shown, which CloseOptions requires before it closes the popup with Unit.Nothing.
 * HideAsync runs the "hide" state, and the setters only change nodes already found.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Resources.Remote.Models;
using BB.Features.Utils.Showing.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Layouts;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Facelift.UserInterface.Options.Views
{
    internal class OptionsView: Popup<Unit>, IOptionsView
    {
        public event Action SendLogsClicked = () => { };
        public event Action OptionsShown = () => { };

        public IGiftCenterButtonComponent GiftCenterButton { get; }
        public ISocialConnectButtonComponent SocialConnectButton { get; }
        public IFollowUsButtonComponent FollowUsButton { get; }
        public IAboutButtonComponent AboutButton { get; }
        public ISupportButtonComponent SupportButton { get; }
        public ISlotsArenaButtonComponent SlotsArenaButton { get; } 
        public ISettingsButtonComponent SettingsButton { get; }
        public IOneRewardButtonComponent OneRewardButton { get; }
        
        private readonly ControlNode _control;
        private readonly BoundsLayoutElementNode _backToMapLayoutElement;
        private readonly AbstractTextRendererNode _versionText;
        private readonly AbstractTextRendererNode _userIdText;
        /// <summary>
        /// Set only after the show transition completes; CloseOptions checks it so that a close
        /// before any show does nothing.
        /// </summary>
        private bool _isOptionsShown;
        
        public OptionsView(ContainerNode content, IHierarchicContentManager contentManager)
            : base(content, contentManager)
        {
            _control = content.FindByIdAndVerify<ControlNode>("side_menu_stm");
            _versionText = content.FindByIdAndVerify<AbstractTextRendererNode>("version_text");
            _userIdText = content.FindByIdAndVerify<AbstractTextRendererNode>("user_id_text");
            _backToMapLayoutElement = content.FindByIdAndVerify<BoundsLayoutElementNode>("back_to_map_layout");
            // The secret_btn node raises SendLogsClicked directly rather than through a button
            // component.
            content.FindByIdAndVerify<AbstractButtonNode>("secret_btn").Clicked += () => SendLogsClicked();
            var closeButton = content.FindByIdAndVerify<AbstractButtonNode>("menu_btn");
            HandleCloseButton(closeButton);
            GiftCenterButton = new GiftCenterButtonComponent(content);
            SocialConnectButton = new SocialConnectButtonComponent(content);
            FollowUsButton = new FollowUsButtonComponent(content);
            AboutButton = new AboutButtonComponent(content);
            SupportButton = new SupportButtonComponent(content);
            SlotsArenaButton = new SlotsArenaButtonComponent(content);
            SettingsButton = new SettingsButtonComponent(content);
            // The reward button component searches only inside the reward system layout node
            // rather than the whole content, so its ids are resolved within that subtree.
            var oneRewardLayout = content.FindByIdAndVerify<AbstractNode>("reward_system_layout");
            OneRewardButton = new OneRewardButtonComponent(oneRewardLayout);
        }

        public void CloseOptions()
        {
            if (!_isOptionsShown)
            {
                return;
            }
            
            DoClose(Unit.Nothing);
        }
        
        /// <summary>
        /// OptionsShown fires only after the "show" state has been awaited, so listeners run once
        /// the transition is done.
        /// </summary>
        public async Task ShowAsync()
        {
            await _control.ToStateAsync("show");
            _isOptionsShown = true;
            OptionsShown();
        }

        public Task HideAsync()
        {
            return _control.ToStateAsync("hide");
        }

        public void SetUserId(string userId)
        {
            _userIdText.SetText(userId);
        }

        public void SetVersion(string version)
        {
            _versionText.SetText(version);
        }

        public void HideBackToMapButton()
        {
            // Both flags are set: Ignore excludes the element from layout and Visible hides its
            // node.
            _backToMapLayoutElement.LayoutElement.Ignore = true;
            _backToMapLayoutElement.Visible = false;
        }
    }
}
