/*
 * Base for an icon that flies during the daily bonus collect. Subclasses pick the icon, and
 * callers set the Bezier and duration properties and drive the "show", "hide" and "twist" states.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.BlitzyFortune.Modules.DailyBonus.Views.FlyItemView
{
    internal abstract class FlyItemView : UiControl, IFlyItemView
    {
        private readonly Monosyne.Scene.Components.IControlComponentHolder _itemStatesNode;

        protected FlyItemView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager) => 
            _itemStatesNode = rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("anim_states");
        
        /// <summary>
        /// The three properties are plain storage with no checks; the view itself never reads them.
        /// </summary>
        public float BezierPointSegmentLengthCoefficient { get; set; }
        public int BezierPointSegmentRotationAngle { get; set; }
        public int FlyDurationMs { get; set; }

        /// <summary>
        /// Writes the angle straight into the content transform.
        /// </summary>
        public void Rotate(int angle) => Content.TransformModel.Angle = angle;

        public void Show() => _itemStatesNode.ToState("show");

        public void Hide() => _itemStatesNode.ToState("hide");

        /// <summary>
        /// The state task is dropped, so Twist returns at once and callers cannot await the twist.
        /// </summary>
        public void Twist() => _itemStatesNode.ToStateAsync("twist");
    }
    
    /// <summary>
    /// Per-item fly settings with public fields; RotationAngle has no matching view property and is
    /// meant for Rotate.
    /// </summary>
    public class FlyItemViewConfig
    {
        public float BezierPointSegmentLengthCoefficient;
        public int BezierPointSegmentRotationAngle;
        public int RotationAngle;
        public int FlyDurationMs;
    }
}
