/*
 * Stars widget view. It forwards its button's clicks through the Clicked event and switches a
 * state holder between named states: star_N to set an amount, and anim_N to animate toward a
 * milestone.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Bingo.RoomBasis.Header.HeaderTable.Regular.Views
{
    internal class StarsBffWidgetView : UiControl, IStarsBffWidgetView
    {
        private readonly IControlComponentHolder _starsStates;

        public StarsBffWidgetView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _starsStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("stars_states");
            rootNode.FindByIdAndVerify<AbstractButtonNode>("stars_btn").Clicked += () => Clicked();
        }

        /// <summary>
        /// Initialized to an empty handler, so the constructor's button lambda can invoke it with
        /// no subscribers.
        /// </summary>
        public event Action Clicked = () => { };

        public void SetState(int starsAmount)
        {
            _starsStates.ToState($"star_{starsAmount}");
        }

        public Task ChangeStateAsync(int milestone, CancellationToken token)
        {
            return _starsStates.ToStateAsync($"anim_{milestone}", token);
        }
    }
}
