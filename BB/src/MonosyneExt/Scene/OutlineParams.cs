using Monosyne.Scene.V3;
using Monosyne;

namespace BB.MonosyneExt.Scene
{
    /// <summary>
    /// Outline params
    /// </summary>
    public class OutlineParams
    {
        /// <summary>
        /// Gets of sets outline radius
        /// </summary>
        public int OutlineRadius;

        /// <summary>
        /// Gets or sets target size
        /// </summary>
        public Size TargetSize;

        /// <summary>
        /// Gets or sets render offset
        /// </summary>
        public Vector2D RenderOffset;
    }
}
