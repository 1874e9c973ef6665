/*
 * Supplies the center segment of a star progress bar by resolving its scene nodes and handing two
 * of them to the StarsProgressElementView base. _center_scale becomes the nine-patch whose width
 * the base resizes. _anim_states becomes the component the base drives between its "default",
 * "anim" and "static" states, which are the same names this file's wrappers send.
 */
using Monosyne.Scene.V3;
using BB.MonosyneExt.Utils;
using BB;
using System.Threading.Tasks;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Fsm;
using PackageAttributes;

namespace BB.Features.Stars.Views
{
	[SceneResource(
		package: "builtin/features/star_progress_indicator",
		resource: "center_pb_inventory.object")]
	public class StarsProgressCenterElementView : StarsProgressElementView,
	                                              IStarsProgressCenterElementView
	{
		
		public StarsProgressCenterElementView(
			ContainerNode rootNode,
			IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
		}

		/// <summary>
		/// The base Width property reads and resizes this nine-patch, so the node must be resolved
		/// before Width is used.
		/// </summary>
		protected override NinePatchNode WidthNode => _center_scale;
		protected override IControlComponentHolder AnimationControlComponent => _anim_states;
		
		#region IndicatorAnimFSM
		/// <summary>
		/// These nodes form a chain: anim_states contains in_scale and mc_sfx, and in_scale
		/// contains center_scale.
		/// </summary>
		private ControlNode _anim_states;
		private ColorCorrectionNode _in_scale;
		private SoundNode _mc_sfx;
		private NinePatchNode _center_scale;
		/// <summary>
		/// Each wrapper sends one of the events the base class also targets through
		/// ToState/ToStateAsync on the same node.
		/// </summary>
		private void Anim_states_Default()
		{
			_anim_states.StateMachine.SendEvent("default");
		}

		private Task Anim_states_Default_Async()
		{
			return SendEventAsync(_anim_states, "default");
		}

		private void Anim_states_Anim()
		{
			_anim_states.StateMachine.SendEvent("anim");
		}

		private Task Anim_states_Anim_Async()
		{
			return SendEventAsync(_anim_states, "anim");
		}

		private void Anim_states_Static()
		{
			_anim_states.StateMachine.SendEvent("static");
		}

		private Task Anim_states_Static_Async()
		{
			return SendEventAsync(_anim_states, "static");
		}
		#endregion
		
		protected override void InitializeComponents()
		{
			// The lookup order follows the node chain; center_scale can only be found after
			// in_scale is resolved.
			_anim_states = _rootNode.FindById<ControlNode>("anim_states");
			_in_scale = _anim_states.FindById<ColorCorrectionNode>("in_scale");
			_mc_sfx = _anim_states.FindById<SoundNode>("mc_sfx");
			_center_scale = _in_scale.FindById<NinePatchNode>("center_scale");

			base.InitializeComponents();
		}
	}
}
