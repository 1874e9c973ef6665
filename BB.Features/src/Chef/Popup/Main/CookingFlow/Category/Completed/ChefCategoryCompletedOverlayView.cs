/*
 * View for the category-completed overlay, wired up by node id. The "popup" node drives the show
 * and hide states, and "message" selects a message state for each category. "cb_share" serves as
 * both the share checkbox and its state holder. The button raises ClaimWithSharingClicked, passing
 * true only when Configure enabled sharing and the checkbox is ticked at the moment of the click.
 */
using System;
using System.Threading.Tasks;

using BB.Assets;
using BB.Features.Chef.Domain.Models;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;


namespace BB.Features.Chef.Popup.Main.CookingFlow.Category.Completed
{
    internal class ChefCategoryCompletedOverlayView : UiControl, IChefCategoryCompletedOverlayView
    {
        private readonly IControlComponentHolder _mainStates;
        private readonly IControlComponentHolder _messageStates;
        private readonly IControlComponentHolder _shareCheckBoxStates;

        private bool _sharingAvailable;

        /// <summary>
        /// Starts with an empty handler, so the event can be raised without a null check even when
        /// nothing is subscribed.
        /// </summary>
        public event Action<bool> ClaimWithSharingClicked = (a) => { };

        public ChefCategoryCompletedOverlayView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _mainStates = rootNode.FindById<IControlComponentHolder>("popup");
            _messageStates = rootNode.FindById<IControlComponentHolder>("message");
            _shareCheckBoxStates = rootNode.FindById<IControlComponentHolder>("cb_share");

            var buttonNode = rootNode.FindById<AbstractButtonNode>("button");
            var shareCheckBox = rootNode.FindById<CheckBoxNode>("cb_share");

            // The checkbox is read at click time, so only its state at the moment of the click
            // counts.
            buttonNode.Clicked += () => ClaimWithSharingClicked(_sharingAvailable && shareCheckBox.Checked);
        }
        
        public void Configure(CategoryModel category, bool enableSharing)
        {
            // The state name comes from the category's OrderId; for example, OrderId 3 selects
            // "message_3".
            _messageStates.ToState($"message_{category.OrderId}");

            if (!enableSharing)
            {
                // With sharing disabled, the checkbox switches to its "empty" state and clicks
                // report false whatever the checkbox holds.
                _shareCheckBoxStates.ToState("empty");
                _sharingAvailable = false;

                return;
            }

            _sharingAvailable = true;
        }

        public Task ShowAsync()
        {
            return _mainStates.ToStateAsync("show");
        }

        public Task HideAsync()
        {
            // The caller awaits this transition to "hide_anim" before it shares or completes.
            return _mainStates.ToStateAsync("hide_anim");
        }
    }
}
