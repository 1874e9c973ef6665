/*
 * Popup for the garden seeds unlock. Its constructor looks up two required state holders, one for
 * the popup animation and one for the category look. SetupView picks the category state by order
 * number, and ShowAsync plays the show state.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.CookingFlow.SeedsUnlocked
{
    internal class ChefGardenSeedsUnlockedPopup : Popup<Unit>,
        IChefGardenSeedsUnlockedPopup
    {
        private readonly IControlComponentHolder _popupStates;
        private readonly IControlComponentHolder _categoryStates;

        public ChefGardenSeedsUnlockedPopup(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup");
            _categoryStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("category");
        }

        public Task ShowAsync() => _popupStates.ToStateAsync("show");

        /// <summary>
        /// The state name is built from the order: categoryOrder 3 selects "category_3", so the
        /// asset needs a matching state for every order it can get.
        /// </summary>
        public void SetupView(int categoryOrder) => _categoryStates.ToState($"category_{categoryOrder}");
    }
}
