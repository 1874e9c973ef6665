/*
 * Builds the map panel HUD. The constructor resolves its nodes with FindByIdAndVerify, forwards
 * clicks on scroll up, scroll down and the map switch as events, and optionally binds arrow keys
 * to the scroll buttons. Setters control scroll button visibility and whether the switch is
 * enabled. Sunset and sunrise transitions come as start/end task pairs, and the start methods also
 * put the cat node into an animation state. A remote resource node placed under
 * decoration_placeholder loads the decoration whose path SetDecoration assigns.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Decoration;
using BB.Features.Resources.Remote;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Core.Controls;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.App.Map.Views
{
    [SceneResource("builtin/hud/map", "map@.object")]
    public class MapPanelView : BB.Assets.UiControl, IMapPanelView, IDecorationView
    {
        public MapPanelView(ContainerNode rootNode, IHierarchicContentManager contentManager, IRemoteResourceLoader remoteResourceLoader, IMapScrollSettings scrollSettings) : base(rootNode, contentManager)
        {
            // All nodes are resolved here rather than in InitializeComponents, which lets the
            // fields be readonly.
            _sectionTemplate = _rootNode.FindByIdAndVerify<ControlNode>("section_template");
            _topScrollArrow = _rootNode.FindByIdAndVerify<ControlNode>("top_scroll_arrow");
            _scrollDown = _rootNode.FindByIdAndVerify<ButtonNode>("scroll_down");
            _transition = _rootNode.FindByIdAndVerify<ControlNode>("transition");

            _scrollUp = _topScrollArrow.FindByIdAndVerify<ButtonNode>("scroll_up");
            var lockStates = _rootNode.FindByIdAndVerify<ControlNode>("lock_states");
            _mapSwitch = lockStates.FindByIdAndVerify<ButtonNode>("map_switch");
            _cat = lockStates.FindByIdAndVerify<ControlNode>("cat");
            // Created with preserveAspectRatio enabled and added as a child of the
            // decoration_placeholder node.
            _decorationRemoteNode = new RemoteResourceNode<RemoteResourceContentView>(Game, remoteResourceLoader, preserveAspectRatio: true);
            _rootNode.FindByIdAndVerify<ControlNode>("decoration_placeholder").AddChild(_decorationRemoteNode);

            // Each lambda reads the event field when the click happens, so subscribers added later
            // still receive it. The events start with empty delegates, so raising them needs no
            // null check.
            _scrollUp.Clicked += () => { ScrollUpClicked(); };
            _scrollDown.Clicked += () => { ScrollDownClicked(); };
            _mapSwitch.Clicked += () => { SwitchClicked(); };

            // The Up key is bound to scroll_up and the Down key to scroll_down, both on Pressed,
            // and only when the settings enable arrow-key scrolling.
            if (scrollSettings.ScrollWithArrowKeysEnabled)
            {
                _scrollUp.AddKeyHandler(Monosyne.Input.Keys.Up, Monosyne.Input.KeyState.Pressed);
                _scrollDown.AddKeyHandler(Monosyne.Input.Keys.Down, Monosyne.Input.KeyState.Pressed);
            }
        }

        public event Action ScrollUpClicked = () => { };
        public event Action ScrollDownClicked = () => { };
        public event Action SwitchClicked = () => { };

        public bool ScrollUpVisible { set => _scrollUp.Visible = value; }

        public bool ScrollDownVisible { set => _scrollDown.Visible = value; }

        /// <summary>
        /// Inverted mapping: true clears Disabled and false sets it.
        /// </summary>
        public bool MapSwitchEnabled { set => _mapSwitch.Disabled = !value; }

        public ContainerNode MapViewContainer => _sectionTemplate;

        /// <summary>
        /// Taken from the section template's bounding rectangle, which is also the node returned as
        /// MapViewContainer.
        /// </summary>
        public Size SectionSize => _sectionTemplate.BoundingRect.Size();

        /// <summary>
        /// The cat node's "default1" and "default2" states distinguish the slots and bingo switch
        /// buttons.
        /// </summary>
        public void SetSlotsSwitchButton() => _cat.ToState("default1");

        public void SetBingoSwitchButton() => _cat.ToState("default2");

        /// <summary>
        /// The cat state is changed synchronously and is not awaited; only the transition node's
        /// "sunset_start" state is returned as a task.
        /// </summary>
        public Task SunsetStartAsync()
        {
            _cat.ToState("anim1");
            return _transition.ToStateAsync("sunset_start");
        }

        public Task SunsetEndAsync() => _transition.ToStateAsync("sunset_end");

        /// <summary>
        /// Mirrors SunsetStartAsync, using the "anim2" cat state and the "sunrise_start"
        /// transition.
        /// </summary>
        public Task SunriseStartAsync()
        {
            _cat.ToState("anim2");
            return _transition.ToStateAsync("sunrise_start");
        }

        public Task SunriseEndAsync() => _transition.ToStateAsync("sunrise_end");

        public void SetDecoration(string path)
        {
            _decorationRemoteNode.Path = path;
        }

        /// <summary>
        /// Moves the top scroll arrow to its "lowered_for_vip" state; no method shown here moves it
        /// back.
        /// </summary>
        public void MoveTopScrollArrowLower() => _topScrollArrow.ToState("lowered_for_vip");

        private readonly ControlNode _sectionTemplate;
        private readonly ControlNode _topScrollArrow;
        private readonly ButtonNode _scrollDown;
        private readonly ControlNode _transition;
        private readonly ButtonNode _scrollUp;
        private readonly ButtonNode _mapSwitch;
        private readonly ControlNode _cat;
        private readonly RemoteResourceNode<RemoteResourceContentView> _decorationRemoteNode;
    }
}
