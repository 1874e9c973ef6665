/*
 * Drives one star icon in a star progress indicator by sending named events to the state machine
 * of its "star" control node. The Type setter and the public Show methods each map to one fixed
 * event name through the private wrappers in the StarsFsm region. InitializeComponents resolves
 * the node, and the constructor reads three action durations from it once. Callers such as the
 * stars header use those durations to time their waits, since the fire-and-forget Show methods
 * return nothing to await.
 */
using Monosyne.Scene.V3;
using BB.MonosyneExt.Utils;
using BB;
using BB.Assets;
using System.Threading.Tasks;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Fsm;
using PackageAttributes;

namespace BB.Features.Stars.Views
{
	//light a star
	//lock a star
	//animate a star unlock
	//animate lit star win
	
	[SceneResource(
		package: "builtin/features/star_progress_indicator",
		resource: "star.object")]
	public class StarMilestoneView : UiControl, IStarMilestoneView
	{
		/// <summary>
		/// The body dereferences _star, which is only assigned in InitializeComponents, so it
		/// relies on that override having run during base construction.
		/// </summary>
		public StarMilestoneView(
			ContainerNode rootNode,
			IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
			// Each duration is looked up once by action name and stored in a get-only property, so
			// it never changes after construction.
			LastWinAnimationDuration = ActionUtils.FindActionDuration(_star, "anim_3rd_star");
			WinAnimationDuration = ActionUtils.FindActionDuration(_star, "anim_1st_star");
			FireworksAnimationDuration = ActionUtils.FindActionDuration(_star, "anim_star_win_fireworks");
		}

		public StarMilestoneType Type
		{
			set
			{
				// Incomplete sends "default", Unlock sends "locked" and Complete sends "unlocked".
				// Any other value matches no case and sends nothing, leaving the star in its
				// current state.
				switch (value)
				{
					case StarMilestoneType.Incomplete:
						Star_Default();
						break;
					case StarMilestoneType.Unlock:
						Star_Locked();
						break;
					case StarMilestoneType.Complete:
						Star_Unlocked();
						break;
				}
			}
		}

		/// <summary>
		/// All three are read-only values that callers such as StarsHeaderView scale to decide how
		/// long to wait before continuing.
		/// </summary>
		public float LastWinAnimationDuration { get; }
		public float FireworksAnimationDuration { get; }
		public float WinAnimationDuration { get; }

		public void ShowFireworksAnimation(bool withSound)
		{
			// The two variants are separate state machine events:
			// "anim_star_win_fireworks_w_sound" when true, "anim_star_win_fireworks" when false.
			if (withSound)
				Star_AnimStarWinFireworksWSound();
			else
				Star_AnimStarWinFireworks();
		}

		public void ShowMiddleWinAnimation()
		{
			Star_Anim2ndStar();
		}

		public void ShowFirstWinAnimation()
		{
			Star_Anim1stStar();
		}

		public void ShowLastWinAnimation()
		{
			Star_Anim3rdStar();
		}

		public void ShowUnlockKeyAnimation()
		{
			Star_Anim2ndStarKey();
		}

		#region StarsFsm
		/// <summary>
		/// Holds the star node whose StateMachine receives every event in this region.
		/// </summary>
		private ControlNode _star;
		/// <summary>
		/// Each plain wrapper sends its event and returns at once; the matching _Async wrapper
		/// passes the same event name to SendEventAsync and returns that Task.
		/// </summary>
		private void Star_Default()
		{
			_star.StateMachine.SendEvent("default");
		}

		private Task Star_Default_Async()
		{
			return SendEventAsync(_star, "default");
		}

		private void Star_Locked()
		{
			_star.StateMachine.SendEvent("locked");
		}

		private Task Star_Locked_Async()
		{
			return SendEventAsync(_star, "locked");
		}

		private void Star_Anim2ndStarKey()
		{
			_star.StateMachine.SendEvent("anim_2nd_star_key");
		}

		private Task Star_Anim2ndStarKey_Async()
		{
			return SendEventAsync(_star, "anim_2nd_star_key");
		}

		private void Star_Anim2ndStar()
		{
			_star.StateMachine.SendEvent("anim_2nd_star");
		}

		private Task Star_Anim2ndStar_Async()
		{
			return SendEventAsync(_star, "anim_2nd_star");
		}

		private void Star_Anim1stStar()
		{
			_star.StateMachine.SendEvent("anim_1st_star");
		}

		private Task Star_Anim1stStar_Async()
		{
			return SendEventAsync(_star, "anim_1st_star");
		}

		private void Star_Anim3rdStar()
		{
			_star.StateMachine.SendEvent("anim_3rd_star");
		}

		private Task Star_Anim3rdStar_Async()
		{
			return SendEventAsync(_star, "anim_3rd_star");
		}

		private void Star_AnimStarWinFireworksWSound()
		{
			_star.StateMachine.SendEvent("anim_star_win_fireworks_w_sound");
		}

		private Task Star_AnimStarWinFireworksWSound_Async()
		{
			return SendEventAsync(_star, "anim_star_win_fireworks_w_sound");
		}

		private void Star_AnimStarWinFireworks()
		{
			_star.StateMachine.SendEvent("anim_star_win_fireworks");
		}

		private Task Star_AnimStarWinFireworks_Async()
		{
			return SendEventAsync(_star, "anim_star_win_fireworks");
		}

		private void Star_Unlocked()
		{
			_star.StateMachine.SendEvent("unlocked");
		}

		private Task Star_Unlocked_Async()
		{
			return SendEventAsync(_star, "unlocked");
		}
		#endregion
		
		protected override void InitializeComponents()
		{
			// The id must exist in the loaded "star.object" resource, because every event method
			// dereferences _star.
			_star = _rootNode.FindById<ControlNode>("star");

			base.InitializeComponents();
		}
	}
}
