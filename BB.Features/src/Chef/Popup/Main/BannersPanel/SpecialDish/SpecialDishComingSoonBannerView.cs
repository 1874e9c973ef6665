/*
 * The "coming soon" variant of the special-dish banner: it relays its video and special buttons as
 * events and plays the title start state.
 */
using System;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Core.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Main.BannersPanel.SpecialDish
{
    internal class SpecialDishComingSoonBannerView : UiControl, ISpecialDishComingSoonBannerView
    {
        private readonly IControlComponentHolder _titleStates;
        
        /// <summary>
        /// Empty default handlers let the button lambdas raise these events with no subscribers
        /// attached.
        /// </summary>
        public event Action PlayVideoButtonClicked = () => { };
        public event Action SpecialDishButtonClicked = () => { };

        public SpecialDishComingSoonBannerView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager) {
            rootNode.FindByIdAndVerify<AbstractButtonNode>("video_btn").Clicked += () => PlayVideoButtonClicked();
            rootNode.FindByIdAndVerify<AbstractButtonNode>("special_btn").Clicked += () => SpecialDishButtonClicked();        
            _titleStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("special_title");
        }

        /// <summary>
        /// Blocks input on the root node until the returned handle is disposed, and disposing it
        /// turns blocking off again.
        /// </summary>
        public IDisposable BlockEvents() {
            _rootNode.BlockEvents = true;
            return new Disposable(() => {
                _rootNode.BlockEvents = false;
            });
        }

        public void PlayStartAnimation() {
            _titleStates.ToState("show");
        }
    }
}
