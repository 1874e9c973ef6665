/*
 * Wraps the "item" control of a symbol item's node tree and forwards its "symbolLanded" node event
 * as the CardSymbolLanded C# event. It also drives the column-down animation for a given column.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.CommunalSymbol.Card.Views
{
    using BB.Assets;

    internal class CommunalSymbolCardSymbolItemView : UiControl, ICommunalSymbolCardSymbolItemView
    {
        private readonly IControlComponentHolder _itemStates;
        
        public CommunalSymbolCardSymbolItemView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            var itemStates = rootNode.FindByIdAndVerify<ControlNode>("item");
            _itemStates = itemStates;

            itemStates.AddEventHandler(
                "symbolLanded",
                _ =>
                {
                    CardSymbolLanded.Invoke();
                });
        }
        
        /// <summary>
        /// Starts with an empty handler so the Invoke in the constructor's callback never runs on
        /// null.
        /// </summary>
        public event Action CardSymbolLanded = () =>
        {
        };
        
        /// <summary>
        /// Snaps to "default" first so each drop starts from the same pose; for example, column
        /// index 2 plays "column_down_2", and the returned task comes from ToStateAsync.
        /// </summary>
        public Task ShowAsync(int columnIndex, CancellationToken token)
        {
            _itemStates.ToState("default");
            return _itemStates.ToStateAsync($"column_down_{columnIndex}", token);
        }
    }
}
