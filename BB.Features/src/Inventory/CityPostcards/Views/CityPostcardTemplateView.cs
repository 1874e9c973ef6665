/*
 * Renders one city postcard cell from a CityPostcardViewModel: the remote card image, stars, tier
 * magnifier, progress bar and label, banners and lock. InitializeComponents resolves the scene
 * nodes, and the constructor then lifts four of them out of the card button into a separately
 * ordered layer list. SetData fills every part and subscribes to the model's change events, and
 * those events redraw only the affected parts. Visual states are set by sending named events to
 * node state machines through small helper methods. One instance can be rebound to another model,
 * so each SetData and OnDispose first drop the previous model's subscriptions.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Inventory.CityPostcards.Models;
using BB.Features.Resources.Remote;
using BB.Features.Stars.Views;
using BB.MonosyneExt;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.MVC;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;
using ButtonNode = Monosyne.Scene.V3.Widgets.ButtonNode;

namespace BB.Features.Inventory.CityPostcards.Views
{
    /// <summary>
    /// Built from the city_card_template object in the inventory scene package; CityPostcardsView
    /// keeps instances in a pool and rebinds them through SetData.
    /// </summary>
    [SceneResource("builtin/features/inventory/inventory", "city_card_template.object")]
    public sealed class CityPostcardTemplateView : UiControl, ICityPostcardTemplateView
    {
        /// <summary>
        /// These are the fixed label texts for the locked, complete and early-access-locked cases,
        /// plus the collected/total format used in every other case.
        /// </summary>
        private const string Locked = "Locked";
        private const string Complete = "Complete";
        private const string EliteOnly = "ELITE ONLY";
        private const string ProgressFormat = "{0}/{1}";

        /// <summary>
        /// The five layer nodes, in draw order, that Views returns.
        /// </summary>
        private readonly IReadOnlyList<AbstractNode> _views;
        private readonly RemoteResourceNode<RemoteResourceContentView> _remoteResourceNode;
        private CityPostcardViewModel _viewModel;
        private IStarsView _starsView;

        private ButtonNode _cards_asset;
        private ControlNode _lock;
        private ColorCorrectionNode _bg;
        private ColorCorrectionNode _cards_placeholder;
        private ControlNode _progress_container;
        private ControlNode _banners;
        private ContainerNode _stars_placeholder;
        private SoundNode _mc_sfxButtonSound;
        private ProgressBarNode _progress_asset;
        private NinePatchNode _progress;
        private BitmapTextNode _text_progress;
        private ControlNode _magnifier_type;
        private ControlNode _magnifier;
        private BitmapTextNode _txt_num;

        /// <summary>
        /// The node fields used here are assigned only in InitializeComponents, so that method has
        /// to run before this body.
        /// </summary>
        public CityPostcardTemplateView(ContainerNode rootNode, IHierarchicContentManager contentManager, IRemoteResourceLoader remoteResourceLoader,
            IUiFactory uiFactory) : base(rootNode, contentManager)
        {
            // Each of these nodes is taken out from under the card button while keeping its
            // on-screen position, so it can be drawn as its own layer.
            _cards_placeholder.RemoveFromParentSavingPosition();
            _bg.RemoveFromParentSavingPosition();
            _banners.RemoveFromParentSavingPosition();
            _stars_placeholder.RemoveFromParentSavingPosition();
            // The draw order stacks the background first, then the card image, the banners, the
            // remaining root, and the stars on top.
            _bg.DrawOrder = 0;
            _cards_placeholder.DrawOrder = 1;
            _banners.DrawOrder = 2;
            _rootNode.DrawOrder = 3;
            _stars_placeholder.DrawOrder = 4;

            _views = new AbstractNode[] {_bg, _cards_placeholder, _banners, _rootNode, _stars_placeholder};

            // The remote card image is a child of the card placeholder, so it is drawn at that
            // layer's order.
            _remoteResourceNode = new RemoteResourceNode<RemoteResourceContentView>(Game, remoteResourceLoader, true);
            _cards_placeholder.AddChild(_remoteResourceNode);

            // Created once per view and kept across rebinds; SetStars only refills it.
            _starsView = uiFactory.Create<IStarsView>(true);
            _stars_placeholder.AddChild(_starsView);

            // Forwards clicks to whichever model was last passed to SetData.
            _cards_asset.Clicked += () => { _viewModel.DoClick(); };
        }

        /// <summary>
        /// Rebinds the view to model. The old model's events are dropped first, so a reused view
        /// stops reacting to a card it no longer shows. Next, the image path, stars, tier icon,
        /// progress and availability are applied. The new events are hooked last, so change
        /// handlers run only after the view is fully set.
        /// </summary>
        public void SetData(CityPostcardViewModel model, int tag = 0)
        {
            if (_remoteResourceNode == null)
            {
                throw new System.InvalidOperationException("RemoteResourceLoader should be set first");
            }

            UnsubscribeFromViewModelEvents();

            _viewModel = model;

            _remoteResourceNode.Path = _viewModel.ResourcePath;
            _remoteResourceNode.SetIdIfEmpty("city_id", model.Id);

            SetStars(_viewModel);
            SetTierIcon(_viewModel);
            SetProgress(_viewModel);

            SetAvailability(_viewModel.Availability);

            _viewModel.AvailabilityChanged += OnAvailabilityChanged;
            _viewModel.StarsProgressChanged += OnStarsProgressChanged;
        }

        /// <summary>
        /// Fills the stars view and scales it to the placeholder before unhiding the placeholder;
        /// without StarsProgress the placeholder is just hidden.
        /// </summary>
        private void SetStars(CityPostcardViewModel viewModel)
        {
            if (viewModel.StarsVisible)
            {
                _starsView.SetInfo(viewModel.StarsProgress);
                _starsView.Scale(_stars_placeholder);

                _stars_placeholder.Hidden = false;
            }
            else
            {
                _stars_placeholder.Hidden = true;
            }
        }

        /// <summary>
        /// Exposes the five separately ordered layer nodes instead of a single root.
        /// </summary>
        public IReadOnlyList<GameComponent> Views => _views;

        /// <summary>
        /// Hides the base ItemSize and measures the content's bounding rectangle each time it is
        /// read.
        /// </summary>
        public new Size ItemSize => Content.BoundingRect.Size();

        /// <summary>
        /// A write-only shortcut for setting the progress label text.
        /// </summary>
        private string ProgressText
        {
            set { _text_progress.SetText(value); }
        }

        /// <summary>
        /// Progress is refreshed as well, because SetProgress chooses its text and bar by
        /// Availability.
        /// </summary>
        private void OnAvailabilityChanged()
        {
            SetProgress(_viewModel);
            SetAvailability(_viewModel.Availability);
        }

        /// <summary>
        /// Shows or hides the stars to match the new value, and refreshes the progress along with
        /// them.
        /// </summary>
        private void OnStarsProgressChanged()
        {
            SetStars(_viewModel);
            SetProgress(_viewModel);
        }

        /// <summary>
        /// The four layers detached in the constructor are disposed here one by one. The stars view
        /// is taken out of its placeholder before that placeholder is disposed.
        /// </summary>
        protected override void OnDispose()
        {
            UnsubscribeFromViewModelEvents();

            _bg.Dispose();
            _stars_placeholder.RemoveChild(_starsView);
            _stars_placeholder.Dispose();
            _cards_placeholder.Dispose();
            _banners.Dispose();

            base.OnDispose();
        }

        /// <summary>
        /// Does nothing before the first SetData, when no model is set yet.
        /// </summary>
        private void UnsubscribeFromViewModelEvents()
        {
            if (_viewModel != null)
            {
                _viewModel.AvailabilityChanged -= OnAvailabilityChanged;
                _viewModel.StarsProgressChanged -= OnStarsProgressChanged;
            }
        }

        /// <summary>
        /// Only Card and Puzzle collections touch the magnifier and progress container; any other
        /// CollectionType leaves them in the state from the previous binding.
        /// </summary>
        private void SetTierIcon(CityPostcardViewModel viewModel)
        {
            switch (viewModel.CollectionType)
            {
                case City.Models.CollectionType.Card:
                    SetCollectionCardTierIcon(viewModel);
                    break;

                case City.Models.CollectionType.Puzzle:
                    SetCollectionPuzzleTierIcon(viewModel);
                    break;
            }
        }

        /// <summary>
        /// Without IsTierIconAvailable, the magnifier is hidden and the progress container returns
        /// to default. Otherwise the card magnifier style is chosen and the container is sent to
        /// its shiffed state.
        /// </summary>
        private void SetCollectionCardTierIcon(CityPostcardViewModel viewModel)
        {
            if (viewModel.IsTierIconAvailable)
            {
                Magnifier_type_Card();
                Progress_container_Shiffed();

                // More than one completion shows the gold_plus magnifier with the completion
                // count, instead of a tier colour.
                if (viewModel.Tier.GetCompleteCount() > 1)
                {
                    SetRecompleteTierIcon(viewModel.Tier);
                }
                else
                {
                    // The shown tier is Number while in recomplete state and Number - 1 otherwise.
                    // For example, Number 3 outside recomplete gives 2, which is silver. Only 0 to
                    // 3 are mapped, so any other value leaves the magnifier unchanged.
                    var visibleTierNumber = viewModel.Tier.IsInRecompleteState() ? viewModel.Tier.Number : viewModel.Tier.Number - 1;
                    switch (visibleTierNumber)
                    {
                        case 0:
                            Magnifier_White();
                            break;

                        case 1:
                            Magnifier_Bronze();
                            break;

                        case 2:
                            Magnifier_Silver();
                            break;

                        case 3:
                            Magnifier_Gold();
                            break;
                    }
                }
            }
            else
            {
                Progress_container_Default();
                Magnifier_Hide();
            }
        }

        /// <summary>
        /// Follows the same rules as the card version, but uses the puzzle magnifier style and adds
        /// a fifth step, where visible tier 4 shows diamond.
        /// </summary>
        private void SetCollectionPuzzleTierIcon(CityPostcardViewModel viewModel)
        {
            if (viewModel.IsTierIconAvailable)
            {
                Magnifier_type_Puzzle();
                Progress_container_Shiffed();

                if (viewModel.Tier.GetCompleteCount() > 1)
                {
                    SetRecompleteTierIcon(viewModel.Tier);
                }
                else
                {
                    var visibleTierNumber = viewModel.Tier.IsInRecompleteState() ? viewModel.Tier.Number : viewModel.Tier.Number - 1;
                    switch (visibleTierNumber)
                    {
                        case 0:
                            Magnifier_White();
                            break;

                        case 1:
                            Magnifier_Bronze();
                            break;

                        case 2:
                            Magnifier_Silver();
                            break;

                        case 3:
                            Magnifier_Gold();
                            break;

                        case 4:
                            Magnifier_Diamond();
                            break;
                    }
                }
            }
            else
            {
                Progress_container_Default();
                Magnifier_Hide();
            }
        }

        /// <summary>
        /// Writes the completion count into the magnifier's number text under the gold_plus state.
        /// </summary>
        private void SetRecompleteTierIcon(City.Tiers.ITier tier)
        {
            Magnifier_GoldPlus();
            _txt_num.SetText(tier.GetCompleteCount().ToCommaSeparatedString());
        }

        /// <summary>
        /// Sets the card button, banner and lock states from availability. Only LevelLocked and
        /// EarlyAccessLocked show the lock. The card button gets locked for LevelLocked, up1 for
        /// EarlyAccessLocked and up for the rest. Unlisted values change nothing.
        /// </summary>
        private void SetAvailability(CityAvailabilityType availability)
        {
            switch (availability)
            {
                case CityAvailabilityType.LevelOpened:
                    Cards_asset_Up();
                    Banners_Default();
                    Lock_Hide();
                    break;

                case CityAvailabilityType.LevelLocked:
                    Cards_asset_Locked();
                    Banners_Default();
                    Lock_ShowLock();
                    break;

                case CityAvailabilityType.EarlyAccessLocked:
                    Cards_asset_Up1();
                    Banners_EarlyAccess();
                    Lock_ShowLock();
                    break;

                case CityAvailabilityType.EarlyAccessUnlocked:
                    Cards_asset_Up();
                    Banners_EarlyAccess();
                    Lock_Hide();
                    break;

                case CityAvailabilityType.Elite:
                    Cards_asset_Up();
                    Banners_Elite();
                    Lock_Hide();
                    break;
            }
        }

        /// <summary>
        /// LevelLocked and EarlyAccessLocked replace the tier progress with fixed text.
        /// LevelOpened, EarlyAccessUnlocked, Elite and any other value show the tier's collection
        /// progress.
        /// </summary>
        private void SetProgress(CityPostcardViewModel viewModel)
        {
            switch (viewModel.Availability)
            {
                case CityAvailabilityType.LevelLocked:
                    SetLevelLockedProgress();
                    break;

                case CityAvailabilityType.EarlyAccessLocked:
                    SetEliteOnlyProgress();
                    break;

                default:
                    SetTierProgress(viewModel.Tier);
                    break;
            }
        }

        /// <summary>
        /// A level-locked card shows Locked with the bar at its minimum, while the early-access
        /// case below fills the bar to its maximum with ELITE ONLY.
        /// </summary>
        private void SetLevelLockedProgress()
        {
            ProgressText = Locked;
            _progress_asset.Numeric.Value = _progress_asset.Numeric.Min;
        }

        private void SetEliteOnlyProgress()
        {
            ProgressText = EliteOnly;
            _progress_asset.Numeric.Value = _progress_asset.Numeric.Max;
        }

        /// <summary>
        /// A completed collection, or a tier in recomplete state, reads Complete with a full bar.
        /// Otherwise the label shows collected/total and the bar gets their ratio.
        /// </summary>
        private void SetTierProgress(City.Tiers.ITier tier)
        {
            var progress = tier.GetCollectionProgress();
            if (progress.IsCompleted || tier.IsInRecompleteState())
            {
                ProgressText = Complete;
                _progress_asset.Numeric.Value = _progress_asset.Numeric.Max;
            }
            else
            {
                var total = progress.TotalCount;
                var collected = progress.CollectedCount;
                ProgressText = string.Format(ProgressFormat, collected, total);
                // The float cast avoids integer division: 3 collected of 8 gives the label "3/8"
                // and the value 0.375, not 0.
                _progress_asset.Numeric.Value = (float) collected / total;
            }
        }

        /// <summary>
        /// Each helper below sends one named event to a node's state machine. Each _Async twin
        /// passes the same node and event to SendEventAsync and returns its Task.
        /// </summary>
        private void Cards_asset_Locked()
        {
            _cards_asset.StateMachine.SendEvent("locked");
        }

        private Task Cards_asset_Locked_Async()
        {
            return SendEventAsync(_cards_asset, "locked");
        }

        private void Cards_asset_Up()
        {
            _cards_asset.StateMachine.SendEvent("up");
        }

        private Task Cards_asset_Up_Async()
        {
            return SendEventAsync(_cards_asset, "up");
        }

        private void Cards_asset_Up1()
        {
            _cards_asset.StateMachine.SendEvent("up1");
        }

        private Task Cards_asset_Up1_Async()
        {
            return SendEventAsync(_cards_asset, "up1");
        }

        private void Progress_container_Default()
        {
            _progress_container.StateMachine.SendEvent("default");
        }

        private Task Progress_container_Default_Async()
        {
            return SendEventAsync(_progress_container, "default");
        }

        private void Progress_container_Shiffed()
        {
            _progress_container.StateMachine.SendEvent("shiffed");
        }

        private Task Progress_container_Shiffed_Async()
        {
            return SendEventAsync(_progress_container, "shiffed");
        }

        private void Magnifier_type_Card()
        {
            _magnifier_type.StateMachine.SendEvent("card");
        }

        private Task Magnifier_type_Card_Async()
        {
            return SendEventAsync(_magnifier_type, "card");
        }

        private void Magnifier_type_Puzzle()
        {
            _magnifier_type.StateMachine.SendEvent("puzzle");
        }

        private Task Magnifier_type_Puzzle_Async()
        {
            return SendEventAsync(_magnifier_type, "puzzle");
        }

        private void Magnifier_Hide()
        {
            _magnifier.StateMachine.SendEvent("hide");
        }

        private Task Magnifier_Hide_Async()
        {
            return SendEventAsync(_magnifier, "hide");
        }

        private void Magnifier_White()
        {
            _magnifier.StateMachine.SendEvent("white");
        }

        private Task Magnifier_White_Async()
        {
            return SendEventAsync(_magnifier, "white");
        }

        private void Magnifier_Bronze()
        {
            _magnifier.StateMachine.SendEvent("bronze");
        }

        private Task Magnifier_Bronze_Async()
        {
            return SendEventAsync(_magnifier, "bronze");
        }

        private void Magnifier_Silver()
        {
            _magnifier.StateMachine.SendEvent("silver");
        }

        private Task Magnifier_Silver_Async()
        {
            return SendEventAsync(_magnifier, "silver");
        }

        private void Magnifier_Gold()
        {
            _magnifier.StateMachine.SendEvent("gold");
        }

        private Task Magnifier_Gold_Async()
        {
            return SendEventAsync(_magnifier, "gold");
        }

        private void Magnifier_Diamond()
        {
            _magnifier.StateMachine.SendEvent("diamond");
        }

        private Task Magnifier_Diamond_Async()
        {
            return SendEventAsync(_magnifier, "diamond");
        }

        private void Magnifier_GoldPlus()
        {
            _magnifier.StateMachine.SendEvent("gold_plus");
        }

        private Task Magnifier_GoldPlus_Async()
        {
            return SendEventAsync(_magnifier, "gold_plus");
        }

        private void Banners_Default()
        {
            _banners.StateMachine.SendEvent("default");
        }

        private Task Banners_Default_Async()
        {
            return SendEventAsync(_banners, "default");
        }

        private void Banners_Elite()
        {
            _banners.StateMachine.SendEvent("elite");
        }

        private Task Banners_Elite_Async()
        {
            return SendEventAsync(_banners, "elite");
        }

        private void Banners_EarlyAccess()
        {
            _banners.StateMachine.SendEvent("early_access");
        }

        private Task Banners_EarlyAccess_Async()
        {
            return SendEventAsync(_banners, "early_access");
        }

        private void Lock_ShowLock()
        {
            _lock.StateMachine.SendEvent("show_lock");
        }

        private Task Lock_ShowLock_Async()
        {
            return SendEventAsync(_lock, "show_lock");
        }

        private void Lock_Hide()
        {
            _lock.StateMachine.SendEvent("hide");
        }

        private Task Lock_Hide_Async()
        {
            return SendEventAsync(_lock, "hide");
        }

        /// <summary>
        /// Looks up the scene nodes by id, each under a node found earlier, so the order of these
        /// lines matters. The root holds cards_asset and lock. cards_asset holds the layers, the
        /// sound and progress_container. The progress bar holds the label and the magnifier chain
        /// down to txt_num.
        /// </summary>
        protected override void InitializeComponents()
        {
            _cards_asset = _rootNode.FindById<ButtonNode>("cards_asset");
            _lock = _rootNode.FindById<ControlNode>("lock");
            _bg = _cards_asset.FindById<ColorCorrectionNode>("bg");
            _cards_placeholder = _cards_asset.FindById<ColorCorrectionNode>("cards_placeholder");
            _progress_container = _cards_asset.FindById<ControlNode>("progress_container");
            _banners = _cards_asset.FindById<ControlNode>("banners");
            _stars_placeholder = _cards_asset.FindById<ContainerNode>("stars_placeholder");
            _mc_sfxButtonSound = _cards_asset.FindById<SoundNode>("mc_sfxButtonSound");
            _progress_asset = _progress_container.FindById<ProgressBarNode>("progress_asset");
            _progress = _progress_asset.FindById<NinePatchNode>("progress");
            _text_progress = _progress_asset.FindById<BitmapTextNode>("text_progress");
            _magnifier_type = _progress_asset.FindById<ControlNode>("magnifier_type");
            _magnifier = _magnifier_type.FindById<ControlNode>("magnifier");
            _txt_num = _magnifier.FindById<BitmapTextNode>("txt_num");

            base.InitializeComponents();
        }
    }
}
