/*
 * Builds a big-win share image and hands it to feed-post sharing. The template view is created off
 * the main thread and attached to the caller's canvas. It is then turned into a bitmap and
 * JPEG-encoded into a memory stream for the sharing command, whose callback builds the feed post
 * from a url. After each await the controller's stop token is checked, so a stopped controller
 * leaves the flow at the next step.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Feed;
using BB.Features.Feed.Model;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Modules.BigWinPopup.Views;
using BB.Slots.Common.Views;
using BB.Slots.Features.BigWinWheels.Views;
using BB.UI.ShowingBehavior;
using Core;
using Core.Utils;
using JetBrains.Annotations;
using DynamicConfig;
using Monosyne;
using Monosyne.Images;
using Monosyne.Media;
using Monosyne.Scene.V3;
using System;
using System.IO;
using System.Threading.Tasks;
using Monosyne.Components;

namespace BB.Slots.Common.Commands
{
    public class ShareBigWinImageCommand : IShareBigWinImageCommand
    {
        private readonly IDynamicConfig _dynamicConfig;
        private readonly ISlotViewsFactory _slotViewsFactory;
        private readonly IFeedpostSharingCommand _feedpostSharingCommand;
        private readonly ISlotUserSession _slotUserSession;
        private readonly IUiFactory _uiFactory;

        public ShareBigWinImageCommand(IDynamicConfig dynamicConfig, ISlotViewsFactory slotViewsFactory, IFeedpostSharingCommand feedpostSharingCommand,
            ISlotUserSession slotUserSession, IUiFactory uiFactory)
        {
            _dynamicConfig = dynamicConfig;
            _slotViewsFactory = slotViewsFactory;
            _feedpostSharingCommand = feedpostSharingCommand;
            _slotUserSession = slotUserSession;
            _uiFactory = uiFactory;
        }

        public async Task ExecuteAsync([NotNull] ControllerBase controller, [NotNull] ContainerNode canvas, long winAmount, BigWinType winType)
        {
            // The image size comes from dynamic config keys and is applied to the template through
            // WithSize.
            Size imageSize = new Size(_dynamicConfig.Get<int>("facebook:feedpost_image_size:width"),
                _dynamicConfig.Get<int>("facebook:feedpost_image_size:height"));

            // The template gets a slot background, the win amount and type, and the size, all
            // built inside TryOnBackgroundThread tied to the controller's stop token.
            OperationResult<IBigWinWheelsShareTemplateView> templateOperation = await AsyncOps.TryOnBackgroundThread(() => _uiFactory
                .Create<IBigWinWheelsShareTemplateView>(true)
                .WithBackground(     _slotViewsFactory
                    .Create<IBackgroundView>())
                .WithWin(winAmount, winType)
                .WithSize(imageSize),
                controller.StopToken);
            
            if (templateOperation.IsCancelled) {
                return;
            }
            
            // The template joins the canvas before the bitmap is generated; it is removed again
            // only after sharing finishes without a stop.
            canvas.AddChild(templateOperation.Result);
            BitmapImage bitmap = await templateOperation.Result.GenerateBitmapAsync();

            if (controller.StopToken.IsCancellationRequested) {
                return;
            }

            // The stream is not disposed here because the sharing callback disposes it, together
            // with the bitmap.
            IImageProvider imageProvider = (IImageProvider) canvas.Game.Platform.GetMediaProvider(typeof(IImageProvider));
            MemoryStream imageStream = new MemoryStream();

            if ((await AsyncOps.TryOnBackgroundThread(() => {
               imageProvider.Encode(imageStream, bitmap, ImageFormat.Jpg);
               return Unit.Nothing;
            }, controller.StopToken)).IsCancelled) {
                return;
            }

            // Rewinds after encoding, which left the position at the end, so the sharing command
            // reads the JPEG from its first byte.
            imageStream.Seek(0, SeekOrigin.Begin);
            // The callback gets a url from the sharing command, builds the slots-win feed post
            // with the mapped city id, and is where the stream and bitmap are disposed.
            await _feedpostSharingCommand.ExecuteAsync(controller, url => {
                FeedpostModel feedpostModel = Feedpost.SlotsWin(_slotUserSession.MappedCityId, winType, winAmount, url);
                imageStream.Dispose();
                bitmap.Dispose();
                return feedpostModel;
            }, imageStream);

            if (controller.StopToken.IsCancellationRequested) {
                return;
            }

            canvas.RemoveChild(templateOperation.Result, ComponentRemoveMode.Dispose);
        }
    }
}
