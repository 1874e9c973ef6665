/*
 * Lets the info tab ask whether the explanation-video module is on and build its page. The answer
 * comes from the info provider, and building the page is handed to the shared views factory.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Pages;
using BB.Bingo.RoomModules.ExplanationVideo.Common;
using Core;

namespace BB.Bingo.RoomModules.ExplanationVideo.BffInfoPage
{
    internal class ExplanationVideoInfoPageFactory : IExplanationVideoInfoPageFactory
    {
        private readonly IExplanationVideoViewsFactory _viewsFactory;
        private readonly IExplanationVideoInfoProvider _infoProvider;

        public ExplanationVideoInfoPageFactory(IExplanationVideoViewsFactory viewsFactory, IExplanationVideoInfoProvider infoProvider)
        {
            _viewsFactory = viewsFactory;
            _infoProvider = infoProvider;
        }

        /// <summary>
        /// True only after the provider has collected a non-null explanation-video entry from the
        /// module data.
        /// </summary>
        public bool IsActive => _infoProvider.IsActive;

        /// <summary>
        /// The views factory's result is returned unchanged, including a cancelled result.
        /// </summary>
        public Task<OperationResult<IExplanationVideoInfoPage>> CreateAsync(CancellationToken token) => _viewsFactory.CreateInfoPageAsync(token);
    }
}
