/*
 * Wraps the daily tab's scene. It finds the content placeholder, the content state switcher and
 * two timer nodes, and switches among the "available", "completed" and "unavailable" states. The
 * table component is created on demand by the injected factory inside the content placeholder, and
 * disposed on removal. The header timer formats remaining time as a major-and-minor description;
 * the completed-state timer formats it as a countdown.
 */
using System;
using BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Views.Components.TileTable;
using BB.Features.QuestsV2.QuestsScreen.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Components;
using Monosyne.Scene.V3.Logic;

namespace BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Views.Components
{
    internal class DailyTabComponent : IDailyTabComponent
    {
        /// <summary>
        /// Receives the content placeholder and the table model and returns the table component
        /// built inside that placeholder.
        /// </summary>
        private readonly Func<ContainerNode, DailyQuestTilesTableModel, IDailyQuestsTableComponent> _tableComponentFactory;

        private readonly ContainerNode _contentPh;
        private readonly IControlComponentHolder _contentStates;

        /// <summary>
        /// Set by SetupTableComponent; RemoveTableComponent disposes it.
        /// </summary>
        public IDailyQuestsTableComponent DailyQuestsTableComponent { get; private set; }

        public IResetTimerComponent ResetTimerComponent { get; }
        public IResetTimerComponent ResetCompletedQuestsTimerComponent { get; }

        public DailyTabComponent(ContainerNode rootNode, Func<ContainerNode, DailyQuestTilesTableModel, IDailyQuestsTableComponent> tableComponentFactory)
        {
            _tableComponentFactory = tableComponentFactory;

            _contentPh = rootNode.FindByIdAndVerify<ContainerNode>("content_ph");
            _contentStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("content_states");
            ResetTimerComponent = new ResetTimerComponent(rootNode.FindByIdAndVerify<ContainerNode>("reset_timer")
                , time => time.ToMajorAndMinorDescriptionString());
            ResetCompletedQuestsTimerComponent = new ResetTimerComponent(rootNode.FindByIdAndVerify<ContainerNode>("content_timer")
                , time => time.ToCountdown());
        }

        public void SetupTableComponent(DailyQuestTilesTableModel questTilesTableModel)
        {
            // The content state changes to "available" before the table is built in the
            // placeholder.
            _contentStates.ToState("available");
            DailyQuestsTableComponent = _tableComponentFactory.Invoke(_contentPh, questTilesTableModel);
        }

        public void RemoveTableComponent()
        {
            // For DailyQuestsTableComponent, disposal removes all children of the content
            // placeholder.
            DailyQuestsTableComponent.DisposeIfNotNull();
        }

        public void SetAllQuestsCompleted()
        {
            _contentStates.ToState("completed");
        }

        public void SetQuestsSetupFailed()
        {
            _contentStates.ToState("unavailable");
        }

        /// <summary>
        /// Sets the state back to "available", then tears down the table and both timer components.
        /// </summary>
        public void Dispose()
        {
            _contentStates.ToState("available");
            RemoveTableComponent();
            ResetTimerComponent.Dispose();
            ResetCompletedQuestsTimerComponent.Dispose();
        }
    }
}
