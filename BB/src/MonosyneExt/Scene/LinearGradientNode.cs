/*
 * Fills the projection width with a row of two-color gradient bands, one for each pair of adjacent
 * ColorStepInfo entries, so N steps give N-1 bands. The constructor allocates a renderer,
 * rectangle and transform for each band. Update rebuilds their sizes and positions whenever the
 * dirty flag is set, which happens at construction and on each display mode change, and Draw
 * renders the bands from those stored values.
 */
using System;
using Monosyne;
using Monosyne.Graphics;
using Monosyne.Graphics.Primitives;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using Monosyne.Models;
using Monosyne.Platform;
using Monosyne.Utils;

namespace BB.MonosyneExt.Scene
{
    /// <summary>
    /// Pairs a color with its offset, a fraction of the projection width at which this gradient
    /// stop sits.
    /// </summary>
    public class ColorStepInfo
    {
        public readonly float Offset;
        public readonly Color Color;

        public ColorStepInfo(float offset, Color color)
        {
            Offset = offset;
            Color = color;
        }
    }

    public class LinearGradientNode : ContainerNode
    {
        private readonly ColorStepInfo[] _steps;
        private readonly ColorPrimitiveRender<ColorRectangle>[] _rendererNodes;
        private readonly ColorRectangle[] _colorRectangles;
        private readonly TransformModel[] _transformModels;

        private bool _dirty;

        public LinearGradientNode(Game game, ColorStepInfo[] steps, int capacity = 0) : base(game, capacity)
        {
            // Fewer than two steps would leave no band to draw, and a null array throws when
            // Length is read.
            if (steps.Length < 2)
            {
                throw new ArgumentException("At least 2 steps should be provided", nameof(steps));
            }

            _steps = steps;
            _rendererNodes = new ColorPrimitiveRender<ColorRectangle>[steps.Length - 1];
            _colorRectangles = new ColorRectangle[steps.Length - 1];
            _transformModels = new TransformModel[steps.Length - 1];
            for (var i = 0; i < _steps.Length - 1; i++)
            {
                _rendererNodes[i] = new ColorPrimitiveRender<ColorRectangle>();
                _colorRectangles[i] = new ColorRectangle(0, 0, Color.White, Color.White, MathHelper.ToRadians(90));
                _transformModels[i] = new TransformModel();
            }

            _dirty = true;
            Game.GameView.DisplayModeChange += GameViewOnDisplayModeChange;
        }


        public override void Update(GameTime time, TransformModel transformModel, params AbstractModel[] customModels)
        {
            base.Update(time, transformModel, customModels);
            if (_dirty)
            {
                var rect = RenderSupport.DefaultProjectionState.Description.Planes;
                float shift = 0;
                for (var i = 0; i < _steps.Length - 1; i++)
                {
                    // Band width is truncated and then widened by one; for example, offsets 0,
                    // 0.5, 1 over width 800 give two bands of 401 units, placed at x 0 and x 401.
                    var width = (int)((_steps[i + 1].Offset - _steps[i].Offset) * rect.Width) + 1;

                    _colorRectangles[i].SetGradient(width, rect.Height, _steps[i].Color, _steps[i + 1].Color,
                        MathHelper.ToRadians(90));

                    _transformModels[i].Position = rect.Position() + new Vector2D(shift, 0);
                    // World params are refreshed only on dirty passes, so the bands keep the node
                    // transform they saw at that time.
                    _transformModels[i].CalculateWorldParams(TransformModel);
                    shift += width;
                }

                _dirty = false;
            }
        }


        public override void Draw(RenderContext renderContext)
        {
            for (var i = 0; i < _steps.Length - 1; i++)
            {
                _rendererNodes[i].Render(renderContext.MeshBatch, _colorRectangles[i],
                    ref _transformModels[i].WorldTransform.Position,
                    ref _transformModels[i].WorldTransform.Origin,
                    ref _transformModels[i].WorldTransform.Transform,
                    ref _transformModels[i].WorldColor);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unsubscribing removes the GameView's reference to this node's handler.
                Game.GameView.DisplayModeChange -= GameViewOnDisplayModeChange;
            }

            base.Dispose(disposing);
        }


        private void GameViewOnDisplayModeChange(DisplayMode displayMode)
        {
            _dirty = true;
        }
    }
}
