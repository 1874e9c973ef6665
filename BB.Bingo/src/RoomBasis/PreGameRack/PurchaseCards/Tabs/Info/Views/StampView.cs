/*
 * Shows a lock stamp for a mode according to an AvailabilityModel. Assigning DataModel runs
 * FillStamp at once: an unlocked mode hides the stamp, and any other handled status makes it
 * visible and sends a named event to the stamp_states state machine to pick the matching look.
 * City locks also point a remotely loaded city title node at a per-city path, and level locks
 * write the minimum level into a text node. InitializeComponents resolves the nodes by id, and the
 * constructor already depends on one of them.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Download;
using BB.Bingo.RoomBasis.Bff.Common.Models;
using BB.Features.Inventory.CityTitle.Views;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Tabs.Info.Views
{
    [SceneResource("builtin/bingo/bff", "stamp.object")]
    internal class StampView : UiControl, IStampView
    {
        private readonly RemoteResourceNode<ICityTitleView> _cityNode;

        private AvailabilityModel _dataModel;

        private ButtonNode _stamp_btn;
        private Monosyne.Scene.V3.ControlNode _stamp_states;
        private Monosyne.Scene.V3.ContainerNode _city_title_ph;
        private Monosyne.Scene.V3.SpriteNode _xp_icon;
        private Monosyne.Scene.V3.BitmapTextNode _level_txt;

        /// <summary>
        /// This constructor reads _city_title_ph, so the lookups in InitializeComponents must
        /// already have run when the base constructor returns; otherwise the placeholder would
        /// still be null here.
        /// </summary>
        public StampView(Monosyne.Scene.V3.ContainerNode rootNode, IHierarchicContentManager contentManager, IRemoteResourceLoader loader)
            : base(rootNode, contentManager)
        {
            // The title node copies the placeholder's bounds and stretches uniformly, so every
            // loaded city title fits the same box.
            _cityNode = new RemoteResourceNode<ICityTitleView>(Game, loader, true)
            {
                BoundingRect = _city_title_ph.BoundingRect,
                StretchMode = Monosyne.Renderers.StretchMode.Uniform
            };
            _city_title_ph.AddChild(_cityNode);
        }

        /// <summary>
        /// The setter re-applies the stamp on every assignment, even when the same model is
        /// assigned again.
        /// </summary>
        public AvailabilityModel DataModel
        {
            get => _dataModel;
            set
            {
                _dataModel = value;
                FillStamp(_dataModel);
            }
        }

        /// <summary>
        /// For example, an UnlockAtCityId of 7 gives "dynamic/bingo/city_7/title/title.object".
        /// </summary>
        private static string GetCityPath(AvailabilityModel model) =>
            $"dynamic/bingo/city_{model.UnlockAtCityId}/title/title.object";

        private void FillStamp(AvailabilityModel model)
        {
            // Any status without a case here leaves both the visibility and the stamp state as
            // they were.
            switch (model.Status)
            {
                case ModeAvailabilityStatus.Unlocked:
                    Content.Visible = false;
                    break;

                case ModeAvailabilityStatus.ComingSoonLock:
                    Content.Visible = true;
                    Stamp_states_ComingSoon();
                    break;

                // Both city cases load the same title path and differ only in the state event they
                // send.
                case ModeAvailabilityStatus.CityLock:
                    Content.Visible = true;
                    _cityNode.Path = GetCityPath(model);
                    Stamp_states_City();
                    break;

                case ModeAvailabilityStatus.CityLockAvailable:
                    Content.Visible = true;
                    _cityNode.Path = GetCityPath(model);
                    Stamp_states_CityAvailable();
                    break;

                // The minimum level is shown as a plain integer; a MinUserLevel of 12 displays
                // "12".
                case ModeAvailabilityStatus.UserLevelLock:
                    Content.Visible = true;

                    Stamp_states_Level();
                    _level_txt.SetText(model.MinUserLevel.ToString());
                    break;
            }
        }

        /// <summary>
        /// Each state helper comes in two forms. The synchronous one fires the event directly on
        /// the node's state machine, and the _Async one sends it through SendEventAsync and returns
        /// that task.
        /// </summary>
        private void Stamp_btn_Up()
        {
            _stamp_btn.StateMachine.SendEvent("up");
        }

        private Task Stamp_btn_Up_Async()
        {
            return SendEventAsync(_stamp_btn, "up");
        }

        private void Stamp_states_ComingSoon()
        {
            _stamp_states.StateMachine.SendEvent("coming_soon");
        }

        private Task Stamp_states_ComingSoon_Async()
        {
            return SendEventAsync(_stamp_states, "coming_soon");
        }

        private void Stamp_states_City()
        {
            _stamp_states.StateMachine.SendEvent("city");
        }

        private Task Stamp_states_City_Async()
        {
            return SendEventAsync(_stamp_states, "city");
        }

        private void Stamp_states_CityAvailable()
        {
            _stamp_states.StateMachine.SendEvent("city_available");
        }

        private Task Stamp_states_CityAvailable_Async()
        {
            return SendEventAsync(_stamp_states, "city_available");
        }

        private void Stamp_states_Level()
        {
            _stamp_states.StateMachine.SendEvent("level");
        }

        private Task Stamp_states_Level_Async()
        {
            return SendEventAsync(_stamp_states, "level");
        }

        /// <summary>
        /// Lookups are chained: stamp_btn comes from the root, stamp_states from inside it, and the
        /// remaining nodes from inside stamp_states, so each lookup depends on the one before it.
        /// </summary>
        protected override void InitializeComponents()
        {
            _stamp_btn = _rootNode.FindById<ButtonNode>("stamp_btn");
            _stamp_states = _stamp_btn.FindById<Monosyne.Scene.V3.ControlNode>("stamp_states");
            _city_title_ph = _stamp_states.FindById<Monosyne.Scene.V3.ContainerNode>("city_title_ph");
            _xp_icon = _stamp_states.FindById<Monosyne.Scene.V3.SpriteNode>("xp_icon");
            _level_txt = _stamp_states.FindById<Monosyne.Scene.V3.BitmapTextNode>("level_txt");
            base.InitializeComponents();
        }
    }
}
