/*
 * Announces the new round number, then closes itself when its "start" animation finishes. It has
 * no buttons and ignores back. WithRound must come before ShowInfo so the number is in place while
 * the animation plays.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Albums.Common.Recomplete.Views
{
    internal class RoundPopup : Popup<Unit>, IRoundPopup
    {
        #region Constants

        private const string RoundFormat = "{0}!";

        #endregion

        #region Fields

        private readonly AbstractTextRendererNode _roundTextNode;
        private readonly IControlComponentHolder _animationHolder;

        #endregion

        #region Constructors

        public RoundPopup(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _roundTextNode = _rootNode.FindById<AbstractTextRendererNode>("tf_round");
            _animationHolder = _rootNode.FindById<IControlComponentHolder>("animation");

            IgnoreBackButton();
        }

        #endregion

        #region Implementation of IRoundPopup

        public IRoundPopup WithRound(int round)
        {
            // Formats the round with ToCommaSeparatedString and a trailing exclamation mark.
            _roundTextNode.SetText(string.Format(RoundFormat, round.ToCommaSeparatedString()));
            return this;
        }

        /// <summary>
        /// Being async void, callers cannot await it; the popup's own close marks the end.
        /// </summary>
        public async void ShowInfo()
        {
            await _animationHolder.ToStateAsync("start");

            DoClose(Unit.Nothing);
        }

        #endregion
    }
}
