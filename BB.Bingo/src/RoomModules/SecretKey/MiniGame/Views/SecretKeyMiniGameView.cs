/*
 * Scene view for the secret-key pick mini-game. The constructor gathers every button under the
 * root as a numbered ItemSelection, plus the item animation placeholder, the timer states and the
 * timer sound, and reads the timer duration. Picks and unpicked reveals come back as action
 * sequences for the caller to run. Each sequence moves an animation view onto the button, attaches
 * it, switches the button state and ends with the animation's own action. The time warning shows
 * the timer and plays its sound while the countdown runs.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Managers.Picks;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.Common.MiniGame.Pick;
using BB.Bingo.Common.MiniGame.Timer;
using BB.Bingo.Common.Nodes;
using BB.Bingo.Common.Sounds;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.RoomModules.SecretKey.MiniGame.Views;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.SecretKey.MiniGame.Views
{
	internal class SecretKeyMiniGameView : BingoMiniGameViewBase, ISecretKeyMiniGameView, IPickMiniGameView, IBingoMiniGameView, IContentViewWithResult<Monosyne.Unit>, IContentView, ContentSystem.Scenes.IDisposableOwner, System.IDisposable, BB.Controllers.ICancallable, IWarningTimerView
	{
		/// <summary>
		/// The base class receives the root wrapped in FitWidthNode inside SnapshotNode. The
		/// lookups below search the unwrapped rootNode.
		/// </summary>
		public SecretKeyMiniGameView(ContainerNode rootNode, IHierarchicContentManager contentManager, IFeatureModsSoundPlayerProvider modsSoundPlayerProvider) : base(SecretKeyMiniGameView.WrapRootNode(rootNode), contentManager)
		{
			this._secretKeySoundPlayer = modsSoundPlayerProvider.Provide(BingoModifiers.SecretKey);
			// Each selection's index is its button's position in the FindByType result, starting
			// at 0.
			this.SelectionItems = rootNode.FindByType<ButtonNode>().Select((ButtonNode b, int index) => new ItemSelection(index, b)).ToArray<ItemSelection>();
			this._itemAnimPlaceholder = rootNode.FindById<ControlNode>("item_anim_ph");
			this._timer = new TimerComponent(rootNode.FindById<IControlComponentHolder>("timer_states"));
			// Also fills _timerSecondStatesCount through the out parameter. ShowTimeWarningAsync
			// later passes that count to the timer.
			this.TimerDurationMs = this._timer.GetTimerDurationMs(out this._timerSecondStatesCount);
			// Uses the first SoundPlayerNode found under the sound_timer node.
			this._timerSound = rootNode.FindById("sound_timer").FindByType<SoundPlayerNode>()[0];
		}

		public ItemSelection[] SelectionItems { get; }

		public float TimerDurationMs { get; }

		public override Task ShowAnimatedAsync()
		{
			AbstractNode content = base.Content;
			// Fades the content in over StateChangingDuration, driven by FramePulse, with no
			// cancellation.
			return ActionUtils.StartActionAsync(new FadeInAction(content, StateChangingDuration), FramePulse, default(CancellationToken));
		}

		public override Task HideAnimatedAsync()
		{
			// Hiding has no animation and completes immediately.
			return Task.CompletedTask;
		}

		public async Task ShowTimeWarningAsync(CancellationToken token)
		{
			await this._timer.ShowTimerAsync();
			// The sound plays from the moment the timer is shown until StartTimerAsync completes.
			this._timerSound.Play();
			await this._timer.StartTimerAsync(token, this._timerSecondStatesCount);
			this._timerSound.Stop();
		}

		public AbstractAction PickItem(ItemSelection item, ISecretKeyMiniGameAnimView animView, ISecretKeyMiniGameInternalView internalView)
		{
			AbstractButtonNode button = item.Button;
			// The steps run in order: position the animation view at the button, attach it to the
			// item placeholder, attach the internal view to the button's internal_ph, play the
			// summary sound, show the internal view, switch the button to pick, then run the pick
			// animation.
			return new Sequence(new AbstractAction[]
			{
				new FuncAction(delegate()
				{
					((IContentView)animView).Content.TransformModel.Position = button.TransformModel.Position;
				}, true),
				new FuncAction(delegate()
				{
					this._itemAnimPlaceholder.AddChild(animView);
				}, true),
				new FuncAction(delegate()
				{
					SecretKeyMiniGameView.GetButtonInternalPlaceholder(item.Button).AddChild(internalView);
				}, true),
				new FuncAction(delegate()
				{
					this._secretKeySoundPlayer.PlaySound("sound_summary", false, false, false);
				}, true),
				new FuncAction(new System.Action(internalView.Show), true),
				new FuncAction(delegate()
				{
					button.ToState("pick");
				}, true),
				animView.ToPick()
			});
		}

		/// <summary>
		/// Uses the same placement as PickItem, but with no internal view and no sound. The button
		/// goes to the dis state and the animation ends with its lost action.
		/// </summary>
		public AbstractAction ShowUnpickedItem(ItemSelection item, ISecretKeyMiniGameAnimView animView)
		{
			AbstractButtonNode button = item.Button;
			return new Sequence(new AbstractAction[]
			{
				new FuncAction(delegate()
				{
					((IContentView)animView).Content.TransformModel.Position = button.TransformModel.Position;
				}, true),
				new FuncAction(delegate()
				{
					this._itemAnimPlaceholder.AddChild(animView);
				}, true),
				new FuncIntervalAction(delegate()
				{
					button.ToState("dis");
				}, true),
				animView.ToLost()
			});
		}

		public int GetItemGroupById(string id)
		{
			string[] array = id.Split(new string[]
			{
				"_"
			}, System.StringSplitOptions.RemoveEmptyEntries);
			// Returns the second-to-last underscore-separated part as an integer. For example,
			// "door_3_1" splits into door, 3 and 1, giving 3. The id needs at least two non-empty
			// parts, and that part must be numeric.
			return int.Parse(array[((array != null) ? array.Length : 0) - 2]);
		}

		private static ContainerNode WrapRootNode(AbstractNode rootNode)
		{
			return new SnapshotNode(new FitWidthNode(rootNode));
		}

		private static ContainerNode GetButtonInternalPlaceholder(AbstractButtonNode button)
		{
			return button.FindByTypeAndId<ContainerNode>("internal_ph", new object[0]).FirstOrDefault<ContainerNode>();
		}

		private const string SummaryId = "sound_summary";

		private const int StateChangingDuration = 350;

		private readonly IBingoSoundPlayer _secretKeySoundPlayer;

		private const string TimerId = "timer_states";

		private const string ItemAnimPlaceholderId = "item_anim_ph";

		private const string SoundTimerId = "sound_timer";

		private const string InternalPlaceholderId = "internal_ph";

		private const string PickState = "pick";

		private const string DisState = "dis";

		private readonly ITimerComponent _timer;

		private readonly int _timerSecondStatesCount;

		private readonly SoundPlayerNode _timerSound;

		private readonly ControlNode _itemAnimPlaceholder;
	}
}
