/*
 * Drives the HUD quests button: it shows or hides the button, shows the active quest count,
 * toggles a "new" badge and forwards clicks. Visibility is tracked in the button's WidgetState,
 * while the visuals change through named events sent to the button's and badge's state machines.
 * The constructor subscribes to the click, fetches the frame pulse and resets to the hidden
 * default state, and OnDispose removes the click handler.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Scripting;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Features.Quests.Views
{
	/// <summary>
	/// Resource Scene="builtin/hud/quests"
	/// </summary>
	[SceneResource("builtin/hud/quests", "scene@.object")]
	public class QuestsButtonView : UiControl, IQuestsButtonView, IContentView, IDisposableOwner
	{
		/// <summary>
		/// Starts with an empty handler, so OnQuestsClicked can raise it even when nothing has
		/// subscribed.
		/// </summary>
		public event Action QuestsClicked = () => { };
		
		public QuestsButtonView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
			// _quests is used here, so it must already have been resolved through
			// InitializeComponents before the constructor body runs.
			_quests.Clicked += OnQuestsClicked;
			FramePulse = rootNode.GetFramePulse();
			
			Default();
		}
		
		
		public IFramePulse FramePulse { get; }
		
		public async Task ShowAsync()
		{
			// If the button is already Normal, nothing happens, so repeated calls do not replay
			// the show animation.
			if (_quests.WidgetState != WidgetState.Normal)
			{
				// The state becomes Normal only after the show event's task completes;
				// ConfigureAwait(true) resumes on the captured context before that assignment.
				await Quests_Show_Async().ConfigureAwait(true);
				_quests.WidgetState = WidgetState.Normal;
			}
		}
		
		public Task HideAsync()
		{
			// The state is set to Hidden before the hide animation runs, so a ShowAsync that
			// starts during the hide will play show again.
			_quests.WidgetState = WidgetState.Hidden;
			return Quests_Hide_Async();
		}
		
		public void SetQuestsCount(int count)
		{
			// Zero or negative counts send "dis" and leave the old text in place. For example,
			// SetQuestsCount(3) shows "3" and sends "up", and a later SetQuestsCount(0) sends
			// "dis" while the label still reads "3".
			if (count > 0)
			{
				_quests_number.SetText(count.ToString());
				
				Quests_Up();
			}
			else
			{
				Quests_Dis();
			}
		}
		
		public void Default()
		{
			Quests_Default();
			// This plays the "default" event and marks the button Hidden, so the first ShowAsync
			// will run the show event.
			_quests.WidgetState = WidgetState.Hidden;
		}
		
		private ButtonNode _quests;
		private BitmapTextNode _quests_number;
		private ControlNode _new_badge;
		private SoundNode _mc_sfxButtonSound;
		
		private void OnQuestsClicked()
		{
			QuestsClicked();
		}
		
		public void ShowNewBadge()
		{
			New_badge_Show();
		}

		public void HideNewBadge()
		{
			New_badge_Empty();
		}
		
		protected override void OnDispose()
		{
			// Removes the handler that the constructor added.
			_quests.Clicked -= OnQuestsClicked;
		}

		
		private void Quests_Default()
		{
			this._quests.StateMachine.SendEvent("default");
		}
		
		private Task Quests_Default_Async()
		{
			// Async twin of Quests_Default, returning the task from SendEventAsync instead of
			// discarding it.
			return this.SendEventAsync(this._quests, "default");
		}
		
		private void Quests_Show()
		{
			this._quests.StateMachine.SendEvent("show");
		}

		private Task Quests_Show_Async()
		{
			return this.SendEventAsync(this._quests, "show");
		}
		
		private void Quests_Up()
		{
			this._quests.StateMachine.SendEvent("up");
		}
		
		private Task Quests_Up_Async()
		{
			return this.SendEventAsync(this._quests, "up");
		}
		
		private void Quests_Dis()
		{
			this._quests.StateMachine.SendEvent("dis");
		}
		
		private Task Quests_Dis_Async()
		{
			return this.SendEventAsync(this._quests, "dis");
		}
		
		private void Quests_Hide()
		{
			this._quests.StateMachine.SendEvent("hide");
		}
		
		private Task Quests_Hide_Async()
		{
			return this.SendEventAsync(this._quests, "hide");
		}
		
		private void Quests_HideDis()
		{
			this._quests.StateMachine.SendEvent("hide_dis");
		}
		
		private Task Quests_HideDis_Async()
		{
			return this.SendEventAsync(this._quests, "hide_dis");
		}
		
		private void New_badge_Empty()
		{
			this._new_badge.StateMachine.SendEvent("empty");
		}
		
		private Task New_badge_Empty_Async()
		{
			return this.SendEventAsync(this._new_badge, "empty");
		}
		
		private void New_badge_Show()
		{
			this._new_badge.StateMachine.SendEvent("show");
		}
		
		private Task New_badge_Show_Async()
		{
			return this.SendEventAsync(this._new_badge, "show");
		}
		
		protected override void InitializeComponents()
		{
			this._quests = this._rootNode.FindById<ButtonNode>("quests");
			// The label, badge and sound nodes are children of the quests button, so _quests must
			// be found first.
			this._quests_number = this._quests.FindById<BitmapTextNode>("quests_number");
			this._new_badge = this._quests.FindById<ControlNode>("new_badge");
			this._mc_sfxButtonSound = this._quests.FindById<SoundNode>("mc_sfxButtonSound");
			
			base.InitializeComponents();
		}
	}
}
