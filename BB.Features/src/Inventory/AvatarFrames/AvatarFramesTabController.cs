/*
 * Builds and shows the grid of avatar frames the user can pick. The grid has a built-in "None"
 * entry plus static-data frames that pass CanShowFrame. Each entry is marked available if the
 * session lists it and active if it matches the inventory's frame id. Clicking a frame makes it
 * the single active entry, redraws the table and bubbles an AvatarFrameChangedEvent. While the
 * controller is started, activating or deactivating the Elite subscription rebuilds the whole
 * table model, and the ViewModels property keeps click subscriptions on whichever array is
 * current.
 */
namespace BB.Features.Inventory.AvatarFrames
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BB.Assets;
    using BB.Controllers;
    using BB.Features.City;
    using BB.Features.CityPreview;
    using BB.Features.Communication;
    using BB.Features.Communication.StaticData;
    using BB.Features.Communication.StaticData.Dto;
    using BB.Features.Infra;
    using BB.Features.Inventory.AvatarFrames.Models;
    using BB.Features.Inventory.AvatarFrames.Views;
    using BB.Features.Inventory.Events;
    using BB.Features.Models.Rewards;
    using BB.Features.Subscriptions;
    using BB.Features.Subscriptions.Models;

    public class AvatarFramesTabController : ControllerBase
    {
        private readonly IUiFactory _uiFactory;
        private readonly IStaticDataRepository _staticDataRepository;
        private readonly ICitiesRepository _citiesRepository;
        private readonly ICityPreviewFacade _cityPreviewFacade;
        private readonly GameSession _gameSession;
        private readonly Func<int, ICityFacade> _cityFacadeFunc;
        /// <summary>
        /// Resolved once in the constructor for the Elite type. Its activation and deactivation
        /// events trigger ReloadFrames while the controller is started.
        /// </summary>
        private readonly ISubscriptionFacade _eliteSubscriptionFacade;

        private IAvatarFramesTabView _view;
        private TableModel<AvatarFrameViewModel> _tableModel;
        private AvatarFrameViewModel[] _viewModels;

        public AvatarFramesTabController(
            IUiFactory uiFactory,
            IStaticDataRepository staticDataRepository,
            ICitiesRepository citiesRepository,
            ICityPreviewFacade cityPreviewFacade,
            GameSession gameSession,
            Func<int, ICityFacade> cityFacadeFunc,
            Func<SubscriptionType, ISubscriptionFacade> subscriptionFacadeFactory)
        {
            _uiFactory = uiFactory;
            _staticDataRepository = staticDataRepository;
            _citiesRepository = citiesRepository;
            _cityPreviewFacade = cityPreviewFacade;
            _gameSession = gameSession;
            _cityFacadeFunc = cityFacadeFunc;
            _eliteSubscriptionFacade = subscriptionFacadeFactory(SubscriptionType.Elite);
        }

        /// <summary>
        /// The setter unsubscribes Clicked from the old array before subscribing the new one, so
        /// models replaced by a rebuild no longer call OnClicked.
        /// </summary>
        private AvatarFrameViewModel[] ViewModels
        {
            get => _viewModels;
            set
            {
                if (_viewModels != null)
                {
                    foreach (var viewModel in _viewModels)
                    {
                        viewModel.Clicked -= OnClicked;
                    }
                }

                _viewModels = value;

                if (_viewModels != null)
                {
                    foreach (var viewModel in _viewModels)
                    {
                        viewModel.Clicked += OnClicked;
                    }
                }
            }
        }

        protected override void OnInitialize()
        {
            _view = _uiFactory.Create<IAvatarFramesTabView>(true);
            _tableModel = CreateTableModel();
        }

        protected override void OnStart()
        {
            _view.TableModel = _tableModel;
            _eliteSubscriptionFacade.SubscriptionActivated += ReloadFrames;
            _eliteSubscriptionFacade.SubscriptionDeactivated += ReloadFrames;
            Canvas.AddChild(_view);
        }

        protected override void OnStop()
        {
            Canvas.RemoveChild(_view);
            _eliteSubscriptionFacade.SubscriptionActivated -= ReloadFrames;
            _eliteSubscriptionFacade.SubscriptionDeactivated -= ReloadFrames;
        }

        protected override void OnDispose()
        {
            // Assigning null unsubscribes every current view model's Clicked handler before the
            // view is disposed.
            ViewModels = null;
            _view.Dispose();
        }

        private void OnClicked(ViewModelBase viewModel)
        {
            ChangeAvatarFrame(viewModel.Id);
        }

        /// <summary>
        /// Builds a fresh model rather than patching the old one, so availability, visibility and
        /// the active flag are all recomputed from the current session data.
        /// </summary>
        private void ReloadFrames()
        {
            _tableModel = CreateTableModel();
            _view.TableModel = _tableModel;
        }

        private void ChangeAvatarFrame(int avatarFrameId)
        {
            // One model ends up active when the id is in the list. An id that is not listed leaves
            // no model active.
            foreach (var viewModel in ViewModels)
            {
                viewModel.IsActive = viewModel.Id == avatarFrameId;
            }

            // The flags were changed in place on the existing models, so the table has to be
            // invalidated to redraw them.
            _tableModel.Invalidate();
            DispatchBubblingEvent(new AvatarFrameChangedEvent(avatarFrameId));
        }

        private TableModel<AvatarFrameViewModel> CreateTableModel()
        {
            // Id 0 is the built-in "None" frame. Adding it to the set makes it available even when
            // the session's frame list lacks it.
            var availableFrames = new HashSet<int>(_gameSession.GameInfo.Frames) { 0 };
            var viewModels = new List<AvatarFrameViewModel>
            {
                new AvatarFrameViewModel
                {
                    Id = 0, Name = "None", ResourcePath = "builtin/features/user_avatar/default_frame.object",
                }
            };

            foreach (var frameDto in _staticDataRepository.Frame.Values.Where(CanShowFrame))
            {
                viewModels.Add(
                    new AvatarFrameViewModel
                    {
                        Id = frameDto.id,
                        Name = frameDto.name,
                        ResourcePath = $"dynamic/features/frames/{frameDto.id}/frame.object",
                    });
            }

            foreach (var viewModel in viewModels)
            {
                viewModel.IsAvailable = availableFrames.Contains(viewModel.Id);
                // If the inventory's FrameId is 0, the built-in "None" entry is the one marked
                // active.
                viewModel.IsActive = viewModel.Id == _gameSession.UserInventory.FrameId;
            }

            // Assigning through the property rewires click handlers before the table model
            // receives the array.
            ViewModels = viewModels.ToArray();

            // The table uses the fixed two rows and sizes the column count from the number of
            // models.
            return new TableModel<AvatarFrameViewModel>(
                AvatarFrameViewModel.TableRows,
                TableParameters.CalculateColumnsCeiling(viewModels.Count, AvatarFrameViewModel.TableRows),
                ViewModels);
        }

        /// <summary>
        /// Checks run in order. A frame the session lists always shows; otherwise a hidden frame
        /// never shows. Any remaining frame shows only if the first city level found that rewards
        /// it belongs to a city that is not hidden and can be launched. A frame that no city level
        /// rewards is not shown.
        /// </summary>
        private bool CanShowFrame(FrameDto dto)
        {
            if (_gameSession.GameInfo.Frames.Contains(dto.id))
            {
                return true;
            }

            if (dto.hidden)
            {
                return false;
            }

            foreach (var cityModel in _citiesRepository.List())
            {
                foreach (var cityLevelInfo in cityModel.CityLevels)
                {
                    if (cityLevelInfo.TryGetReward(RewardType.Frame, out var reward) && reward.ItemId == dto.id)
                    {
                        var cityId = cityModel.Id;
                        // Returns on the first matching reward, so later cities offering the same
                        // frame are never checked.
                        return IsCityVisible(cityId) && IsCityAvailableForUser(cityId);
                    }
                }
            }

            return false;
        }

        private bool IsCityVisible(int cityId)
        {
            return !_cityFacadeFunc(cityId).IsHidden();
        }

        private bool IsCityAvailableForUser(int cityId)
        {
            return _cityPreviewFacade.CanLaunch(cityId);
        }
    }
}
