/*
 * Binds the bingo map tutorial overlay scene, loaded from bingo_map_overlay.object, to named nodes
 * and wraps four of them in scalable containers. InitializeComponents resolves nodes by id,
 * looking up nested placeholders through their parent nodes. The constructor then moves the
 * children of the two dock nodes, daily coins and top panel under a new ScalableNode each. It
 * relies on those fields being set by the time its body runs. The private helpers send state
 * events to the top panel's state machine, either directly or as an awaitable task.
 */
using BB.Assets;
using ContentSystem.Scenes;
using JetBrains.Annotations;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.V3;
using PackageAttributes;
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets.Nodes;
using BB.MonosyneExt;
using BB.MonosyneExt.Components;
using BB.MonosyneExt.Utils;

namespace BB.App.Tutorial.BingoMap.Regular.Views
{
    [UsedImplicitly]
    [SceneResource("builtin/hud/tutorial", "bingo_map_overlay.object")]
    public class BingoMapOverlayView : UiControl, IBingoMapOverlayView
    {
        /// <summary>
        /// Initializes a new instance of <see cref="BingoMapOverlayView"/>.
        /// </summary>
        /// <param name="rootNode">The root node.</param>
        public BingoMapOverlayView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // The first two arguments and the last one are the same for all four nodes. The two
            // dock nodes share an identical set, while daily coins and top panel each differ in
            // the middle values.
            ReplaceWithScale(_featured_dock_close, ()=> new ScalableNode(rootNode.Game, 0.8f, 1f, 1.3333334f, 1.5f, 0));
            ReplaceWithScale(_featured_dock_open, ()=> new ScalableNode(rootNode.Game, 0.8f, 1f, 1.3333334f, 1.5f, 0));
            ReplaceWithScale(_daily_coins, ()=> new ScalableNode(rootNode.Game, 0.8f, 1f, 1.6666666f, 1.7786666f, 0));
            ReplaceWithScale(_top_panel, ()=> new ScalableNode(rootNode.Game, 0.8f, 1f, 1.3333334f, 1.7786666f, 0));
        }

        /// <summary>
        /// Inserts the scaling node as a child of the original and moves the original's previous
        /// children under it. The node therefore keeps its place in the scene while its content
        /// sits inside the scaler. Example: a panel with children A and B ends with the single
        /// child scaleNode, which holds A and B.
        /// </summary>
        private static void ReplaceWithScale(ContainerNode original, Func<ScalableNode> factory)
        {
            var scaleNode = factory.Invoke();
            // Children are snapshotted first because RemoveChild would otherwise change the
            // collection being enumerated. Taking the snapshot before adding scaleNode keeps the
            // new node out of the loop.
            var children = original.Children.ToArray();
            original.AddChildWithDrawOrder(scaleNode, 1);
            foreach (var child in children)
            {
                original.RemoveChild(child);
                scaleNode.AddChild(child);
            }
        }

        /// <summary>
        /// Nested ids are searched under their parent nodes, so each parent must be resolved before
        /// its placeholders. The base call comes last, after every field is set.
        /// </summary>
        protected override void InitializeComponents()
        {
            _daily_coins = _rootNode.FindById<ControlNode>("daily_coins");
            _placeholder_2 = _rootNode.FindById<ControlNode>("placeholder_2");
            _placeholder_201 = _rootNode.FindById<ControlNode>("placeholder_201");
            _placeholder_202 = _rootNode.FindById<ControlNode>("placeholder_202");
            _slots_btn = _rootNode.FindById<ControlNode>("slots_btn");
            _featured_dock_close = _rootNode.FindById<ControlNode>("featured_dock_close");
            _featured_dock_open = _rootNode.FindById<ControlNode>("featured_dock_open");
            _top_panel = _rootNode.FindById<ControlNode>("top_panel");
            _placeholder_5 = _daily_coins.FindById<ControlNode>("placeholder_5");
            _placeholder_4 = _slots_btn.FindById<ControlNode>("placeholder_4");
            _placeholder_10 = _slots_btn.FindById<ControlNode>("placeholder_10");
            _placeholder_3 = _featured_dock_close.FindById<ControlNode>("placeholder_3");
            _placeholder_6 = _featured_dock_close.FindById<ControlNode>("placeholder_6");
            _placeholder_12 = _featured_dock_close.FindById<ControlNode>("placeholder_12");
            _placeholder_7 = _featured_dock_open.FindById<ControlNode>("placeholder_7");
            _placeholder_8 = _featured_dock_open.FindById<ControlNode>("placeholder_8");
            _placeholder_9 = _featured_dock_open.FindById<ControlNode>("placeholder_9");
            _placeholder_13 = _featured_dock_open.FindById<ControlNode>("placeholder_13");
            _placeholder_14 = _featured_dock_open.FindById<ControlNode>("placeholder_14");
            _placeholder_11 = _top_panel.FindById<ContainerNode>("placeholder_11");
            base.InitializeComponents();
        }

        private ControlNode _daily_coins;

        private ControlNode _placeholder_2;

        private ControlNode _placeholder_201;

        private ControlNode _placeholder_202;

        private ControlNode _slots_btn;

        private ControlNode _featured_dock_close;

        private ControlNode _featured_dock_open;

        private ControlNode _top_panel;

        private ControlNode _placeholder_5;

        private ControlNode _placeholder_4;

        private ControlNode _placeholder_10;

        private ControlNode _placeholder_3;

        private ControlNode _placeholder_6;

        private ControlNode _placeholder_12;

        private ControlNode _placeholder_7;

        private ControlNode _placeholder_8;

        private ControlNode _placeholder_9;

        private ControlNode _placeholder_13;

        private ControlNode _placeholder_14;

        private ContainerNode _placeholder_11;

        /// <summary>
        /// The four helpers send "default" or "piggy" to the top panel's state machine. The Async
        /// variants go through SendEventAsync and return its task for the caller to await.
        /// </summary>
        private void Top_panel_Default()
        {
            _top_panel.StateMachine.SendEvent("default");
        }

        private Task Top_panel_Default_Async()
        {
            return SendEventAsync(_top_panel, "default");
        }

        private void Top_panel_Piggy()
        {
            _top_panel.StateMachine.SendEvent("piggy");
        }

        private Task Top_panel_Piggy_Async()
        {
            return SendEventAsync(_top_panel, "piggy");
        }
    }
}
