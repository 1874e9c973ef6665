/*
 * Draws a two-layer parallax background of clouds and rocks that follows the islands scroll. Each
 * layer is its own carousel over the numbered children of its container, and UpdateOffset feeds
 * both layers the same delta at different rates.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.App.Facelift.World.Islands.Views
{
    public class IslandBackgroundView : ContentView, IIslandBackgroundView
    {
        /// <summary>
        /// Both layers move slower than the scroll, and the clouds move slower than the rocks.
        /// </summary>
        private const float CloudsDistanceFactor = 0.5f;
        private const float RocksDistanceFactor = 0.75f;
        private const string CloudsIdRegex = @"clouds_\d+";
        private const string RocksIdRegex = @"rocks_\d+";

        private readonly IslandBackgroundCarouselComponent _cloudsCarousel;
        private readonly IslandBackgroundCarouselComponent _rocksCarousel;

        public IslandBackgroundView(ContainerNode content, IHierarchicContentManager contentManager, ScreenManager screenManager) : base(content, contentManager)
        {
            var cloudsContainer = content.FindByIdAndVerify<ContainerNode>("clouds");
            var rocksContainer = content.FindByIdAndVerify<ContainerNode>("rocks");

            _cloudsCarousel = new IslandBackgroundCarouselComponent(cloudsContainer, screenManager, CloudsIdRegex);
            _rocksCarousel = new IslandBackgroundCarouselComponent(rocksContainer, screenManager, RocksIdRegex);
        }

        public void UpdateOffset(float offsetDelta)
        {
            // E.g. a delta of -40 moves the clouds by -20 and the rocks by -30.
            _cloudsCarousel.UpdateOffset(offsetDelta * CloudsDistanceFactor);
            _rocksCarousel.UpdateOffset(offsetDelta * RocksDistanceFactor);
        }
    }
}
