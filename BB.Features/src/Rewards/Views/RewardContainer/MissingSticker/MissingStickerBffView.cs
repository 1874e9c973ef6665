/*
 * Sets the sticker layout for a missing-sticker reward. With no album set (an AlbumSetId of 0),
 * the sticker shows its default state and the stars show the rarity state. Otherwise the sticker
 * switches to the album set's state, for example set_7 for id 7, and the stars are left alone.
 */
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Resources.Remote;
using Monosyne;
using Monosyne.Scene.Components;
using static BB.MonosyneExt.Utils.StateUtils;

namespace BB.Features.Rewards.Views.RewardContainer.MissingSticker
{
    public class MissingStickerBffView : MissingStickerViewBase
    {
        public MissingStickerBffView(Game game, IRemoteResourceLoader loader, Size size, string resourcePath) :
            base(game, loader, size, resourcePath)
        {
        }

        protected override void ConfigureView(RemoteResourceContentView view)
        {
            var stickerHolder = view.Content.FindById<IControlComponentHolder>("sticker");

            if (AlbumSetId == 0)
            {
                stickerHolder.ToState("default");
                view.Content.FindById<IControlComponentHolder>("stars").ToState($"set_{(int) Rarity}");

                return;
            }

            stickerHolder.ToState($"set_{AlbumSetId}");
        }
    }
}
