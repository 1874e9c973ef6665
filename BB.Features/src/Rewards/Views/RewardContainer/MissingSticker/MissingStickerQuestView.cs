/*
 * Sets the sticker layout for a missing-sticker quest reward. An AlbumSetId of 0 puts the sticker
 * in its default state and shows rarity on the stars. Any other id switches the sticker to set_
 * followed by that id and writes the description into tf_subtitle. The subtitle is touched only in
 * this branch, and the stars only in the other.
 */
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Resources.Remote;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using static BB.MonosyneExt.Utils.StateUtils;

namespace BB.Features.Rewards.Views.RewardContainer.MissingSticker
{
    public class MissingStickerQuestView : MissingStickerViewBase, IMissingStickerQuestView
    {
        public MissingStickerQuestView(Game game, IRemoteResourceLoader loader, Size size, string resourcePath) :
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
            }
            else
            {
                stickerHolder.ToState($"set_{AlbumSetId}");
                view.Content.FindById<AbstractTextRendererNode>("tf_subtitle").SetText(Description);
            }
        }
    }
}
