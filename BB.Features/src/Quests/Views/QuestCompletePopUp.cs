/*
 * Popup shown for a completed quest. SetQuest must run before the popup is shown. It picks the
 * mega or default text state and places the given description tile into the tile placeholder. When
 * the popup is shown, the quest states play in order: start, then progress, then the tile's own
 * progress animation, then collect, each awaited before the next. Only after that does
 * base.OnShowed run. Hiding resets the quest states to default.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Features.Quests.Views
{
	[SceneResource("builtin/features/quests/quest_complete_v2", "quest_complete.object")]
	public class QuestCompletePopUp: Popup<bool>, IQuestCompletePopUp
	{
		/// <summary>
		/// The enter key handler reads _collect_rewards, so InitializeComponents must have assigned
		/// it before this constructor body runs.
		/// </summary>
		public QuestCompletePopUp(
			ContainerNode rootNode, 
			IHierarchicContentManager contentManager, 
			IPopupKeyboardSettings keyboardSettings)
			: base(rootNode, contentManager)
		{
			// The back button does nothing on this popup.
			IgnoreBackButton();
			_collect_rewards.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
		}

		public void SetQuest(bool isMegaQuest, IQuestDescriptionView questDescriptionView)
		{
			if (isMegaQuest)
			{
				Text_states_Mega();
			}
			else
			{
				Text_states_Default();
			}
			
			_questDescriptionView = questDescriptionView;
			// The tile is scaled to fit the placeholder.
			_quest_tile_ph.AddWithScaling(_questDescriptionView);
		}
		
		/// <summary>
		/// OnShowed is async void, so the caller does not wait for the animation sequence. It reads
		/// _questDescriptionView, so SetQuest must have been called first.
		/// </summary>
		protected override async void OnShowed()
		{
			await Quest_states_Start_Async();
			await Quest_states_Progress_Async();
			await _questDescriptionView.ShowProgressAsync();
			await Quest_states_Collect_Async();
			
			base.OnShowed();
		}
		
		protected override void OnHiding()
		{
			Quest_states_Default();
			base.OnHiding();
		}
		
		#region [ States machine ]
		
		/// <summary>
		/// Each helper sends one named event to a control node's state machine. The synchronous
		/// form only fires the event, while the _Async form returns a task from SendEventAsync that
		/// the caller can await.
		/// </summary>
		private void Quest_states_Default()
		{
			_quest_states.StateMachine.SendEvent("default");
		}
		
		private Task Quest_states_Default_Async()
		{
			return SendEventAsync(_quest_states, "default");
		}
		
		private void Quest_states_Start()
		{
			_quest_states.StateMachine.SendEvent("start");
		}
		
		private Task Quest_states_Start_Async()
		{
			return SendEventAsync(_quest_states, "start");
		}
		
		private void Quest_states_Progress()
		{
			_quest_states.StateMachine.SendEvent("progress");
		}
		
		private Task Quest_states_Progress_Async()
		{
			return SendEventAsync(_quest_states, "progress");
		}
		
		private void Quest_states_Collect()
		{
			_quest_states.StateMachine.SendEvent("collect");
		}
	
		private Task Quest_states_Collect_Async()
		{
			return SendEventAsync(_quest_states, "collect");
		}
		
		private void Text_states_Default()
		{
			_text_states.StateMachine.SendEvent("default");
		}
		
		private Task Text_states_Default_Async()
		{
			return SendEventAsync(_text_states, "default");
		}
		
		private void Text_states_Mega()
		{
			_text_states.StateMachine.SendEvent("mega");
		}
		
		private Task Text_states_Mega_Async()
		{
			return SendEventAsync(_text_states, "mega");
		}
		
		private void Collect_rewards_Up()
		{
			_collect_rewards.StateMachine.SendEvent("up");
		}
		
		private Task Collect_rewards_Up_Async()
		{
			return SendEventAsync(_collect_rewards, "up");
		}
		
		#endregion

		#region [ Private fields ]
		
		private IQuestDescriptionView _questDescriptionView;

		#endregion
		#region [ Controls ]

		private ControlNode _quest_states;
		
		private RenderStatesNode _quest_tile_ph;
		
		private ControlNode _text_states;
		
		private RenderStatesNode _reward_ph;
		
		private ButtonNode _collect_rewards;

		/// <summary>
		/// Every node after quest_states is searched for under quest_states, not under the root.
		/// </summary>
		protected override void InitializeComponents()
		{
			_quest_states = _rootNode.FindById<ControlNode>("quest_states");
			_quest_tile_ph = _quest_states.FindById<RenderStatesNode>("quest_tile_ph");
			_text_states = _quest_states.FindById<ControlNode>("text_states");
			_reward_ph = _quest_states.FindById<RenderStatesNode>("reward_ph");
			_collect_rewards = _quest_states.FindById<ButtonNode>("collect_rewards");
			base.InitializeComponents();
		}
		
		#endregion
	}
}
