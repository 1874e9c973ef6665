/*
 * Mirrors the left element for the right end of the star progress indicator, loading its own scene
 * object. It locates the same anim_states, in_scale and mc_sfx nodes but takes right_scale as the
 * width node. The same three state-machine events, "default", "anim" and "static", can be sent
 * either directly or through the base class's awaitable SendEventAsync.
 */
using System;
using System.Threading.Tasks;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Features.Stars.Views
{
    [SceneResource("builtin/features/star_progress_indicator", "right_round_pb_inventory.object")]
    public class StarsProgressRightElementView : StarsProgressElementView, IStarsProgressRightElementView
    {
		private ControlNode _anim_states;
		private ColorCorrectionNode _in_scale;
		private SoundNode _mc_sfx;
		private NinePatchNode _right_scale;

		public StarsProgressRightElementView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager){ }
		/// <summary>
		/// Holds null until InitializeComponents assigns _right_scale.
		/// </summary>
		protected override NinePatchNode WidthNode => _right_scale;
		protected override IControlComponentHolder AnimationControlComponent => _anim_states;


		private void Anim_states_Default ()
		{
			_anim_states.StateMachine.SendEvent("default");
		}
		private async Task Anim_states_Default_Async ()
		{
			await SendEventAsync(_anim_states, "default");
		}

		private void Anim_states_Anim ()
		{
			_anim_states.StateMachine.SendEvent("anim");
		}
		private async Task Anim_states_Anim_Async ()
		{
			await SendEventAsync(_anim_states, "anim");
		}

		private void Anim_states_Static ()
		{
			_anim_states.StateMachine.SendEvent("static");
		}
		private async Task Anim_states_Static_Async ()
		{
			await SendEventAsync(_anim_states, "static");
		}


		protected override void InitializeComponents()
		{
			// The searches are chained, with right_scale found inside in_scale and in_scale found
			// inside anim_states, so a node must be found before anything nested under it can be
			// looked up.
			_anim_states = _rootNode.FindById<ControlNode>("anim_states");
			_in_scale = _anim_states.FindById<ColorCorrectionNode>("in_scale");
			_mc_sfx = _anim_states.FindById<SoundNode>("mc_sfx");
			_right_scale = _in_scale.FindById<NinePatchNode>("right_scale");
			// Placed last so that the overridden WidthNode and AnimationControlComponent already
			// return the found nodes when the base class initializes.
			base.InitializeComponents ();
		}
    }
}
