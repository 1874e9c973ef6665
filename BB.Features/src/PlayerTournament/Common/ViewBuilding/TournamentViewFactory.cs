/*
 * Creates tournament UI views and wires them with theme-specific sub-view factories. CreateView
 * builds the view through the UI factory, may restyle it, and then tests it against a series of
 * setter interfaces. For each interface the view implements, it receives lambdas that resolve a
 * resource path from the theme id, plus an argument such as a type, state or size where one is
 * needed, and load a remote part view from that path. The checks are independent, so one view may
 * receive many factories. Most parts load only when the view calls a factory; the badge is created
 * immediately.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Features.Models.Rewards;
using BB.Features.PlayerTournament.Common.ResourcePathResolver;
using BB.Features.PlayerTournament.Common.ViewBuilding.Views;
using BB.Features.PlayerTournament.Tabs.Participants.Views;
using BB.Features.Resources.Remote;
using BB.Features.Rewards;
using BB.Features.StyleUi;
using BB.Features.StyleUi.Common.Models;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Models;
using BB.Features.User.Avatar.Views;
using Monosyne;
namespace BB.Features.PlayerTournament.Common.ViewBuilding
{
    internal class TournamentViewFactory : ITournamentViewFactory
    {
        private readonly IUiFactory _uiFactory;
        private readonly IUiControlSceneMetadataResolver _uiControlSceneMetadataResolver;
        private readonly IStyleUiProcessor _styleUiProcessor;
        private readonly IUserAvatarViewFactory _userAvatarViewFactory;
        private readonly IUserAvatarViewModelFactory _userAvatarViewModelFactory;
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly ITournamentResourcePathResolver _pathResolver;

        public TournamentViewFactory(
            IUiFactory uiFactory, 
            IUiControlSceneMetadataResolver uiControlSceneMetadataResolver,
            IStyleUiProcessor styleUiProcessor,
            IUserAvatarViewFactory userAvatarViewFactory,
            IUserAvatarViewModelFactory userAvatarViewModelFactory,
            Func<IRewardViewFactory> rewardViewFactoryResolver,
            ITournamentResourcePathResolver pathResolver
        )
        {
            _uiFactory = uiFactory;
            _uiControlSceneMetadataResolver = uiControlSceneMetadataResolver;
            _styleUiProcessor = styleUiProcessor;
            _userAvatarViewFactory = userAvatarViewFactory;
            _userAvatarViewModelFactory = userAvatarViewModelFactory;
            // The reward view factory is resolved once here through the delegate and reused for
            // every view this instance builds.
            _rewardViewFactory = rewardViewFactoryResolver();
            _pathResolver = pathResolver;
        }
        
        public TView CreateView<TView>(int themeId, TournamentInflowType inflowType,
            IEnumerable<StyleConfigsModel> styleConfigs = null, int? badgeId = null) where TView : IContentView
        {
            var viewContent = _uiFactory.Create<TView>(true);
            
            // Styling runs before any factory is attached. The applied config is the first one
            // whose ResourcePath equals the scene path registered for TView; with no configs or no
            // match, the view keeps its default look.
            if (styleConfigs != null)
            {
                var resourceViewPath =  _uiControlSceneMetadataResolver.Resolve(typeof(TView)).Path;
                var selectedConfig = styleConfigs.FirstOrDefault(c => c.ResourcePath == resourceViewPath);
                if (selectedConfig != null)
                {
                    _styleUiProcessor.TryStylizeView(viewContent, selectedConfig);
                }
            }
            
            // The badge needs both the setter interface and a badge id, and it is created right
            // now rather than through a factory, unlike every other part.
            if (viewContent is ITournamentBadgeViewSetter partOfView && badgeId.HasValue)
            {
                var partView = CreatePartView(_pathResolver.ResolveBadgeViewPath(badgeId.Value));
                partOfView.SetBadgeView(partView);
            }

            // Each lambda captures themeId, so the theme passed to CreateView fixes every part the
            // view loads later; each factory call creates a new part view.
            if (viewContent is ITournamentPopupViewSetter popupViewSetter)
            {
                popupViewSetter.SetPopupBackgroundViewFactory(
                    popupType => CreatePartView(_pathResolver.ResolvePopupBackgroundViewPath(themeId, popupType)));
                
                // The popup background and the popup content background are separate parts, each
                // chosen by its own type argument.
                popupViewSetter.SetPopupContentBackgroundViewFactory(
                    popupContentType => CreatePartView(_pathResolver.ResolvePopupContentBackgroundViewPath(themeId, popupContentType)));
            }

            if (viewContent is ITournamentTimerViewSetter tournamentTimerSetter)
            {
                tournamentTimerSetter.SetTimerBackgroundViewFactory(
                    timerType => CreatePartView(_pathResolver.ResolveTimerBackViewPath(themeId, timerType)));
            }
            
            // A Bingos inflow gets no item value factory.
            if (viewContent is ITournamentItemValueViewSetter itemValueViewSetter && inflowType != TournamentInflowType.Bingos)
            {
                itemValueViewSetter.SetItemValueViewFactory(
                    itemValueType => CreatePartView(_pathResolver.ResolveItemValuePath(themeId, itemValueType)));
            }
            
            // The logo, splash, info button and close button factories take no argument, because
            // their paths depend only on themeId.
            if (viewContent is ITournamentLogoViewSetter logoViewSetter)
            {
                logoViewSetter.SetLogoViewFactory(() => CreatePartView(_pathResolver.ResolveLogoPath(themeId)));
            }

            if (viewContent is ITournamentSplashViewSetter splashViewSetter)
            {
                splashViewSetter.SetSplashBackgroundViewFactory(() => CreatePartView(_pathResolver.ResolveSplashBackgroundViewPath(themeId)));
            }
            
            if (viewContent is ITournamentPopupInfoButtonViewSetter popupInfoViewSetter)
            {
                popupInfoViewSetter.SetInfoButtonViewFactory(() => CreatePartView(_pathResolver.ResolveButtonViewPath(themeId, TournamentButtonType.InfoIcon)));
            }
            
            if (viewContent is ITournamentPopupCloseButtonViewSetter popupCloseViewSetter)
            {
                popupCloseViewSetter.SetCloseButtonViewFactory(() => CreatePartView(_pathResolver.ResolveButtonViewPath(themeId, TournamentButtonType.CloseIcon)));
            }
            
            if (viewContent is ITournamentButtonsViewSetter tournamentButtonsViewSetter)
            {
                // Custom buttons take the button type, so any TournamentButtonType can be loaded,
                // including the info and close icons.
                tournamentButtonsViewSetter.SetCustomButtonViewFactory(
                    buttonType => CreatePartView(_pathResolver.ResolveButtonViewPath(themeId, buttonType)));
            }
            
            if (viewContent is ITournamentCheckBoxViewSetter checkBoxViewSetter)
            {
                // Each checked state maps to its own resource path.
                checkBoxViewSetter.SetCheckBoxViewFactory(
                    isChecked => CreatePartView(_pathResolver.ResolveCheckBoxViewPath(themeId, isChecked)));
            }
            
            if (viewContent is ITournamentRewardViewSetter rewardViewSetter)
            {
                // Tournament reward views always use the PlayerTournamentPoints type, with the
                // caller's size and this view's theme and inflow type.
                rewardViewSetter.SetTournamentRewardViewFactory(size => 
                    _rewardViewFactory.Create(RewardType.PlayerTournamentPoints, new Options()
                    {
                        Size = size,
                        PlayerTournamentOptions = new PlayerTournamentOptions
                        {
                            ThemeId = themeId,
                            InflowType = inflowType
                        }
                    }));
            }
            
            if (viewContent is ITournamentUserInfoViewSetter userInfoViewSetter)
            {
                // Two overloads are set: this one shows the given avatar, and the next one uses a
                // view model created with no avatar argument.
                userInfoViewSetter.SetUserAvatarViewFactory(
                    (avatar, size) =>
                    {
                        var view = _userAvatarViewFactory.Create(size);
                        view.ViewModel = _userAvatarViewModelFactory.Create(avatar);
                        return view;
                    });  
                
                userInfoViewSetter.SetUserAvatarViewFactory(
                    size =>
                    {
                        var view = _userAvatarViewFactory.Create(size);
                        view.ViewModel = _userAvatarViewModelFactory.Create();
                        return view;
                    }); 
                
                userInfoViewSetter.SetUserPlaceViewFactory(place => CreatePartView(_pathResolver.ResolvePlaceViewPath(themeId, place)));
            }
            
            if (viewContent is ITournamentParticipantViewSetter participantViewSetter)
            {
                // The separator look depends on whether the line belongs to the current user.
                participantViewSetter.SetSeparatorBackgroundViewFactory(
                    isCurrentUser => CreatePartView(_pathResolver.ResolveUserLineViewPath(themeId, isCurrentUser)));
            }
            
            if (viewContent is ITournamentParticleViewSetter particleViewSetter)
            {
                particleViewSetter.SetParticleViewFactory(() => CreatePartView(_pathResolver.ResolveParticlePath(themeId)));
            }

            if (viewContent is ITournamentScrollViewSetter scrollViewSetter)
            {
                scrollViewSetter.SetScrollViewFactory(() => CreatePartView(_pathResolver.ResolveScrollPath(themeId)));
                scrollViewSetter.SetScrollBackgroundViewFactory(() => CreatePartView(_pathResolver.ResolveScrollBackgroundPath(themeId)));
            }
            
            if (viewContent is ITournamentSeparatorViewSetter separatorViewSetter)
            {
                separatorViewSetter.SetSeparatorBackgroundViewFactory(() => CreatePartView(_pathResolver.ResolveSeparateLineViewPath(themeId)));
            }
            
            if (viewContent is ITournamentPaytableCardsViewSetter paytableCardsViewSetter)
            {
                paytableCardsViewSetter.SetCardViewFactory(type => CreatePartView(_pathResolver.ResolvePaytableCardPath(themeId, type)));
            }
                        
            if (viewContent is ITournamentSoundsViewSetter soundsViewSetter)
            {
                // Sounds are loaded as ITournamentSoundsView so callers can play and stop sounds
                // by id; every other part uses the non-generic overload.
                soundsViewSetter.SetSoundsViewFactory(() => CreatePartView<ITournamentSoundsView>(_pathResolver.ResolveTournamentSoundsPath(themeId)));
            }
            
            // Like the item value factory above, this is skipped when the inflow is Bingos.
            if (viewContent is ITournamentPaytableLineboxViewSetter paytableLineboxViewSetter && inflowType != TournamentInflowType.Bingos)
            {
                paytableLineboxViewSetter.SetLineboxViewFactory(
                    () => CreatePartView(_pathResolver.ResolvePaytableLineboxPath(themeId)));
            }

            // Returns the same instance the UI factory created, now styled and wired with its
            // factories.
            return viewContent;
        }
        
        /// <summary>
        /// Default part loader: any path is loaded as a RemoteResourceContentView and returned as
        /// IContentView.
        /// </summary>
        private IContentView CreatePartView(string path)
        {
            return CreatePartView<RemoteResourceContentView>(path);
        }

        private TView CreatePartView<TView>(string path) where TView : IContentView
        {
            // The generic form lets a caller choose the view type for the resource at this path.
            return _uiFactory.Create<TView>(path, true);
        }

    }
}
