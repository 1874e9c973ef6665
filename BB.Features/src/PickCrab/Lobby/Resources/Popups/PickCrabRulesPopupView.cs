/*
 * Rules popup that finds every crab placeholder by id and fills them by position from a list of
 * views. Callers read CrabsCount to size that list. The play button is registered through
 * HandleCloseButton.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Controllers;
using BB.MonosyneExt;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Scene.V3;

namespace BB.Features.PickCrab.Lobby.Resources.Popups
{

    internal class PickCrabRulesPopupView : PopupViewBase<Unit>, IPickCrabRulesPopupView
    {
        private readonly IReadOnlyList<ContainerNode> _crabPlaceholders;

        public PickCrabRulesPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _crabPlaceholders = rootNode.FindAllById<ContainerNode>("character_ph");
            HandleCloseButton(rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_play"));
        }

        public int CrabsCount => _crabPlaceholders.Count;

        public void SetupCrabs(IReadOnlyList<IContentView> crabView)
        {
            // Placeholder i receives crabView[i], so the list must hold at least CrabsCount views,
            // and any beyond that are left unused.
            _crabPlaceholders.ForEach((v, index) => v.AddChild(crabView[index]));
        }
    }
}
