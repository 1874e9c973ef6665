/*
 * Stage view for TopStageViewModel rows. All binding and animation behaviour comes from
 * StageViewBase.
 */
using BB.UI.ModelView;
using Monosyne.Content;
using Monosyne.Scene.V3;
using BB.Features.PickPack.Album.ViewModels;

namespace BB.Features.PickPack.Album
{
    internal class TopStageView: StageViewBase<TopStageViewModel>
    {
        public TopStageView(ContainerNode rootNode, IHierarchicContentManager contentManager
                          , IAlbumViewsCache viewsCache) : base(rootNode, contentManager, viewsCache)
        {
        }
    }
}
