/*
 * Wraps the collect-all button and re-raises its clicks as CollectAllClicked. Show and Hide move
 * "collect_all_states" to "show" or "hide" only when the tracked visibility actually changes.
 */
using System;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Garden.CollectAllButton
{
    internal class ChefGardenCollectAllButtonComponent : IChefGardenCollectAllButtonComponent
    {
        /// <summary>
        /// Starts as an empty delegate, so the click handler can raise it with no subscribers and
        /// never hit a null.
        /// </summary>
        public event Action CollectAllClicked = () => {};
        
        /// <summary>
        /// Starts false, so a first Hide does nothing while a first Show always switches state.
        /// </summary>
        private bool _isCollectAllButtonShown;
        private readonly IControlComponentHolder _collectAllButtonStates;
        
        public ChefGardenCollectAllButtonComponent(ContainerNode rootNode)
        {
            AbstractButtonNode collectAllButtonNode = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_collect_all");
            collectAllButtonNode.Clicked += () => CollectAllClicked();
            _collectAllButtonStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("collect_all_states");
        }
        
        public void Show()
        {
            if(_isCollectAllButtonShown)
                return;
            
            _isCollectAllButtonShown = true;
            _collectAllButtonStates.ToState("show");
        }

        public void Hide()
        {
            if(!_isCollectAllButtonShown)
                return;
            
            _isCollectAllButtonShown = false;
            _collectAllButtonStates.ToState("hide");
        }
    }
}
