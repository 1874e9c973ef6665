/*
 * User-side powerup icon that raises Clicked with its slot Index whenever the layout's powerup_btn
 * is clicked.
 */
using System;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Pvp.Duel.Modules.Powerups.Layout
{
    internal class PvpUserPowerupIconView : PvpPowerupIconView, IPvpUserPowerupIconView
    {
        /// <summary>
        /// The empty default handler lets Clicked be raised when nothing has subscribed.
        /// </summary>
        public event Action<int> Clicked = a => { };

        public PvpUserPowerupIconView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            var pwButton = rootNode.FindById<AbstractButtonNode>("powerup_btn");
            // Index is read at click time, so a value set after construction is the one reported.
            pwButton.Clicked += () => Clicked(Index);
        }
    }
}
