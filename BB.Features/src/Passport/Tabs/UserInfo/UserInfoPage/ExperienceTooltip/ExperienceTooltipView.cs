/*
 * Tooltip that shows the player's current experience and the experience needed to level up, using
 * two text nodes from a scene resource. InitializeComponents must run before WithExperience,
 * because WithExperience writes to the nodes that InitializeComponents looks up.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.UI;
using BB.UI.Controls;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Features.Passport.Tabs.UserInfo.UserInfoPage.ExperienceTooltip
{
    [SceneResourceAttribute("external/features/passport/passport", "xp_tooltip.object")]
    public class ExperienceTooltipView : OneWayTooltip, IExperienceTooltipView
    {
        private BitmapTextNode _tt_levelup_xp;
        private BitmapTextNode _tt_current_xp;

        public ExperienceTooltipView(ContainerNode rootNode, IHierarchicContentManager contentManager, InputManager inputManager) 
            : base(rootNode, contentManager, inputManager)
        { }

        /// <summary>
        /// Returns itself so the controller can chain it right after creation; the needed value
        /// goes to the level-up node and the completed value to the current node.
        /// </summary>
        public IExperienceTooltipView WithExperience(long completed, long needed)
        {
            _tt_levelup_xp.SetText(needed.ToCommaSeparatedString());
            _tt_current_xp.SetText(completed.ToCommaSeparatedString());

            return this;
        }

        /// <summary>
        /// Sizes the tooltip by the bounding rectangle of its content node.
        /// </summary>
        protected override Rectangle GetBoundingRect()
        {
            return Content.BoundingRect;
        }

        protected override void InitializeComponents()
        {
            _tt_levelup_xp = _rootNode.FindById<BitmapTextNode>("tt_levelup_xp");
            _tt_current_xp = _rootNode.FindById<BitmapTextNode>("tt_current_xp");

            base.InitializeComponents();
        }
    }
}
