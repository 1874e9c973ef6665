/*
 * Builds and runs the avatar frame picker popup. It loads the popup resource behind a spinner
 * overlay, fills it with a table of frame entries, and keeps that table fresh by rebuilding it
 * whenever the Elite subscription is activated or deactivated. Each entry's click event routes
 * back here. A click marks that frame as the only active entry, redraws the table and bubbles an
 * AvatarFrameChangedEvent up to parent controllers. The controller completes when the popup's show
 * task finishes. OnStop detaches the subscription handlers, and OnDispose detaches the click
 * handlers.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.City;
using BB.Features.CityPreview;
using BB.Features.Communication.StaticData;
using BB.Features.Infra;
using BB.Features.Passport.DataProviders;
using BB.Features.Passport.Common;
using BB.Features.Passport.Events;
using BB.Features.Passport.Popups.AvatarFrames.Models;
using BB.Features.Passport.Popups.AvatarFrames.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Subscriptions;
using BB.Features.Subscriptions.Models;
using BB.MonosyneExt;
using Core;
using Monosyne;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BB.Features.Passport.Popups.AvatarFrames
{
    public class AvatarFramesController : ControllerWithResultBase
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IStaticDataRepository _staticDataRepository;
        private readonly ICitiesRepository _citiesRepository;
        private readonly IPassportDataProvider _passportDataProvider;
        private readonly Func<int, ICityFacade> _cityFacadeFunc;
        private readonly ICityPreviewFacade _cityPreviewFacade;
        private readonly ISubscriptionFacade _eliteSubscriptionFacade;
        /// <summary>
        /// Stays null until the resource load in OnStart succeeds. OnStop and OnDispose use
        /// null-tolerant calls on it for that reason.
        /// </summary>
        private Popups.AvatarFrames.Views.IAvatarFramesPopup _popup;
        private TableModel<AvatarFrameViewModel> _tableModel;
        /// <summary>
        /// Backing store for ViewModels. It holds the entries whose Clicked events are currently
        /// wired to OnClicked.
        /// </summary>
        private AvatarFrameViewModel[] _viewModels;

        public AvatarFramesController(ICreateResourceCommand createResourceCommand,
            IShowPopupCommand showPopupCommand,
            IOverlayFactory overlayFactory,
            IStaticDataRepository staticDataRepository,
            ICitiesRepository citiesRepository,
            IPassportDataProvider passportDataProvider,
            Func<int, ICityFacade> cityFacadeFunc,
            Func<SubscriptionType, ISubscriptionFacade> subscriptionFacadeFactory,
            ICityPreviewFacade cityPreviewFacade)
        {
            _createResourceCommand = createResourceCommand;
            _showPopupCommand = showPopupCommand;
            _overlayFactory = overlayFactory;
            _staticDataRepository = staticDataRepository;
            _citiesRepository = citiesRepository;
            _passportDataProvider = passportDataProvider;
            _cityFacadeFunc = cityFacadeFunc;
            _cityPreviewFacade = cityPreviewFacade;
            // Only the Elite facade is resolved, once, and kept for the controller's whole
            // lifetime.
            _eliteSubscriptionFacade = subscriptionFacadeFactory(SubscriptionType.Elite);
        }

        /// <summary>
        /// Assigning this property moves the Clicked subscriptions from the old array to the new
        /// one. When CreateTableModel runs again, the discarded entries stop calling OnClicked, and
        /// setting it to null detaches everything.
        /// </summary>
        private AvatarFrameViewModel[] ViewModels
        {
            get => _viewModels;
            set
            {
                if (_viewModels != null)
                    foreach (var viewModel in _viewModels)
                        viewModel.Clicked -= OnClicked;

                _viewModels = value;

                if (_viewModels != null)
                    foreach (var viewModel in _viewModels)
                        viewModel.Clicked += OnClicked;
            }
        }

        protected override void OnInitialize()
        {
            // The table model exists before OnStart, so it can be handed to the popup as soon as
            // the popup loads.
            _tableModel = CreateTableModel();
        }

        protected override async void OnStart()
        {
            // The spinner overlay covers only the resource download. Disposing it at the end of
            // this block removes it before the popup is shown.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                var operation = await _createResourceCommand.ExecuteAsync<Popups.AvatarFrames.Views.IAvatarFramesPopup>(
                    DownloadSettings.Default, StopToken);
                if (operation.IsCancelled)
                {
                    // A cancelled load ends the controller through Cancel instead of Complete, and
                    // _popup stays null.
                    Cancel();
                    return;
                }

                _popup = operation.Result;
            }

            _popup.TableModel = _tableModel;

            // Subscribing only after the popup exists means ReloadFrames never runs with a null
            // popup during loading.
            _eliteSubscriptionFacade.SubscriptionActivated += ReloadFrames;
            _eliteSubscriptionFacade.SubscriptionDeactivated += ReloadFrames;


            // The awaited task finishes when the popup's show command finishes, and only then does
            // the controller report completion.
            await _showPopupCommand.ShowPopupAsync(_popup, ViewContext, StopToken);
            Complete(Unit.Nothing);
        }

        protected override void OnStop()
        {
            // The popup may be null if loading was cancelled or the controller was stopped
            // mid-load.
            _popup?.Cancel();
            
            _eliteSubscriptionFacade.SubscriptionActivated -= ReloadFrames;
            _eliteSubscriptionFacade.SubscriptionDeactivated -= ReloadFrames;
        }

        protected override void OnDispose()
        {
            // Going through the property setter here detaches OnClicked from every current entry.
            ViewModels = null;
            _popup.DisposeIfNotNull();
        }

        private void OnClicked(ViewModelBase viewModel)
        {
            ChangeAvatarFrame(viewModel.Id);
        }
        
        /// <summary>
        /// Rebuilds every entry from current data and swaps the new table into the popup. This
        /// refreshes which frames are listed and which are available after a subscription change.
        /// </summary>
        private void ReloadFrames()
        {
            _tableModel = CreateTableModel();
            _popup.TableModel = _tableModel;
        }

        private void ChangeAvatarFrame(int avatarFrameId)
        {
            // Exactly the entries whose Id equals the clicked one become active, and all others
            // are cleared. Invalidate then redraws the cells to match.
            foreach (var viewModel in ViewModels)
                viewModel.IsActive = viewModel.Id == avatarFrameId;

            _tableModel.Invalidate();
            DispatchBubblingEvent(new AvatarFrameChangedEvent(avatarFrameId));
        }

        /// <summary>
        /// Builds the entry list in three steps. First comes a fixed "None" entry with Id 0. Then
        /// one entry is added per static-data frame that passes CanShowFrame. Finally each entry
        /// gets its availability and active flags. Example: if the owned frames are {5} and the
        /// inventory FrameId is 5, then "None" and frame 5 are available and only frame 5 is
        /// active.
        /// </summary>
        private TableModel<AvatarFrameViewModel> CreateTableModel()
        {
            // Id 0 is added to the owned set so the "None" entry is always available.
            var currentFrames = new HashSet<int>(_passportDataProvider.GameInfo.Frames) {0};

            var models = new List<AvatarFrameViewModel>() {new AvatarFrameViewModel()
                {
                    Id = 0, 
                    Name = "None",
                    SupportsAvatar = _passportDataProvider.AuthenticatedSession.SupportsAvatar
                }};
            // The frame entries keep the enumeration order of the static data dictionary, after
            // the "None" entry.
            foreach (var frame in _staticDataRepository.Frame.Values.Where(CanShowFrame))
                models.Add(new AvatarFrameViewModel()
                {
                    Id = frame.id,
                    Name = frame.name,
                    ResourcePath = $"dynamic/features/frames/{frame.id}/frame.object",
                });

            foreach (var viewModel in models)
            {
                viewModel.IsAvailable = currentFrames.Contains(viewModel.Id);
                viewModel.IsActive = viewModel.Id == _passportDataProvider.UserInventory.FrameId;
            }

            // This assignment rewires click handlers to the new entries through the property
            // setter.
            ViewModels = models.ToArray();

            // The table is built from the same array that was just assigned. Later IsActive
            // changes made by ChangeAvatarFrame therefore show up in this table.
            return new TableModel<AvatarFrameViewModel>(2, TableParameters.CalculateColumnsCeiling(models.Count, 2), ViewModels);
        }

        /// <summary>
        /// A frame is listed if the player owns it, even when it is hidden. A hidden frame the
        /// player does not own is never listed. Any other frame is listed only if some city level
        /// rewards it. In that case the first matching city alone decides: it must be launchable in
        /// preview and not hidden. A non-hidden frame that no city rewards is not listed.
        /// </summary>
        private bool CanShowFrame(Communication.StaticData.Dto.FrameDto dto)
        {
            if (_passportDataProvider.GameInfo.Frames.Contains(dto.id))
                return true;

            if (dto.hidden)
                return false;

            foreach (var model in _citiesRepository.List())
                foreach (var level in model.CityLevels)
                    if (level.TryGetReward(BB.Features.Models.Rewards.RewardType.Frame, out var reward) && reward.ItemId == dto.id)
                        return _cityPreviewFacade.CanLaunch(model.Id) && !_cityFacadeFunc(model.Id).IsHidden();

            return false;
        }
    }
}
