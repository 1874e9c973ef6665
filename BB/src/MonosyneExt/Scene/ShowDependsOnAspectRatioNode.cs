/*
 * Shows Node only when the projection is wider than a minimum width-to-height ratio, drawing it
 * under an internal render-states child that uses a vertex-color effect and non-premultiplied
 * alpha blending. The check runs in Update whenever the dirty flag is set, which happens at
 * construction and on display mode changes, so a Node assigned after construction is picked up on
 * the first update.
 */
using System.Linq;
using Monosyne;
using Monosyne.Components;
using Monosyne.Graphics.Effects;
using Monosyne.Models;
using Monosyne.Platform;
using Monosyne.Scene.V3;
using static BB.MonosyneExt.Utils.StateUtils;

namespace BB.MonosyneExt.Scene
{
    /// <summary>
    /// Renders content from <see cref="Node"/> if current target aspect ratio is acceptable.
    /// </summary>
    public class ShowDependsOnAspectRatioNode : ContainerNode
    {
        private readonly float _minAspectRationToShow;
        private readonly RenderStatesNode _renderStatesNode;

        private bool _dirty;

        public ShowDependsOnAspectRatioNode(Game game, float minAspectRationToShow, int capacity = 0) : base(game,
            capacity)
        {
            _minAspectRationToShow = minAspectRationToShow;
            _renderStatesNode = new RenderStatesNode(game)
            {
                RenderStates =
                {
                    Effect = new VertexColor(game.RenderSupport),
                    BlendState = game.RenderSupport.BlendStatesManager.NonPremultAlphaBlend
                }
            };
            AddChild(_renderStatesNode);
            _dirty = true;
            Game.GameView.DisplayModeChange += OnDisplayModeChange;
        }


        public AbstractNode Node { get; set; }

        private void OnDisplayModeChange(DisplayMode displayMode)
        {
            _dirty = true;
        }

        public override void Update(GameTime time, TransformModel transformModel, params AbstractModel[] customModels)
        {
            if (_dirty)
            {
                // Detaching with ComponentRemoveMode.None keeps Node alive so it can be
                // reattached. The ratio test is strict: with a minimum of 1.5, 1920/1080 ≈ 1.78 is
                // shown, while a ratio exactly equal to the minimum is hidden.
                _renderStatesNode.RemoveChild(Node, ComponentRemoveMode.None);
                var projection = RenderSupport.DefaultProjectionState.Description.Planes;
                if ((projection.Width / projection.Height) > _minAspectRationToShow)
                {
                    _renderStatesNode.AddChild(Node);
                }

                _dirty = false;
            }

            base.Update(time, transformModel, customModels);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _renderStatesNode.RemoveChild(Node, ComponentRemoveMode.None);
                // Node is disposed here even when it is detached, so this node owns it.
                Node.Dispose();
                Game.GameView.DisplayModeChange -= OnDisplayModeChange;
            }

            base.Dispose(disposing);
        }
    }
}
