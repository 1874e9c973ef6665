/*
 * Drives one wheel sector: a numeric text, a text container with states, and a slot holding a
 * swappable indicator view. SetIndicator stores the indicator's state holder, and the fill, reset
 * and win animations drive that holder. SetIndicator must therefore run before them. Each
 * animation runs several state changes at once and completes when all of them finish.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.MenuUI;
using Monosyne.Scene.V3.Widgets;

#pragma warning disable CS0108, CS0114

namespace BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views
{
    internal class ThanksgivingMiniGameWheelSectorComponent : IThanksgivingMiniGameWheelSectorComponent
    {
        private readonly AbstractTextRendererNode _sectorText;
        private readonly IControlComponentHolder _sectorTextContainerStates;
        private readonly ContainerNode _indicatorContainer;
        private readonly IControlComponentHolder _indicatorContainerWrapper;
        
        /// <summary>
        /// Null until SetIndicator runs. After a reset removes the indicator, it still points to
        /// the removed one.
        /// </summary>
        private IControlComponentHolder _sectorIndicatorContent;

        #region IThanksgivingMiniGameWheelSectorComponent Members
        public void SetValue(int value)
        {
            _sectorText.SetText(value.ToCommaSeparatedString());
        }

        public void SetIndicator(IContentView sectorIndicator)
        {
            // The cast requires the indicator's Content to be an IControlComponentHolder.
            _sectorIndicatorContent = (IControlComponentHolder) sectorIndicator.Content;
            // Clears the slot first, so it only ever holds the latest indicator.
            _indicatorContainer.RemoveAllChildren();
            _indicatorContainer.AddChild(sectorIndicator);
        }

        public Task ShowFillSectorAnimationAsync()
        {
            return Task.WhenAll(
                _sectorIndicatorContent.ToStateAsync("show"),
                _sectorTextContainerStates.ToStateAsync("show")
            );
        }

        public async Task ShowResetSectorAnimationAsync(bool hideSectorIndicator)
        {
            // When false, the indicator gets no hide animation but is still removed below once the
            // text has hidden.
            var indicatorTask = hideSectorIndicator 
                ? _sectorIndicatorContent.ToStateAsync("hide") 
                : Task.CompletedTask;
            
            await Task.WhenAll(
                indicatorTask,
                _sectorTextContainerStates.ToStateAsync("hide")
            );
            
            // Runs only after both animations finish, so the hide animation can play before the
            // indicator leaves the slot.
            _indicatorContainer.RemoveAllChildren();
        }

        public Task ShowWinSectorAnimationAsync()
        {
            // Indicator, text container and wrapper all go to "win" together. The task completes
            // when all three transitions finish.
            return Task.WhenAll(
                    _sectorIndicatorContent.ToStateAsync("win"),
                    _sectorTextContainerStates.ToStateAsync("win"),
                    _indicatorContainerWrapper.ToStateAsync("win")
                );
        }
        #endregion

        public ThanksgivingMiniGameWheelSectorComponent(AbstractNode rootNode)
        {
            _sectorText = rootNode.FindById<AbstractTextRendererNode>("value");
            _sectorTextContainerStates = rootNode.FindById<IControlComponentHolder>("value_container");
            _indicatorContainerWrapper = rootNode.FindById<ControlNode>("value_indicator");
            _indicatorContainer = rootNode.FindById<ContainerNode>("indicator");
        }
    }
}
