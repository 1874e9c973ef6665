/*
 * Tiers map page, a chef page and content view, that builds its background from a path.
 */
using BB.Assets;
using BB.Features.Chef.Popup.Common;
using ContentSystem.Scenes;

namespace BB.Features.Chef.Popup.TiersMap
{
    internal interface IChefTiersMapPage : IChefPage, IContentView, IDisposableOwner, System.IDisposable
    {
        void CreateBackground(string path);
    }
}
