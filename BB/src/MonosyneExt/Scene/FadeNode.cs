/*
 * Dims whatever was drawn before it with a full-screen translucent black quad and, while
 * FadeEnabled is set, swallows pointer input so it never reaches the children. Clearing
 * FadeEnabled turns off both the quad and the input blocking, and Fade only sets the quad's alpha.
 */
using Monosyne;
using Monosyne.Components;
using Monosyne.Events;
using Monosyne.Graphics;
using Monosyne.Graphics.Batching;
using Monosyne.Scene.V3;

namespace BB.MonosyneExt.Scene
{
    /// <summary>
    /// Node that draw black quad over all its content. Useful for implementing multiple layers dialogs.
    /// </summary>
    public class FadeNode : ContainerNode
    {
        private Color _color;


        public bool FadeEnabled;


        public FadeNode(Game game, float fade) : base(game)
        {
            Fade = fade;
            FadeEnabled = true;
        }


        /// <summary>
        /// Alpha is 255 * fade, truncated to a byte; for example, 0.5 gives 127.5, which is stored
        /// as 127.
        /// </summary>
        public float Fade { set => _color = new Color(0, 0, 0, (byte)(255 * value)); }



        public override void DispatchEvent(Event e)
        {
            if (FadeEnabled && e is AbstractPointerEvent)
            {
                e.Accept();
                return;
            }

            base.DispatchEvent(e);
        }


        public override void Draw(RenderContext renderContext)
        {
            if (FadeEnabled && _color.A > 0)
            {
                // Blend state and effect are changed on a copy that is pushed only for the quad,
                // and PopStates restores the previous states before the children draw.
                var peekStates = renderContext.BatchStateManager.PeekStates();
                peekStates.BlendState = RenderSupport.BlendStatesManager.AlphaBlend;
                peekStates.Effect = null;
                renderContext.BatchStateManager.PushStates(peekStates);
                var batch = renderContext.QuadBatch;
                batch.BeginBatch();
                var rect = RenderSupport.DefaultProjectionState.Description.Planes;
                // Adds one unit of overhang on every side; for example, planes 0,0,800,600 become
                // -1,-1,802,602.
                var fix = new RectangleF(rect.X - 1, rect.Y - 1, rect.Width + 2, rect.Height + 2);
                batch.AddQuad(fix, 0, 0, 0, 0, TransformModel.Origin, Matrix2D.Identity, _color);
                renderContext.BatchStateManager.PopStates();
            }

            base.Draw(renderContext);
        }
    }
}
