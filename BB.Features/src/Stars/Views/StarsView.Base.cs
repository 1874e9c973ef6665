/*
 * Resolves the nodes of the static city stars indicator. All of them sit under the "progress" bar,
 * and the additional stars text is found inside its additional_stars container. It also wraps the
 * key node's "default", "hide" and "show" events in helper methods. Each event has a plain form
 * that sends it and returns, and an Async form that returns the task from SendEventAsync.
 * StarsView toggles the key with the plain forms.
 */
using BB.Assets;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;
using System.Threading.Tasks;

namespace BB.Features.Stars.Views {
	public partial class StarsView {

		#region Child Controls
		private ProgressBarNode _progress;
		private ContainerNode _additional_stars;
		private ControlNode _key;
		private SpriteNode _star1;
		private SpriteNode _star2;
		private SpriteNode _star3;
		private BitmapTextNode _additional_stars_txt;
		#endregion

		#region Initialization
		/// <summary>
		/// _progress is resolved first because every later lookup runs on it or on
		/// _additional_stars, which is found under it.
		/// </summary>
		protected override void InitializeComponents()
		{
			_progress = _rootNode.FindById<ProgressBarNode>( "progress" );
			_additional_stars = _progress.FindById<ContainerNode>( "additional_stars" );
			_key = _progress.FindById<ControlNode>( "key" );
			_star1 = _progress.FindById<SpriteNode>( "star1" );
			_star2 = _progress.FindById<SpriteNode>( "star2" );
			_star3 = _progress.FindById<SpriteNode>( "star3" );
			_additional_stars_txt = _additional_stars.FindById<BitmapTextNode>( "additional_stars_txt" );

			base.InitializeComponents();

		}
		#endregion

		#region State Machines

		/// <summary>
		/// Sends "default" to the key node's state machine without waiting.
		/// </summary>
		private void Key_Default() {
			_key.StateMachine.SendEvent( "default" );
		}

		private Task Key_Default_Async() {
			return SendEventAsync( _key, "default" );
		}

		/// <summary>
		/// StarsView's UnlockKeyVisible setter calls this when passed false.
		/// </summary>
		private void Key_Hide() {
			_key.StateMachine.SendEvent( "hide" );
		}

		private Task Key_Hide_Async() {
			return SendEventAsync( _key, "hide" );
		}

		/// <summary>
		/// StarsView's UnlockKeyVisible setter calls this when passed true.
		/// </summary>
		private void Key_Show() {
			_key.StateMachine.SendEvent( "show" );
		}

		private Task Key_Show_Async() {
			return SendEventAsync( _key, "show" );
		}


		#endregion

	}
}
