/*
 * Map label that displays the level at which a city unlocks. The level number is written into the
 * level_txt text node, which is found by id along with the xp icon when components are
 * initialized.
 */
using BB.Assets;
using BB.Features.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.V3;
using PackageAttributes;


namespace BB.App.Map.Views.Labels
{
    [ SceneResource("builtin/hud/map", "level.object") ]
    public class LevelView : UiControl, 
                             ILevelView
    {
        public LevelView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
        }


        public new string Placeholder => "level_placeholder";
        /// <summary>
        /// Write-only. The number is written as decimal text, so 25 shows as "25".
        /// </summary>
        public int UnlocksAt { set => _level_txt.SetText(value.ToString()); }

        /// <summary>
        /// The nodes are located before the base initialization runs.
        /// </summary>
        protected override void InitializeComponents()
        {
            _xp_icon = _rootNode.FindById<ControlNode>("xp_icon");
            _level_txt = _rootNode.FindById<BitmapTextNode>("level_txt");
            base.InitializeComponents();
        }

        private ControlNode _xp_icon;
        private BitmapTextNode _level_txt;
    }
}
