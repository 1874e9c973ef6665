/*
 * Level-complete popup built on SaveUpAnimPopupView. It finds one main crab placeholder and every
 * idle crab placeholder by id at construction. Callers read IdleCrabViewsCount to know how many
 * idle views to make, then hand all views to SetCrabViews in one call.
 */
using System.Collections.Generic;
using BB.Features.SaveUpGame.Common.Resources.Views.Popups;
using BB.Assets;
using BB.MonosyneExt;
using BB.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.PickCrab.Lobby.Resources.Popups
{
    
    internal class PickCrabLevelCompletePopupView : SaveUpAnimPopupView, IPickCrabLevelCompletePopupView
    {
        private readonly ContainerNode _crabPlaceholder;
        private readonly IReadOnlyList<ContainerNode> _idleCrabPlaceholders;

        public PickCrabLevelCompletePopupView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _crabPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("character_recomplete_ph");
            _idleCrabPlaceholders = rootNode.FindAllById<ContainerNode>("character_recomplete_idle_ph");
        }

        /// <summary>
        /// This is the number of idle placeholders found in the scene, so it is the minimum length
        /// SetCrabViews expects for its idle list.
        /// </summary>
        public int IdleCrabViewsCount => _idleCrabPlaceholders.Count;

        public void SetCrabViews(IContentView crabView, IReadOnlyList<IContentView> idleCrabViews)
        {
            _crabPlaceholder.AddChild(crabView);
            // Views are matched by position, so placeholder i receives idleCrabViews[i]. The list
            // needs at least IdleCrabViewsCount entries, and any extra entries are never added.
            _idleCrabPlaceholders.ForEach((v, index) => v.AddChild(idleCrabViews[index]));
        }
    }
}
