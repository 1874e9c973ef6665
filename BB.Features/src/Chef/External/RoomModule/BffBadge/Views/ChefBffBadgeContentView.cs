/*
 * Drives the badge content's animation states: fading the badge asset, and showing, revealing or
 * hiding one chest in the "chests" holder. Chest state names are built from the index, so index 2
 * maps to "chest_2", "chest_2_show" and "chest_2_hide".
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt.Utils;
using JetBrains.Annotations;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.External.RoomModule.BffBadge.Views
{
    public class ChefBffBadgeContentView : UiControl, IChefBffBadgeContentView
    {
        [NotNull] private readonly IControlComponentHolder _badgeHolder;
        [NotNull] private readonly IControlComponentHolder _chests;

        public ChefBffBadgeContentView([NotNull] ContainerNode rootNode, [NotNull] IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _badgeHolder = _rootNode.FindById<IControlComponentHolder>("badge_asset");
            _chests = _rootNode.FindById<IControlComponentHolder>("chests");
        }

        public void FadeOut()
        {
            // Uses plain ToState here, while the chest methods go through the ToStateSafe
            // variants.
            _badgeHolder.ToState("fade_out");
        }

        public void ShowChestStatic(int index)
        {
            _chests.ToStateSafe($"chest_{index}");
        }

        public Task ShowChestAsync(int index)
        {
            return _chests.ToStateSafeAsync($"chest_{index}_show");
        }

        public Task HideChestAsync(int index)
        {
            return _chests.ToStateSafeAsync($"chest_{index}_hide");
        }
    }
}
