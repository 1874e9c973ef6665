/*
 * Splash background view built from a loaded scene root. It requires a "background" sprite,
 * stretches it to fill the screen, and hides optional "links" and "bar" nodes. It records the
 * progress bar's position for later use.
 */
using BB.Assets;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene;
using Monosyne.Scene.V3;

namespace BB.Features.Splash.Views
{
    using ContentSystem;
    using ContentSystem.Scenes;

    public class Background : UiControl, IBackground
    {
        public Background(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // Failures throw ContentException, the type DefaultSplash catches when building a
            // splash.
            if (rootNode == null)
            {
                throw new ContentException("rootNode is null");
            }

            var backgroundNode = rootNode.FindById<SpriteNode>("background");
            if (backgroundNode == null)
            {
                throw new ContentException("_background_ node doesn't exists");
            }

            // The sprite is stretched to fill the screen.
            backgroundNode.WrapToFillScreen();

            var links = rootNode.FindById("links");
            if (links != null)
            {
                // Optional node; when present it is hidden.
                links.Hidden = true;
            }

            var bar = rootNode.FindById("bar");
            if (bar != null)
            {
                var progressBar = bar.FindById("mcProgressBar");
                if (progressBar != null)
                {
                    // Only the X and Y of mcProgressBar's position are kept. Without that node,
                    // ProgressBarOffset is left unset by this constructor.
                    ProgressBarOffset = new Vector2D(progressBar.TransformModel.Position.X, progressBar.TransformModel.Position.Y);
                }

                // The bar is hidden whether or not a progress bar was found inside it.
                bar.Hidden = true;
            }
        }

        public Vector2D ProgressBarOffset { get; set; }
    }
}
