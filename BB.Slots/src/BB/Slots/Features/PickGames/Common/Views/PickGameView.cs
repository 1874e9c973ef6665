/*
 * Drives the pick-game scene from its root node. The constructor collects event executors for
 * nodes tagged ctrl or rnd, hooks the share checkboxes and three kinds of collect buttons to
 * CollectButtonClicked, and builds the nodes and widgets providers. WithModel then gives the model
 * to both providers and builds one round view for each round in the model. The Show and Send
 * methods turn game flow steps into named control events, posted through the shared executors on
 * the frame pulse. WithModel must run before any Show call, because those calls read Model.
 */
namespace BB.Slots.Features.PickGames.Common.Views
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    using BB.Assets;
    using BB.Features.Assets.Common;
    using BB.MonosyneExt;
    using BB.Slots.Common.Views;
    using BB.Slots.Features.PickGames.Common.Models;
    using BB.Slots.Features.PickGames.Common.Utils;
    using BB.Slots.Features.PickGames.Common.Views.Widgets;
    using BB.Utils;

    using ContentSystem.Scenes;

    using Monosyne;
    using Monosyne.Content;
    using Monosyne.Scene.Components;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;

    internal class PickGameView : SlotViewBase, IPickGameView
    {
        #region FROZEN

        /// <summary>
        /// Frame pulse from the first control component holder under the root. Event posting and
        /// the widgets provider both use it.
        /// </summary>
        protected readonly IFramePulse Pulse;

        /// <summary>
        /// Holds the ctrl executors followed by the rnd executors. Every Send call posts through
        /// the whole list.
        /// </summary>
        protected readonly List<AbstractEventExecutor> Executors;

        protected readonly CheckBoxNode[] ShareCheckBoxes;

        protected readonly ButtonNode[] CollectButtons;

        protected readonly ButtonNode[] CollectOnlyButtons;

        protected readonly ButtonNode[] CollectShareButtons;

        #endregion

        /// <summary>
        /// Starts with a no-op handler so the button lambdas can raise the event without a null
        /// check.
        /// </summary>
        public event Action<PickGameEndResult> CollectButtonClicked = _ => { };

        /// <summary>
        /// Создает экземпляр класса <see cref="PickGameView" />.
        /// </summary>
        public PickGameView(
            ContainerNode root, 
            IHierarchicContentManager contentManager, 
            ICommonSounds commonSounds)
            : base(root, contentManager)
        {
            // First throws if the root has no IControlComponentHolder, so the scene must contain
            // one.
            Pulse = root.FindByType<IControlComponentHolder>().First().FramePulse;

            // Get nodes and create event executors for ctrl and rnd
            var controlNodes = ControlNodesUtils.GetNodesWithPostfixes(root, "ctrl", "rnd");
            Executors = new List<AbstractEventExecutor>();

            var controlEventExecutors = ControlNodesUtils.AppendControlEventExecutors(controlNodes["ctrl"]);
            Executors.AddRange(controlEventExecutors);

            var randomEventExecutors = ControlNodesUtils.AppendRandomEventExecutors(controlNodes["rnd"]);
            Executors.AddRange(randomEventExecutors);

            // Get nodes for event controls
            ShareCheckBoxes = ControlNodesUtils.FindNodesWithoutPostfixes<CheckBoxNode>(
                root,
                "cb_share",
                NodeNaming.AllPostfixes);
            CollectButtons = ControlNodesUtils.FindNodesWithoutPostfixes<ButtonNode>(
                root,
                "btn_collect",
                NodeNaming.AllPostfixes);
            CollectOnlyButtons = ControlNodesUtils.FindNodesWithoutPostfixes<ButtonNode>(
                root,
                "btn_collect_only",
                NodeNaming.AllPostfixes);
            CollectShareButtons = ControlNodesUtils.FindNodesWithoutPostfixes<ButtonNode>(
                root,
                "btn_collect_share",
                NodeNaming.AllPostfixes);

            foreach (var checkBox in ShareCheckBoxes)
            {
                checkBox.Clicked += commonSounds.PlayCheckBoxSound;
            }

            foreach (var button in CollectButtons)
            {
                // A plain collect button reads the share checkboxes when it is clicked:
                // CollectAndShare if any is checked, otherwise Collect.
                button.Clicked += 
                    () => CollectButtonClicked(
                        IsShareCheckboxChecked() 
                            ? PickGameEndResult.CollectAndShare 
                            : PickGameEndResult.Collect);
            }

            // Collect-only and collect-share buttons fix the result and ignore the checkbox state.
            foreach (var button in CollectOnlyButtons)
            {
                button.Clicked += () => CollectButtonClicked(PickGameEndResult.Collect);
            }

            foreach (var button in CollectShareButtons)
            {
                button.Clicked += () => CollectButtonClicked(PickGameEndResult.CollectAndShare);
            }

            // Create providers
            CreateProviders();
        }

        public PickGameModel Model { get; private set; }

        public IPickGameRoundView[] Rounds { get; private set; }

        public IPickGameNodesProvider NodesProvider { get; private set; }

        public IPickGameWidgetsProvider WidgetsProvider { get; private set; }

        /// <inheritdoc />
        public virtual IPickGameView WithModel(PickGameModel model)
        {
            // Model is stored first because the Show methods read it later.
            Model = model;

            // The providers get the model before any round view is created, since CreateRoundView
            // asks NodesProvider for each round's container.
            NodesProvider.WithModel(model);
            WidgetsProvider.WithModel(model);

            // Rounds matches model.Rounds index for index. A model with no rounds gives an empty
            // array.
            Rounds = new IPickGameRoundView[model.Rounds.Length];
            for (var roundIndex = 0; roundIndex < model.Rounds.Length; roundIndex++)
            {
                Rounds[roundIndex] = CreateRoundView(model.Rounds[roundIndex]);
            }

            return this;
        }

        /// <inheritdoc />
        public virtual Task SendSpecificEventAsync(string eventName)
        {
            // A specific event carries its name mapped through GetRootEventName, while a common
            // event passes the name as given.
            var controlEvent = new ControlEvent(
                "RootEventSpecific", 
                CommonEventNames.GetRootEventName(eventName));
            return ControlNodesUtils.PostControlEventAsync(Content, Executors, controlEvent, Pulse);
        }

        /// <inheritdoc />
        public virtual Task SendCommonEventAsync(string eventName)
        {
            var controlEvent = new ControlEvent("RootEventCommon", eventName);
            return ControlNodesUtils.PostControlEventAsync(Content, Executors, controlEvent, Pulse);
        }

        public virtual Task ShowBeginAsync()
        {
            // The flow-defined name picks a restore variant when the initial state marks the game
            // as restored.
            var properEventName = CommonEventNames.GetFlowDefinedEventName("begin", Model.InitialState.IsRestore);
            return SendCommonEventAsync(properEventName);
        }

        public virtual Task ShowRoundAsync(int index)
        {
            // Only the round that the saved state points at gets the restore variant. With
            // RoundIndex 2 and IsRestore true, round 2 is shown as restored and round 3 is shown
            // normally.
            var isRestore = Model.InitialState.RoundIndex == index && Model.InitialState.IsRestore;
            var properEventName = CommonEventNames.GetFlowDefinedEventName(
                CommonEventNames.GetShowRoundEventName(index), 
                isRestore);
            return SendCommonEventAsync(properEventName);
        }

        public virtual Task ShowEndAsync(bool canShare)
        {
            // The end event depends on the result of the last playable pick in the last playable
            // round, combined with whether sharing is offered.
            var result = Model.LastPlayableRound.LastPlayablePick.AfterPickDelta.Result;
            var properEventName = CommonEventNames.GetSharingDefinedEndEventName(result, canShare);
            return SendCommonEventAsync(properEventName);
        }

        /// <summary>
        /// Called from the constructor, so overrides of the two factory methods run before a
        /// derived class's constructor body and cannot rely on fields it sets. NodesProvider is
        /// built first because the widgets provider takes it as an argument.
        /// </summary>
        protected void CreateProviders()
        {
            NodesProvider = CreateNodesProvider();
            WidgetsProvider = CreateWidgetsProvider();
        }

        protected virtual IPickGameNodesProvider CreateNodesProvider()
        {
            return new PickGameNodesProvider(Content);
        }

        protected virtual IPickGameWidgetsProvider CreateWidgetsProvider()
        {
            return new PickGameWidgetsProvider(NodesProvider, Content, Pulse);
        }

        protected virtual IPickGameRoundView CreateRoundView(PickGameRoundModel model)
        {
            var node = NodesProvider.GetRoundContainer(model.Index);
            return new PickGameRoundView(node, this, NodesProvider, WidgetsProvider)
                .WithModel(model);
        }

        /// <summary>
        /// Returns false when there are no share checkboxes, and true when at least one of them is
        /// checked.
        /// </summary>
        protected virtual bool IsShareCheckboxChecked()
        {
            return !ShareCheckBoxes.IsNullOrEmpty() && ShareCheckBoxes.Any(c => c.IsChecked());
        }

        protected override void OnDispose()
        {
            // Rounds stays null until WithModel runs, so a view disposed before it gets a model
            // skips this loop.
            if (Rounds != null)
            {
                foreach (var round in Rounds)
                {
                    round.DisposeIfNotNull();
                }
            }

            WidgetsProvider.DisposeIfNotNull();
        }
    }
}
