/*
 * Draws one city postcard in a scrolling inventory list and is rebound to another city each time
 * the pool reuses it. InitializeComponents looks up the scene nodes. The constructor then detaches
 * the background and image into their own draw layers, which it exposes through Views. SetData
 * stores the view model and sets the image path. It then sets the indicator and tier state
 * machines and the counter text right away, waits for the stars view, and last applies the locked
 * tint and button state. Both the click handler and the later steps read the current _viewModel
 * field, so each one acts on whichever model was bound most recently.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.City.Models;
using BB.Features.Passport.Popups.Inventory.CityPostcards.Models;
using BB.Features.Resources.Remote;
using BB.Features.Stars.Views;
using BB.MonosyneExt;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Components;
using Monosyne.Fsm;
using Monosyne.MVC;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Features.Passport.Popups.Inventory.CityPostcards.Views
{
    /// <summary>
    /// Pooled scroll item; SetData rebinds it to a different city each time it is reused.
    /// </summary>
    [SceneResource("external/features/passport/inventory", "city_card_template.object")]
    public class CityPostcardTemplateView : UiControl, IDataView<CityPostcardViewModel>
    {
        /// <summary>
        /// The three layers ordered by draw order: background, image, then the rest of the card.
        /// </summary>
        public IReadOnlyList<GameComponent> Views { get; }
        /// <summary>
        /// Measured from the bounding rectangle of the current content, so it follows the
        /// template's layout.
        /// </summary>
        public Size ItemSize => this.Content.BoundingRect.Size();

        /// <summary>
        /// Loads the city image into the image layer, and its Path is replaced on every SetData.
        /// </summary>
        private readonly RemoteResourceNode<RemoteResourceContentView> _remoteResourceNode;
        private IStarsView _starsView;
        /// <summary>
        /// Counts stars requests so that a stars view which finishes after a newer SetData can be
        /// recognised and thrown away.
        /// </summary>
        private int _starsRequest;
        private CityPostcardViewModel _viewModel;
        private ButtonNode _button_scene;
        private NinePatchNode _white_back;
        private ContainerNode _placeholder;
        private ControlNode _indicator;
        private ContainerNode _stars_placeholder;
        private BitmapTextNode _indicator_indicator;
        private ControlNode _foto_indicator;
        private BitmapTextNode _foto_indicator_indicator;
        /// <summary>
        /// The grey tint used to mark a locked card.
        /// </summary>
        private static readonly Color OverlayColor = new Color((byte)147, (byte)147, (byte)147);

        public CityPostcardTemplateView(ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager, IRemoteResourceLoader remoteResourceLoader) : base(rootNode, contentManager)
        {
            // Background and image are detached from the button while keeping their position and
            // drawn as separate layers in the order given below: back, image, then the rest of the
            // card.
            _white_back.RemoveFromParentSavingPosition();
            _placeholder.RemoveFromParentSavingPosition();

            _white_back.DrawOrder = 0;
            _placeholder.DrawOrder = 1;
            _rootNode.DrawOrder = 2;

            Views = new GameComponent[] { _white_back, _placeholder, _rootNode };

            // Added under the image placeholder so the loaded picture is drawn in the image layer.
            _remoteResourceNode = new RemoteResourceNode<RemoteResourceContentView>(Game, remoteResourceLoader, true);
            _placeholder.AddChild(_remoteResourceNode);

            // A click goes to whichever view model is bound at that moment.
            _button_scene.Clicked += () => { _viewModel.DoClick(); };
        }

        /// <summary>
        /// This is async void, so callers cannot await it; UpdateEnabled runs only after the stars
        /// view has been created.
        /// </summary>
        public async void SetData(CityPostcardViewModel model, int tag = 0)
        {
            if (_remoteResourceNode == null)
            {
                throw new InvalidOperationException("RemoteResourceNode should be initialized first");
            }
            _viewModel = model;
            // Assigning a new path switches the picture to the newly bound city.
            _remoteResourceNode.Path = _viewModel.ResourcePath;

            // These three steps run synchronously, before the first await, so the indicators
            // change as soon as SetData is called.
            UpdateAvailability();
            UpdateIndicator();
            UpdateTierIndicator();
            await UpdateStarsAsync();
            // This reads _viewModel again after the await, so if a newer model was bound in the
            // meantime, the tint follows that newer model.
            UpdateEnabled();
        }

        protected override void OnDispose()
        {
            // These nodes were detached from the button in the constructor, so they are disposed
            // here on their own.
            _white_back.Dispose();
            _placeholder.Dispose();
        }

        private async Task UpdateStarsAsync()
        {
            // Disposes the previous stars view first, so reusing the view does not stack star
            // widgets.
            _stars_placeholder.RemoveChild(_starsView, ComponentRemoveMode.Dispose);
            _starsView = null;
            // For example, if call A takes request 1 and call B then takes request 2, A's view
            // comes back and sees 1 ≠ 2, so it is disposed while B's view stays.
            var request = ++_starsRequest;

            // If the model does not support stars, the placeholder stays empty because the old
            // view was already removed.
            if (_viewModel.SupportsStars)
            {
                var starsView = await _viewModel.CreateStarsViewAsync();
                if (request != _starsRequest)
                {
                    // The created view may be null, so it is disposed only if it exists.
                    starsView?.Dispose();
                    return;
                }
                _starsView = starsView;
                _stars_placeholder.AddChild(_starsView);
            }
        }

        private void UpdateAvailability()
        {
            // Each availability value sends exactly one event to the indicator state machine, and
            // any unknown value throws.
            switch (_viewModel.Availability)
            {
                case CityAvailabilityType.Opened:
                    Indicator_Indicator();
                    break;
                case CityAvailabilityType.Locked:
                    Indicator_Lock();
                    break;
                case CityAvailabilityType.EliteOpened:
                // Both elite states share one indicator; their difference shows only through
                // Locked checks elsewhere.
                case CityAvailabilityType.EliteLocked:
                    Indicator_Elete();
                    break;
                case CityAvailabilityType.Complited:
                    Indicator_Complete();
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(_viewModel.Availability), _viewModel.Availability, null);
            }
        }

        private void UpdateIndicator()
        {
            // Shows completed items over the total, for example 3 completed of 10 gives "3/10".
            _indicator_indicator.SetText($"{_viewModel.CompletedCollectionItemsCount}/{_viewModel.CollectionItemsCount}");
        }

        private void UpdateTierIndicator()
        {
            // A city without a tier puts the photo badge into its default state, whatever CityTier
            // holds.
            if (_viewModel.HasCityTier)
            {
                switch (_viewModel.CityTier)
                {
                    case CityTier.None:
                        Foto_indicator_White();
                        break;
                    case CityTier.Bronze:
                        Foto_indicator_Bronze();
                        break;
                    case CityTier.Silver:
                        Foto_indicator_Silver();
                        break;
                    case CityTier.Gold:
                        Foto_indicator_Gold();
                        break;
                    case CityTier.GoldPlus:
                        Foto_indicator_GoldPlus();
                        // Only the GoldPlus tier shows a count in the badge.
                        _foto_indicator_indicator.SetText(_viewModel.GoldPassedCount.ToString());
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(_viewModel.CityTier), _viewModel.CityTier, null);
                }
            }
            else
            {
                Foto_indicator_Default();
            }
        }

        private void UpdateEnabled()
        {
            // Only Locked greys out the card and disables it; EliteLocked stays clickable.
            var isLocked = _viewModel.Availability == CityAvailabilityType.Locked;
            SetOverlay(_white_back, isLocked);
            SetOverlay(_placeholder, isLocked);
            SetOverlay(_rootNode, isLocked);
            _button_scene.Disabled = isLocked;
        }

        /// <summary>
        /// Tints the node grey while locked and restores white otherwise, so a reused card never
        /// keeps a stale tint.
        /// </summary>
        private static void SetOverlay(AbstractNode node, bool isShown)
        {
            // True gives the grey 147,147,147 colour and false gives white, so calling this on
            // every rebind clears a tint left from an earlier city.
            Color color = isShown ? OverlayColor : Color.White;
            node.TransformModel.Color = color;
        }

        /// <summary>
        /// These helpers each send one fixed event name to a node's state machine; the _Async
        /// versions return the task from SendEventAsync instead.
        /// </summary>
        private void Button_scene_Up()
        {
            _button_scene.StateMachine.SendEvent("up");
        }

        private Task Button_scene_Up_Async()
        {
            return SendEventAsync(_button_scene, "up");
        }

        private void Button_scene_Dis()
        {
            _button_scene.StateMachine.SendEvent("dis");
        }

        private Task Button_scene_Dis_Async()
        {
            return SendEventAsync(_button_scene, "dis");
        }

        private void Indicator_Indicator()
        {
            _indicator.StateMachine.SendEvent("indicator");
        }

        private Task Indicator_Indicator_Async()
        {
            return SendEventAsync(_indicator, "indicator");
        }

        private void Indicator_Complete()
        {
            _indicator.StateMachine.SendEvent("complete");
        }

        private Task Indicator_Complete_Async()
        {
            return SendEventAsync(_indicator, "complete");
        }

        private void Indicator_Lock()
        {
            _indicator.StateMachine.SendEvent("lock");
        }

        private Task Indicator_Lock_Async()
        {
            return SendEventAsync(_indicator, "lock");
        }

        private void Indicator_Elete()
        {
            _indicator.StateMachine.SendEvent("elete");
        }

        private Task Indicator_Elete_Async()
        {
            return SendEventAsync(_indicator, "elete");
        }

        private void Foto_indicator_Default()
        {
            _foto_indicator.StateMachine.SendEvent("default");
        }

        private Task Foto_indicator_Default_Async()
        {
            return SendEventAsync(_foto_indicator, "default");
        }

        private void Foto_indicator_White()
        {
            _foto_indicator.StateMachine.SendEvent("white");
        }

        private Task Foto_indicator_White_Async()
        {
            return SendEventAsync(_foto_indicator, "white");
        }

        private void Foto_indicator_Silver()
        {
            _foto_indicator.StateMachine.SendEvent("silver");
        }

        private Task Foto_indicator_Silver_Async()
        {
            return SendEventAsync(_foto_indicator, "silver");
        }

        private void Foto_indicator_Bronze()
        {
            _foto_indicator.StateMachine.SendEvent("bronze");
        }

        private Task Foto_indicator_Bronze_Async()
        {
            return SendEventAsync(_foto_indicator, "bronze");
        }

        private void Foto_indicator_Gold()
        {
            _foto_indicator.StateMachine.SendEvent("gold");
        }

        private Task Foto_indicator_Gold_Async()
        {
            return SendEventAsync(_foto_indicator, "gold");
        }

        private void Foto_indicator_GoldPlus()
        {
            _foto_indicator.StateMachine.SendEvent("gold_plus");
        }

        private Task Foto_indicator_GoldPlus_Async()
        {
            return SendEventAsync(_foto_indicator, "gold_plus");
        }

        /// <summary>
        /// Finds the scene nodes by id, walking down from the button, and only then runs the base
        /// initialisation.
        /// </summary>
        protected override void InitializeComponents()
        {
            _button_scene = _rootNode.FindById<ButtonNode>("button_scene");
            // These are looked up under the button before the constructor detaches them, which is
            // why the constructor can use them.
            _white_back = _button_scene.FindById<NinePatchNode>("white_back");
            _placeholder = _button_scene.FindById<ContainerNode>("placeholder");
            _indicator = _button_scene.FindById<ControlNode>("indicator");
            _stars_placeholder = _button_scene.FindById<ContainerNode>("stars_placeholder");
            // The two text nodes share the id "indicator" but are searched under different
            // parents, which is how each lookup picks the right one.
            _indicator_indicator = _indicator.FindById<BitmapTextNode>("indicator");
            _foto_indicator = _indicator.FindById<ControlNode>("foto_indicator");
            _foto_indicator_indicator = _foto_indicator.FindById<BitmapTextNode>("indicator");
            base.InitializeComponents();
        }
    }
}
