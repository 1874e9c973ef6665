/*
 * Wraps the wheel part of the mini-game scene and gives the game logic one object to drive it. The
 * constructor looks up the wheel, tooltip, sectors and particles nodes by id, then builds a
 * button-with-timer component and one sector component per indexed "sector_N" node. Spinning
 * starts a named action on the sectors node, and SetWheelAngle rotates that same node directly. A
 * "setWinSectorRequired" event raised by the sectors node is passed on through the
 * SetWinSectorRequired C# event. A flying-corns view set from outside is attached under the
 * particles container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Scene.V3.MenuUI;

#pragma warning disable CS0108, CS0114

namespace BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views
{
    internal class ThanksgivingMiniGameWheelComponent : IThanksgivingMiniGameWheelComponent
    {
        private readonly IControlComponentHolder _wheelStates;
        private readonly IControlComponentHolder _wheelSectorsStates;
        private readonly AbstractNode _wheelSectorsNode;
        private readonly IControlComponentHolder _tooltipStates;
        private readonly ContainerNode _cornsContainer;

        private IThanksgivingMiniGameWheelFlyingCornsView _flyingCornsView;
        
        #region IThanksgivingMiniGameWheelComponent Members
        /// <summary>
        /// Starts as an empty lambda, so the node event handler can raise it with no null check
        /// even when nothing has subscribed.
        /// </summary>
        public event Action SetWinSectorRequired = () => { };

        /// <summary>
        /// The action name is built from the option number, e.g. 3 gives "spin_3". The returned
        /// task comes from the sectors node's action, and the token is passed on to it.
        /// </summary>
        public Task StartRotationAsync(int rotationOptionNumber, CancellationToken token) =>
            _wheelSectorsStates.StartActionAsync($"spin_{rotationOptionNumber}", token);

        public ThanksgivingMiniGameWheelComponent(AbstractNode rootNode)
        {
            _wheelStates = rootNode.FindById<IControlComponentHolder>("wheel");
            _tooltipStates = rootNode.FindById<IControlComponentHolder>("tooltip");
            // One ControlNode is kept twice: as a state holder for spin actions and as a plain
            // node whose transform angle SetWheelAngle writes.
            var wheelSectorsNode = rootNode.FindById<ControlNode>("sectors");
            _wheelSectorsStates = wheelSectorsNode;
            _wheelSectorsNode = wheelSectorsNode;
            // Bridges the node's named event to the C# event. The event argument is discarded.
            wheelSectorsNode.AddEventHandler("setWinSectorRequired", x => SetWinSectorRequired());
            _cornsContainer = rootNode.FindById<ContainerNode>("particles");
            
            
            ButtonWithTimerComponent = new ThanksgivingMiniGameWheelButtonWithTimerComponent(rootNode);
            // Sector nodes are found by formatted ids from index 0 upward (sector_0, sector_1,
            // ...). ToArray fixes the list at construction, with sector order following the index.
            Sectors = rootNode.FindByIndexFormat<ContainerNode>("sector_{0}", 0).Select(x => new ThanksgivingMiniGameWheelSectorComponent(x)).ToArray();
        }
        
        public IThanksgivingMiniGameWheelButtonWithTimerComponent ButtonWithTimerComponent { get; }
        public IReadOnlyList<IThanksgivingMiniGameWheelSectorComponent> Sectors { get; }
        public IReadOnlyList<IThanksgivingWheelSectorIndicatorView> SectorIndicators { get; set; }

        public IThanksgivingMiniGameWheelFlyingCornsView FlyingCornsView
        {
            get => _flyingCornsView;
            // Each assignment also adds the new view as a child of the particles container. The
            // cast throws unless the view is also an IContentView.
            set
            {
                _flyingCornsView = value;
                _cornsContainer.AddChild((IContentView) value);
            }
        }

        public void SetWheelAngle(float degrees)
        {
            // Sets the angle with no animation, on the same node the spin actions animate.
            _wheelSectorsNode.TransformModel.Angle = degrees;
        }

        public Task HideWheelAsync()
        {
            return _wheelStates.ToStateAsync("hide");
        }

        public void ShowWheel()
        {
            _wheelStates.ToState("show");
        }

        public Task ShowTooltipAsync()
        {
            return _tooltipStates.ToStateAsync("show");
        }

        public Task HideTooltipAsync()
        {
            return _tooltipStates.ToStateAsync("hide");
        }
        #endregion
    }
}
