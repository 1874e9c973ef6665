/*
 * Extends the main chef menu view with a collapsed label state and an expanded menu state,
 * switched through AppearingStates. The expander and collapse buttons both raise
 * ExpandButtonClicked, leaving the controller to choose the direction from IsExpanded.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Components;
using BB.Features.Chef.Popup.Common.Menu;
using BB.Features.Chef.Popup.Common.Menu.Navigation;
using BB.Features.Chef.Popup.Main.Menu.Main;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Chef.Popup.GoldenPantry.Menu
{
    internal class ChefGoldenPantryMenuView : ChefMainMenuView, IChefGoldenPantryMenuView
    {
        public ChefGoldenPantryMenuView(ContainerNode rootNode, IHierarchicContentManager hierarchicContentManager,
            IUiFactory uiFactory, IDynamicEffectsService dynamicEffectsService,
            Func<ContainerNode, IChefMenuCategoryComponent> componentFactory,
            Func<ContainerNode, IChefMenuCharacterComponent> characterComponentFactory) : base(rootNode,
            hierarchicContentManager, uiFactory, dynamicEffectsService, componentFactory, characterComponentFactory)
        {
            rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_expander").Clicked += () => ExpandButtonClicked();
            rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_collapse").Clicked += () => ExpandButtonClicked();
        }

        /// <summary>
        /// Set at the start of each transition, not its end, so it reflects the target state while
        /// the animation runs.
        /// </summary>
        public bool IsExpanded { get; private set; }

        public event Action ExpandButtonClicked = delegate { };

        /// <summary>
        /// Each transition blocks user events until its state change finishes. Because the block is
        /// scoped by using, blocking is lifted even if the token cancels the await.
        /// </summary>
        public async Task ShowCollapsedAsync(CancellationToken token)
        {
            using (BlockUserEvents())
            {
                await AppearingStates.ToStateAsync("show_label", token);
            }
        }

        public async Task ExpandAsync(CancellationToken token)
        {
            using (BlockUserEvents())
            {
                IsExpanded = true;
                await AppearingStates.ToStateAsync("show_menu", token);
            }
        }

        public async Task CollapseAsync(CancellationToken token)
        {
            using (BlockUserEvents())
            {
                IsExpanded = false;
                await AppearingStates.ToStateAsync("hide_to_label", token);
            }
        }

        /// <summary>
        /// Turns blocking on immediately and returns a disposable that turns it off, so callers can
        /// scope it with using.
        /// </summary>
        private IDisposable BlockUserEvents()
        {
            BlockUserEvents(true);
            return new DisposableSource(() => BlockUserEvents(false));
        }
    }
}
