/*
 * Binds the stars tooltip's scene nodes to fields and wraps the button's up state-machine event in
 * an immediate helper and an awaitable helper.
 */
using System.Collections.Generic;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;


// ReSharper disable once CheckNamespace
namespace BB.Bingo.RoomBasis.Header.HeaderTable.RegularWithStars.Views
{
    public partial class StarsToNextCityTooltip
    {
        private ContainerNode _tooltip_to_next_city;
        private ButtonNode _tooltip_button;
        private IReadOnlyCollection<BitmapTextNode> _tooltip_button_btn_text;
        
        private void Tooltip_button_Up()
        {
                _tooltip_button.StateMachine.SendEvent("up");
        }
        
        /// <summary>
        /// Asynchronous send an 'Up' event.
        /// </summary>
        private async System.Threading.Tasks.Task Tooltip_button_Up_Async()
        {
                await SendEventAsync(_tooltip_button, "up");
        }
        
        /// <summary>
        /// Each lookup searches under the node found just before it, so the container must be bound
        /// before the button and the button before its texts. base.InitializeComponents runs only
        /// after every field is set.
        /// </summary>
        protected override void InitializeComponents()
        {
            _tooltip_to_next_city = _rootNode.FindById<ContainerNode>("tooltip_to_next_city");
            _tooltip_button = _tooltip_to_next_city.FindById<ButtonNode>("tooltip_button");
            // Collects the btn_text nodes under the button as a read-only collection.
            _tooltip_button_btn_text = _tooltip_button.FindAllById<BitmapTextNode>("btn_text");
            base.InitializeComponents();
        }
    }
}
