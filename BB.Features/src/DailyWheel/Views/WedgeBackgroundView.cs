/*
 * Wedge background whose colors are states on the root node's state holder, named by index;
 * GetColorsCount counts them and SetColor switches to one.
 */
using BB.Assets;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.MonosyneExt.Utils;

namespace BB.Features.DailyWheel.Views
{
    public class WedgeBackgroundView : UiControl, IWedgeBackgroundView
    {
        /// <summary>
        /// State names are the bare index text, so color 2 is state "2".
        /// </summary>
        private const string ColorStateFormat = "{0}";

        private readonly IControlComponentHolder _states;

        public WedgeBackgroundView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _states = (IControlComponentHolder)rootNode;
        }

        /// <summary>
        /// Counts consecutive states from "0" upward and stops at the first gap, so states 0, 1, 2
        /// and 4 give a count of 3.
        /// </summary>
        public int GetColorsCount()
        {
            var index = 0;
            var count = 0;
            while (_states.ActionsCollection.ContainsKey(string.Format(ColorStateFormat, index++)))
            {
                count++;
            }

            return count;
        }

        public void SetColor(int index)
        {
            _states.ToState(string.Format(ColorStateFormat, index));
        }
    }
}
