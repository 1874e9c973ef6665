/*
 * Tooltip that shows a level number. Its text node is looked up when the base class initializes
 * components, and its bounds are the root node's bounding rectangle.
 */
using System;
using BB.UI;
using BB.UI.Controls;
using Monosyne.Content;
using Monosyne.Scene.V3;
using BB.MonosyneExt;

namespace BB.Features.DailyWheel.Views
{
    public class NextLevelTooltip : OneWayTooltip, INextLevelTooltip
    {
        private AbstractTextRendererNode _levelText;

        public NextLevelTooltip(ContainerNode rootNode, IHierarchicContentManager contentManager, InputManager inputManager)
            : base(rootNode, contentManager, inputManager)
        {
        }

        /// <summary>
        /// Writes the level as plain digits. It needs InitializeComponents to have run first,
        /// because _levelText is assigned there.
        /// </summary>
        public void SetLevel(int level)
        {
            _levelText.SetText(level.ToString());
        }

        /// <summary>
        /// Throws ArgumentNullException if the layout lacks the text node; otherwise the base class
        /// completes its setup afterwards.
        /// </summary>
        protected override void InitializeComponents()
        {
            _levelText = _rootNode.FindById<AbstractTextRendererNode>("next_level_tooltip_txt");
            if (_levelText == null)
            {
                throw new ArgumentNullException("next_level_tooltip_txt", "Element couldn't be found.");
            }
            
            base.InitializeComponents();
        }

        protected override Monosyne.Rectangle GetBoundingRect()
        {
            return _rootNode.BoundingRect;
        }
    }
}
