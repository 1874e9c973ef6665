/*
 * Creates a PRS status view and fills it from a PrsDetailsModel. The factory loads the layout from
 * the resolved path, builds a tier icon through the one reward tier view factory, then sets the
 * icon, status text and indicator text.
 */
using BB.Assets;
using BB.Features.BlitzyFortune.Common;
using BB.Features.BlitzyFortune.Modules.PrsStatus.Communication.Model;
using BB.Features.OneReward;

namespace BB.Features.BlitzyFortune.Modules.PrsStatus.Views
{
    internal class PrsStatusViewFactory : IPrsStatusViewFactory
    {
        private readonly IUiFactory _uiFactory;
        private readonly IOneRewardTierViewFactory _oneRewardTierViewFactory;
        private readonly IBlitzyFortuneMainPathResolver _blitzyFortuneMainPathResolver;

        public PrsStatusViewFactory(IUiFactory uiFactory, 
                                    IOneRewardTierViewFactory oneRewardTierViewFactory, 
                                    IBlitzyFortuneMainPathResolver blitzyFortuneMainPathResolver)
        {
            _uiFactory = uiFactory;
            _oneRewardTierViewFactory = oneRewardTierViewFactory;
            _blitzyFortuneMainPathResolver = blitzyFortuneMainPathResolver;
        }

        /// <summary>
        /// prsDetails must be non-null, because its fields are read without a check; null strings
        /// are passed on to the text setters as they are.
        /// </summary>
        public IPrsStatusView CreatePrsStatusView(PrsDetailsModel prsDetails)
        {
            var prsStatusView = _uiFactory.Create<IPrsStatusView>(_blitzyFortuneMainPathResolver.GetPrsStatusViewPath(), true);
            // The icon view is created separately and handed to the status view, which places it
            // into its icon container.
            var prsTierStatusIcon = _oneRewardTierViewFactory.CreateIconViewByTier(prsDetails.TierStatus);
            
            prsStatusView.SetTierIcon(prsTierStatusIcon);
            prsStatusView.SetStatusText(prsDetails.StatusText);
            prsStatusView.SetIndicatorText(prsDetails.IndicatorText);

            return prsStatusView;
        }
    }
}
