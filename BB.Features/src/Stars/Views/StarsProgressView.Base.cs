/*
 * Resolves the child nodes of the stars progress indicator scene by id, and wraps their state
 * machine events in named helpers. The lookups go down the scene tree: each node is searched for
 * under a parent found just before it. Each state machine event comes in two forms. The plain form
 * sends the event and returns at once. The Async form returns the task from SendEventAsync, so
 * callers can await it. The particle nodes accept "default" and "anim". The stars states node
 * accepts "default", "stars_3" and "stars_recomplete". StarsProgressView calls these helpers for
 * its hidden stars state and its particle effects.
 */
using BB.Assets;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using PackageAttributes;
using System.Threading.Tasks;

namespace BB.Features.Stars.Views {
	public partial class StarsProgressView {

		#region Child Controls
		/// <summary>
		/// Set by InitializeComponents; each field is null until it runs.
		/// </summary>
		private ControlNode _progress_indicator;
		private ControlNode _inventory_progressbars;
		private ControlNode _stars_states;
		private ControlNode _bar_elements_placeholder;
		private ControlNode _stars_elements_placeholder;
		private ContainerNode _stars_3;
		private ContainerNode _stars_recomplete;
		private ControlNode _particles_anim;
		private ControlNode _particles_anim_move;
		private BitmapTextNode _additional_stars_txt;
		private ParticleNode _star_particles_emmiter;
		private ParticleNode _emmiter_move;
		#endregion

		#region Initialization
		/// <summary>
		/// The order of the lookups is fixed, because each FindById runs on a node assigned a few
		/// lines earlier; moving a line above its parent's lookup would call FindById on null.
		/// </summary>
		protected override void InitializeComponents()
		{
			_progress_indicator = _rootNode.FindById<ControlNode>( "progress_indicator" );
			_inventory_progressbars = _progress_indicator.FindById<ControlNode>( "inventory_progressbars" );
			_stars_states = _progress_indicator.FindById<ControlNode>( "stars_states" );
			_bar_elements_placeholder = _inventory_progressbars.FindById<ControlNode>( "bar_elements_placeholder" );
			_stars_elements_placeholder = _inventory_progressbars.FindById<ControlNode>( "stars_elements_placeholder" );
			_stars_3 = _stars_states.FindById<ContainerNode>( "stars_3" );
			_stars_recomplete = _stars_states.FindById<ContainerNode>( "stars_recomplete" );
			_particles_anim = _bar_elements_placeholder.FindById<ControlNode>( "particles_anim" );
			_particles_anim_move = _bar_elements_placeholder.FindById<ControlNode>( "particles_anim_move" );
			_additional_stars_txt = _stars_recomplete.FindById<BitmapTextNode>( "additional_stars_txt" );
			_star_particles_emmiter = _particles_anim.FindById<ParticleNode>( "star_particles_emmiter" );
			_emmiter_move = _particles_anim_move.FindById<ParticleNode>( "emmiter_move" );

			// Runs after every field is assigned, so code reached from the base initialization can
			// already use the child nodes.
			base.InitializeComponents();

		}
		#endregion

		#region State Machines

		/// <summary>
		/// Sends the event and does not wait for any transition to finish.
		/// </summary>
		private void Particles_anim_Default() {
			_particles_anim.StateMachine.SendEvent( "default" );
		}

		/// <summary>
		/// Same event as the plain form, but returns the task from SendEventAsync so the caller can
		/// wait on it.
		/// </summary>
		private Task Particles_anim_Default_Async() {
			return SendEventAsync( _particles_anim, "default" );
		}

		/// <summary>
		/// The particle playback itself is driven by the node's "anim" state.
		/// </summary>
		private void Particles_anim_Anim() {
			_particles_anim.StateMachine.SendEvent( "anim" );
		}

		private Task Particles_anim_Anim_Async() {
			return SendEventAsync( _particles_anim, "anim" );
		}



		/// <summary>
		/// StarsProgressView sends this before the move "anim" event, so each run starts again from
		/// the default state.
		/// </summary>
		private void Particles_anim_move_Default() {
			_particles_anim_move.StateMachine.SendEvent( "default" );
		}

		private Task Particles_anim_move_Default_Async() {
			return SendEventAsync( _particles_anim_move, "default" );
		}

		private void Particles_anim_move_Anim() {
			_particles_anim_move.StateMachine.SendEvent( "anim" );
		}

		private Task Particles_anim_move_Anim_Async() {
			return SendEventAsync( _particles_anim_move, "anim" );
		}



		/// <summary>
		/// SetInWorldPosition sends this before hiding the stars states node.
		/// </summary>
		private void Stars_states_Default() {
			_stars_states.StateMachine.SendEvent( "default" );
		}

		private Task Stars_states_Default_Async() {
			return SendEventAsync( _stars_states, "default" );
		}

		/// <summary>
		/// Switches the stars states node to its "stars_3" state.
		/// </summary>
		private void Stars_states_Stars3() {
			_stars_states.StateMachine.SendEvent( "stars_3" );
		}

		private Task Stars_states_Stars3_Async() {
			return SendEventAsync( _stars_states, "stars_3" );
		}

		/// <summary>
		/// Switches to the "stars_recomplete" state; the _additional_stars_txt label is found under
		/// the matching child node.
		/// </summary>
		private void Stars_states_StarsRecomplete() {
			_stars_states.StateMachine.SendEvent( "stars_recomplete" );
		}

		private Task Stars_states_StarsRecomplete_Async() {
			return SendEventAsync( _stars_states, "stars_recomplete" );
		}


		#endregion

	}
}
