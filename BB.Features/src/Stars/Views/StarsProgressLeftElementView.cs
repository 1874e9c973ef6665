/*
 * Binds the left end of the star progress indicator to its scene object once a root node is
 * supplied. It gives the base view a nine-patch node whose width it can use and a control node for
 * animation. Private helpers send the "default", "anim" or "static" event to that control node's
 * state machine, either directly or by awaiting the base class's SendEventAsync.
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
    [SceneResource("builtin/features/star_progress_indicator", "left_round_pb_inventory.object")]
    public class StarsProgressLeftElementView : StarsProgressElementView, IStarsProgressLeftElementView
    {
		private ControlNode _anim_states;
		private ColorCorrectionNode _in_scale;
		private SoundNode _mc_sfx;
		private NinePatchNode _left_scale;

		public StarsProgressLeftElementView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager){ }

		/// <summary>
		/// Returns null until InitializeComponents has run, because _left_scale is only assigned
		/// there.
		/// </summary>
		protected override NinePatchNode WidthNode => _left_scale;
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
			// Each lookup searches from the node found before it, so the order matters:
			// anim_states under the root, then in_scale and mc_sfx under anim_states, then
			// left_scale under in_scale.
			_anim_states = _rootNode.FindById<ControlNode>("anim_states");
			_in_scale = _anim_states.FindById<ColorCorrectionNode>("in_scale");
			_mc_sfx = _anim_states.FindById<SoundNode>("mc_sfx");
			_left_scale = _in_scale.FindById<NinePatchNode>("left_scale");
			// Called only after all four fields are set, so base-class initialization that reads
			// WidthNode or AnimationControlComponent gets the found nodes rather than null.
			base.InitializeComponents ();
		}
    }
}
