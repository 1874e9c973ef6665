/*
 * Outer badge view that hosts a content view in its "badge_placeholder" node and forwards every
 * fade and chest call to it. SetContent has to run first: until it does, _contentView is null and
 * each forwarding method would throw a NullReferenceException.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using JetBrains.Annotations;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.External.RoomModule.BffBadge.Views
{
    public class ChefBffBadgeView : UiControl, IChefBffBadgeView
    {
        [NotNull] private readonly ContainerNode _contentViewPlaceholder;
        private IChefBffBadgeContentView _contentView;

        public ChefBffBadgeView([NotNull] ContainerNode rootNode, [NotNull] IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _contentViewPlaceholder =_rootNode.FindById<ControlNode>("badge_placeholder");
        }

        public void SetContent(IChefBffBadgeContentView contentView)
        {
            // The content is scaled into the placeholder with StretchMode.CenterOutside before it
            // is kept for forwarding.
            _contentViewPlaceholder.AddWithScaling(contentView, StretchMode.CenterOutside);
            _contentView = contentView;
        }

        public void FadeOut()
        {
            _contentView.FadeOut();
        }

        public void ShowChestStatic(int index)
        {
            _contentView.ShowChestStatic(index);
        }

        public Task ShowChestAsync(int index)
        {
            return _contentView.ShowChestAsync(index);
        }

        public Task HideChestAsync(int index)
        {
            return _contentView.HideChestAsync(index);
        }
    }
}
