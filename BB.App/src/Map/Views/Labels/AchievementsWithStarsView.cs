/*
 * Drives the achievements label that adds a row of stars and a key marker. Like the plain label,
 * it sets the collected counter, tier glass and remote decoration; it also fills stars gold or
 * gray and plays appearance, completion and per-star animations. Stars are held in _starHolder,
 * built once in the constructor, and the animation methods address them by 1-based star number.
 * The Completed setter moves the container to a static state and records the flag that
 * ShowAppearanceAnimationAsync later reads, so it should be set before the appearance animation
 * runs. Synchronous changes go through state-machine events or ToState, while the Show...Async
 * methods return tasks that callers can await and cancel.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.City.Models;
using BB.Features.Decoration;
using BB.Features.Resources.Remote;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Scene.Components;
using Monosyne.Utils;
using PackageAttributes;
using TimeSpan = System.TimeSpan;

namespace BB.App.Map.Views.Labels
{
    [SceneResourceAttribute("builtin/hud/map", "achievements_with_stars.object")]
    public class AchievementsWithStarsView : UiControl, IAchievementsWithStarsView
    {
        /// <summary>
        /// State names shared by the star holders and the container. The same strings are sent as
        /// state-machine events in the region below, so they have to match the states defined in
        /// the scene resource.
        /// </summary>
        private const string StarAnimCompleteState = "star_anim_1st";
        private const string StarAnimFinalState = "star_anim_3rd";
        private const string StarAnimKeyState = "star_anim_key";
		private const string StarGrayState = "star_gray";
        private const string StarGoldState = "star_gold";
        private const string AchievementsAppearState = "achiv_show";
        private const string AchievementsAppearCompletedState = "achiv_show_complete";
        private const string AchievementsCompletedState = "achiv_complete_anim";

        public string Placeholder => "achievements_placeholder";

        /// <summary>
        /// Write-only: true sends show_key and false sends hide_key to the key node, and the value
        /// itself is not stored.
        /// </summary>
        public bool UnlockKeyVisible {
            set {
                if (value) {
                    Key_ShowKey();
                } else {
                    Key_HideKey();
                }
            }
        }

        private readonly RemoteResourceNode<RemoteResourceContentView> _decorationRemoteNode;
        /// <summary>
        /// Star nodes found by the star_no{0} id pattern starting at 1, so index 0 holds star 1;
        /// every public star method indexes into this array.
        /// </summary>
        private readonly IControlComponentHolder[] _starHolder;

        /// <summary>
        /// Backing flag read by ShowAppearanceAnimationAsync to choose which appearance state to
        /// play.
        /// </summary>
        private bool _completed;

        public bool Completed {
            private get => _completed;
            // True moves the container to achiv_complete and false to achiv_static; the flag is
            // then kept for the next appearance animation.
            set {
                if (value) {
                    Achievements_container_AchivComplete();
                } else {
                    Achievements_container_AchivStatic();
                }

                _completed = value;
            }
        }
		
		private ControlNode _achievements_container;
		private ControlNode _key;
		private ContainerNode _achievements;
		private ControlNode _star_no3;
		private ControlNode _star_no2;
		private ControlNode _star_no1;
		private ControlNode _appealing_event;
		private ControlNode _magnifying_glass;
		private BitmapTextNode _status_txt;
		private ContainerNode _decoration_placeholder;
		
		/// <summary>
		/// Like the plain label, this relies on InitializeComponents having filled
		/// _decoration_placeholder and _achievements_container during base construction.
		/// </summary>
		public AchievementsWithStarsView(ContainerNode rootNode, IHierarchicContentManager contentManager, IRemoteResourceLoader remoteResourceLoader) : base(rootNode, contentManager) {
			_decorationRemoteNode = new RemoteResourceNode<RemoteResourceContentView>(Game, remoteResourceLoader, true);
			_decoration_placeholder.AddChild(_decorationRemoteNode);

            // ToArray fixes the set of star holders once, so every later star call works on this
            // snapshot.
            _starHolder = _achievements_container.FindByIndexFormat<IControlComponentHolder>("star_no{0}", 1).ToArray();
        }

		/// <summary>
		/// Unlike the plain achievements label, this only writes the counter; completion is driven
		/// separately through Completed and ShowCompleteAnimationAsync.
		/// </summary>
		public void SetCollected(int collectedAmount, int totalAmount) {
			_status_txt.SetText($"{collectedAmount}/{totalAmount}");
		}

		/// <summary>
		/// Unlisted tiers send nothing, leaving the glass in its previous state.
		/// </summary>
		public void SetTier(CityTier tier) {
			switch (tier) {
				case CityTier.Bronze: {
					Magnifying_glass_Bronze();
					break;
				}
				case CityTier.Silver: {
					Magnifying_glass_Silver();
					break;
				}
				case CityTier.Gold: {
					Magnifying_glass_Gold();
					break;
				}
			}
		}

		public void SetDecoration(string path)
		{
			_decorationRemoteNode.Path = path;
		}

        /// <summary>
        /// amount must lie between 0 and the number of stars. The first loop turns indices below
        /// amount gold and the second turns the rest gray, so with three stars and amount 2, stars
        /// 1 and 2 become gold and star 3 gray. A larger amount indexes past the array end, and a
        /// negative one makes the second loop start below zero.
        /// </summary>
        public void SetStars(long amount) {
            for (var i = 0; i < amount; i++) {
                _starHolder[i].ToState(string.Format(StarGoldState, i));
            }
            
            for (var i = amount; i < _starHolder.Length; i++) {
                _starHolder[i].ToState(string.Format(StarGrayState, i));
            }
        }

        /// <summary>
        /// star is 1-based: star 1 plays star_anim_1st on _starHolder[0], and 0 or a number above
        /// the star count falls outside the array.
        /// </summary>
        public Task ShowStarAnimationAsync(int star, CancellationToken stopToken) {
            return _starHolder[star - 1].ToStateAsync(StarAnimCompleteState, stopToken);
        }

        /// <summary>
        /// Same 1-based indexing, playing the key animation state on that star.
        /// </summary>
        public Task ShowKeyStarAnimationAsync(int star, CancellationToken stopToken) {
            return _starHolder[star - 1].ToStateAsync(StarAnimKeyState, stopToken);
        }

        /// <summary>
        /// Same 1-based indexing, playing the final star animation state.
        /// </summary>
        public Task ShowLastStarAnimationAsync(int star, CancellationToken stopToken) {
            return _starHolder[star - 1].ToStateAsync(StarAnimFinalState, stopToken);
        }

        /// <summary>
        /// Completed labels appear with achiv_show_complete and others with achiv_show, so
        /// Completed must be set first to get the right variant.
        /// </summary>
        public Task ShowAppearanceAnimationAsync(CancellationToken stopToken) {
            var state = _completed ? AchievementsAppearCompletedState : AchievementsAppearState;
            return _achievements_container.ToStateAsync(state, stopToken);
        }

        /// <summary>
        /// Plays the completion animation on the container; it does not change the Completed flag.
        /// </summary>
        public Task ShowCompleteAnimationAsync(CancellationToken stopToken) {
            return _achievements_container.ToStateAsync(AchievementsCompletedState, stopToken);
        }

        /// <summary>
        /// Sends the hidden event; the label becomes visible again through
        /// ShowAppearanceAnimationAsync or the Completed setter.
        /// </summary>
        public void Hide() {
            Achievements_container_Hidden();
        }

        #region StateMachines
        /// <summary>
        /// Each pair below sends one event to one node, either synchronously through its state
        /// machine or as a task from SendEventAsync. Several pairs reuse the state-name constants
        /// above as event names.
        /// </summary>
        private void Achievements_container_AchivStatic() {
            _achievements_container.StateMachine.SendEvent("achiv_static");
        }

        private Task Achievements_container_AchivStatic_Async() {
            return SendEventAsync(_achievements_container, "achiv_static");
        }
		
		private void Achievements_container_AchivShow() {
			_achievements_container.StateMachine.SendEvent(AchievementsAppearState);
		}

		private Task Achievements_container_AchivShow_Async() {
			return SendEventAsync(_achievements_container, AchievementsAppearState);
		}
		
		private void Achievements_container_AchivShowComplete() {
			_achievements_container.StateMachine.SendEvent(AchievementsAppearCompletedState);
		}

		private Task Achievements_container_AchivShowComplete_Async() {
			return SendEventAsync(_achievements_container, AchievementsAppearCompletedState);
		}

        private void Achievements_container_AchivCompleteAnim() {
            _achievements_container.StateMachine.SendEvent(AchievementsCompletedState);
        }

        private Task Achievements_container_AchivCompleteAnim_Async() {
            return SendEventAsync(_achievements_container, AchievementsCompletedState);
        }

        private void Achievements_container_AchivComplete() {
            _achievements_container.StateMachine.SendEvent("achiv_complete");
        }

        private Task Achievements_container_AchivComplete_Async() {
            return SendEventAsync(_achievements_container, "achiv_complete");
        }

        private void Achievements_container_Hidden() {
            _achievements_container.StateMachine.SendEvent("hidden");
        }

        private Task Achievements_container_Hidden_Async() {
            return SendEventAsync(_achievements_container, "hidden");
        }

        private void Magnifying_glass_General() {
            _magnifying_glass.StateMachine.SendEvent("general");
        }

        private Task Magnifying_glass_General_Async() {
            return SendEventAsync(_magnifying_glass, "general");
        }

        private void Magnifying_glass_Bronze() {
            _magnifying_glass.StateMachine.SendEvent("bronze");
        }

        private Task Magnifying_glass_Bronze_Async() {
            return SendEventAsync(_magnifying_glass, "bronze");
        }

        private void Magnifying_glass_Silver() {
            _magnifying_glass.StateMachine.SendEvent("silver");
        }

        private Task Magnifying_glass_Silver_Async() {
            return SendEventAsync(_magnifying_glass, "silver");
        }

        private void Magnifying_glass_Gold() {
            _magnifying_glass.StateMachine.SendEvent("gold");
        }

        private Task Magnifying_glass_Gold_Async() {
            return SendEventAsync(_magnifying_glass, "gold");
        }

        /// <summary>
        /// These per-star helpers address the named star fields directly, whereas the public star
        /// methods go through _starHolder.
        /// </summary>
        private void Star_no3_StarGray() {
            _star_no3.StateMachine.SendEvent(StarGrayState);
        }

        private Task Star_no3_StarGray_Async() {
            return SendEventAsync(_star_no3, StarGrayState);
        }

        private void Star_no3_StarGold() {
            _star_no3.StateMachine.SendEvent(StarGoldState);
        }

        private Task Star_no3_StarGold_Async() {
            return SendEventAsync(_star_no3, StarGoldState);
        }

        private void Star_no3_StarAnimKey() {
            _star_no3.StateMachine.SendEvent(StarAnimKeyState);
        }

        private Task Star_no3_StarAnimKey_Async() {
            return SendEventAsync(_star_no3, StarAnimKeyState);
        }

        private void Star_no3_StarAnim1st() {
            _star_no3.StateMachine.SendEvent(StarAnimCompleteState);
        }

        private Task Star_no3_StarAnim1st_Async() {
            return SendEventAsync(_star_no3, StarAnimCompleteState);
        }

        private void Star_no3_StarAnim3rd() {
            _star_no3.StateMachine.SendEvent(StarAnimFinalState);
        }

        private Task Star_no3_StarAnim3rd_Async() {
            return SendEventAsync(_star_no3, StarAnimFinalState);
        }

        private void Star_no2_StarGray() {
            _star_no2.StateMachine.SendEvent(StarGrayState);
        }

        private Task Star_no2_StarGray_Async() {
            return SendEventAsync(_star_no2, StarGrayState);
        }

        private void Star_no2_StarGold() {
            _star_no2.StateMachine.SendEvent(StarGoldState);
        }

        private Task Star_no2_StarGold_Async() {
            return SendEventAsync(_star_no2, StarGoldState);
        }

        private void Star_no2_StarAnimKey() {
            _star_no2.StateMachine.SendEvent(StarAnimKeyState);
        }

        private Task Star_no2_StarAnimKey_Async() {
            return SendEventAsync(_star_no2, StarAnimKeyState);
        }

        private void Star_no2_StarAnim1st() {
            _star_no2.StateMachine.SendEvent(StarAnimCompleteState);
        }

        private Task Star_no2_StarAnim1st_Async() {
            return SendEventAsync(_star_no2, StarAnimCompleteState);
        }

        private void Star_no2_StarAnim3rd() {
            _star_no2.StateMachine.SendEvent(StarAnimFinalState);
        }

        private Task Star_no2_StarAnim3rd_Async() {
            return SendEventAsync(_star_no2, StarAnimFinalState);
        }

        private void Star_no1_StarGray() {
            _star_no1.StateMachine.SendEvent(StarGrayState);
        }

        private Task Star_no1_StarGray_Async() {
            return SendEventAsync(_star_no1, StarGrayState);
        }

        private void Star_no1_StarGold() {
            _star_no1.StateMachine.SendEvent(StarGoldState);
        }

        private Task Star_no1_StarGold_Async() {
            return SendEventAsync(_star_no1, StarGoldState);
        }

        private void Star_no1_StarAnimKey() {
            _star_no1.StateMachine.SendEvent(StarAnimKeyState);
        }

        private Task Star_no1_StarAnimKey_Async() {
            return SendEventAsync(_star_no1, StarAnimKeyState);
        }

        private void Star_no1_StarAnim1st() {
            _star_no1.StateMachine.SendEvent(StarAnimCompleteState);
        }

        private Task Star_no1_StarAnim1st_Async() {
            return SendEventAsync(_star_no1, StarAnimCompleteState);
        }

        private void Star_no1_StarAnim3rd() {
            _star_no1.StateMachine.SendEvent(StarAnimFinalState);
        }

        private Task Star_no1_StarAnim3rd_Async() {
            return SendEventAsync(_star_no1, StarAnimFinalState);
        }
		
		/// <summary>
		/// Events for the appealing_event node, which is found inside the container.
		/// </summary>
		private void Appealing_event_AnimKeyDefault() {
			_appealing_event.StateMachine.SendEvent("anim_key_default");
		}

		private Task Appealing_event_AnimKeyDefault_Async() {
			return SendEventAsync(_appealing_event, "anim_key_default");
		}
		
		private void Appealing_event_AnimKeyHide() {
			_appealing_event.StateMachine.SendEvent("anim_key_hide");
		}

		private Task Appealing_event_AnimKeyHide_Async() {
			return SendEventAsync(_appealing_event, "anim_key_hide");
		}
		
		private void Appealing_event_AnimKeyShow() {
			_appealing_event.StateMachine.SendEvent("anim_key_show");
		}

		private Task Appealing_event_AnimKeyShow_Async() {
			return SendEventAsync(_appealing_event, "anim_key_show");
		}

        /// <summary>
        /// Key node events; UnlockKeyVisible uses show_key and hide_key.
        /// </summary>
        private void Key_StaticKey() {
            _key.StateMachine.SendEvent("static_key");
        }

        private Task Key_StaticKey_Async() {
            return SendEventAsync(_key, "static_key");
        }

        private void Key_HideKey() {
            _key.StateMachine.SendEvent("hide_key");
        }

        private Task Key_HideKey_Async() {
            return SendEventAsync(_key, "hide_key");
        }

        private void Key_ShowKey() {
            _key.StateMachine.SendEvent("show_key");
        }

        private Task Key_ShowKey_Async() {
            return SendEventAsync(_key, "show_key");
        }
        #endregion

        /// <summary>
        /// The container and key are found at the root. The stars and appealing_event sit in the
        /// container, and the glass, counter and placeholder sit inside the nested achievements
        /// node, so _achievements must be assigned before those three lookups.
        /// </summary>
        protected override void InitializeComponents() {
            _achievements_container = _rootNode.FindById<ControlNode>("achievements_container");
            _key = _rootNode.FindById<ControlNode>("key");
            _achievements = _achievements_container.FindById<ContainerNode>("achievements");
            _star_no3 = _achievements_container.FindById<ControlNode>("star_no3");
            _star_no2 = _achievements_container.FindById<ControlNode>("star_no2");
            _star_no1 = _achievements_container.FindById<ControlNode>("star_no1");
            _appealing_event = _achievements_container.FindById<ControlNode>("appealing_event");
            _magnifying_glass = _achievements.FindById<ControlNode>("magnifying_glass");
            _status_txt = _achievements.FindById<BitmapTextNode>("status_txt");
            _decoration_placeholder = _achievements.FindById<ContainerNode>("decoration_placeholder");
            base.InitializeComponents();
        }
    }
}
