/*
 * Binds the scatter package's scatter.object resource to the common PickGameView and adds no
 * behaviour of its own.
 */
using BB.Assets;
using BB.Slots.Common.Views;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Features.Assets.Common;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.PickGames.ScatterGame.Common.Views
{
    [SlotResource(SlotPackages.Scatter, "scatter.object")]
    class ScatterPickGameView : PickGameView, IScatterPickGameView
    {
        public ScatterPickGameView(ContainerNode root, IHierarchicContentManager contentManager, ICommonSounds commonSounds)
            : base(root, contentManager, commonSounds)
        {
        }
    }
}
