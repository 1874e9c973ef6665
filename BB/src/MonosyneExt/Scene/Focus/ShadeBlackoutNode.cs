/*
 * Draws a full-screen black veil whose opacity is FadeCoefficient, then draws its children. Each
 * draw requests a one-pixel colored texture from the texture manager. It stretches that texture
 * over a rectangle the size of the current projection.
 */
using Monosyne;
using Monosyne.Graphics;
using Monosyne.Graphics.Batching;
using Monosyne.Graphics.Primitives;
using Monosyne.Scene.V3;

namespace BB.MonosyneExt.Scene.Focus
{
    public class ShadeBlackoutNode : AbstractNode
    {
        public float FadeCoefficient;

        public ShadeBlackoutNode(Game game) : base(game)
        {
        }

        public override void Draw(RenderContext renderContext)
        {
            var textureManager = Game.RenderSupport.TextureManager;
            // The coefficient is the alpha of the color, so 0.75 gives three-quarters opaque
            // black.
            var texRes = new TextureDescription
            {
                Color = new Monosyne.Color(new ColorF(0, 0, 0, FadeCoefficient)),
                Premultiplied = true,
                Size = new Size(1, 1)
            };
            var texture = textureManager.GetResource(ref texRes);

            var projection = Game.GetCurrentProjection();
            // The rectangle is rebuilt on every draw, so it tracks changes in projection size.
            var filledRect = new FilledRectangle((int)projection.Width, (int)projection.Height);

            var batch = renderContext.MeshBatch;
            batch.BeginBatch(filledRect.PrimitiveType, texture, filledRect.Indices.Length, filledRect.Vertices.Length);
            batch.AddMesh(
                filledRect.Indices,
                filledRect.Vertices,
                projection.Position(),
                Vector2D.Zero,
                TransformModel.WorldTransform.Transform,
                Color.White);

            base.Draw(renderContext);
        }
    }
}
