/*
 * Main piggy popup: it shows the tier icon and whether the piggy is maxed out, hosts a pages
 * container and a slot for a purchase button, and plays an info panel open, wait and close
 * sequence. Clicks on the instruction button surface as InfoButtonClicked, and Shown is raised
 * after the base popup's OnShowed handling. SetData is virtual, so the promo variant runs this
 * base first and binds its promo fields afterwards.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.Controllers;
using Core;
using PackageAttributes;
using ContentViewExtensions = BB.Assets.ContentViewExtensions;

namespace BB.Features.Piggy.Common.Views.MainPopup
{
    using Models.Piggy;

    [SceneResource("dynamic/features/piggy/popups/main", "popup.object")]
    internal class PiggyMainPopup : Popup<Unit>, IPiggyMainPopup
    {
        /// <summary>
        /// Info panel control driven by the open, delay and close methods below.
        /// </summary>
        private readonly IControlComponentHolder _infoControl;
        private readonly ContainerNode _buttonContainer;
        
        public ContainerNode PagesContainer { get; }

        public event Action Shown = () => { };

        public event Action InfoButtonClicked = () => { };

        public PiggyMainPopup(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _infoControl = rootNode.FindById<IControlComponentHolder>("info_cont");
            PagesContainer = rootNode.FindById<ContainerNode>("pages");
            _buttonContainer = rootNode.FindById<ContainerNode>("purchase_button_container");

            rootNode.FindById<ButtonNode>("instruction").Clicked += () =>
            {
                InfoButtonClicked();
            };

            var close = rootNode.FindById<ButtonNode>("close");
            HandleCloseButton(close);
        }

        public virtual void SetData(PiggyInfoModel data)
        {
            // Tier value 1 selects "icon_1" on the "icon" control.
            Content.FindById<IControlComponentHolder>("icon").ToStateSafe($"icon_{(int)data.Tier}");
            // Only Maxed status gives "maxed_out"; Locked, Active and every other status use
            // "default".
            Content.FindById<IControlComponentHolder>("piggy").ToState(
                data.Status == Communication.Dto.PiggyStatus.Maxed ? "maxed_out" : "default"
            );
        }

        public Task OpenInfoAsync() => _infoControl.ToStateAsync("open");
        /// <summary>
        /// Waits for the length of the "opened" state, truncated to int, on the control's frame
        /// pulse, so awaiting OpenInfoAsync, DelayInfoAsync and then CloseInfoAsync keeps the panel
        /// open for that state's length.
        /// </summary>
        public Task DelayInfoAsync() => GameTimer.Wait((int)_infoControl.FindStateDuration("opened"), _infoControl.FramePulse);
        public Task CloseInfoAsync() => _infoControl.ToStateAsync("close");

        /// <summary>
        /// The caller swaps break button views in and out of the purchase container; this class
        /// keeps no reference to them.
        /// </summary>
        public void SetBreakButton(IPiggyBreakButtonView button) => _buttonContainer.AddChild(button);
        public void RemoveBreakButton(IPiggyBreakButtonView button) => _buttonContainer.RemoveChild(button);

        protected override void OnShowed()
        {
            // Shown is raised only after the base handling has run.
            base.OnShowed();
            Shown();
        }
    }
}
