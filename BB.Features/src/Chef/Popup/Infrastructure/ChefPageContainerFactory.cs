/*
 * Builds a child IoC scope for each chef popup page by loading that page's composition modules
 * into it. Create picks a module list by page, and CreateInternal opens a named scope on the
 * injected container whose builder callback loads each module in list order. The lists are lazy
 * iterators, so module objects are created only while the callback enumerates them, and each
 * Create call makes fresh instances. Subclasses can replace the Main/Kitchen, Garden and
 * GoldenPantry lists through the virtual methods; the other lists are fixed.
 */
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Composition.Common;
using BB.Features.Chef.Popup.Garden.Composition;
using BB.Features.Chef.Popup.GoldenPantry.Composition;
using BB.Features.Chef.Popup.Kitchen.Composition;
using BB.Features.Chef.Popup.Leaderboard.Composition;
using BB.Features.Chef.Popup.Main.Composition;
using BB.Features.Chef.Popup.Pantry.Composition;
using BB.Features.Chef.Popup.Rules.Composition;
using BB.Features.Chef.Popup.TiersMap.Composition;
using BB.Features.Composition.Infra;
using BB.Utils;
using Ioc;
using System;
using System.Collections.Generic;

namespace BB.Features.Chef.Popup.Infrastructure
{
    internal abstract class ChefPageContainerFactory : IChefPageContainerFactory
    {
        private readonly IContainer _container;

        protected ChefPageContainerFactory(IContainer container)
        {
            _container = container;
        }

        public IContainer Create(ChefPage page)
        {
            switch (page)
            {
                // Main and Kitchen share one scope named ChefMainPage, which holds both page
                // modules.
                case ChefPage.Main:
                case ChefPage.Kitchen:
                    return CreateInternal("ChefMainPage", CreateMainPageModules());
                case ChefPage.Pantry:
                    return CreateInternal("ChefPantryPage", CreatePantryPageModules());
                case ChefPage.GoldenPantry:
                    return CreateInternal("ChefGoldenPantryPage", CreateGoldenPantryPageModules());
                case ChefPage.Rules:
                    return CreateInternal("ChefRulesPage", CreateRulesPageModules());
                case ChefPage.Leaderboard:
                    return CreateInternal("ChefLeaderBoardPage", CreateLeaderBoardPageModules());
                case ChefPage.TiersMap:
                    return CreateInternal("ChefTiersMapPage", CreateTiersMapPageModules());
                case ChefPage.Garden:
                    return CreateInternal("ChefGardenPage", CreateGardenPageModules());
                // Undefined throws NotSupportedException; a value outside the enum throws
                // ArgumentOutOfRangeException.
                case ChefPage.Undefined:
                    throw new NotSupportedException();
                default:
                    throw new ArgumentOutOfRangeException(nameof(page), page, null);
            }
        }

        /// <summary>
        /// The ingredient info popup module follows the pantry page module, so the Pantry scope
        /// gets two modules.
        /// </summary>
        protected IEnumerable<ICompositionModule> CreatePantryPageModules()
        {
            yield return new ChefPantryPageModule();
            
            foreach (ICompositionModule module in CreateIngredientInfoPopupModules())
            {
                yield return module;
            }
        }

        protected virtual IEnumerable<ICompositionModule> CreateGoldenPantryPageModules()
        {
            yield return new ChefGoldenPantryPageModule();
            yield return new ChefMenuModule();
        }

        protected IEnumerable<ICompositionModule> CreateRulesPageModules()
        {
            yield return new ChefRulesPageModule();
        }

        protected IEnumerable<ICompositionModule> CreateLeaderBoardPageModules()
        {
            yield return new ChefLeaderBoardPageModule();
            yield return new ChefBannersModule();
        }

        protected IEnumerable<ICompositionModule> CreateTiersMapPageModules()
        {
            yield return new ChefTiersMapPageModule();
            yield return new ChefHourlyChestModule();
        }

        protected IEnumerable<ICompositionModule> CreatePantryButtonModules()
        {
            yield return new ChefPantryButtonModule();
        }

        protected IEnumerable<ICompositionModule> CreateIngredientInfoPopupModules()
        {
            yield return new ChefIngredientInfoPopupModule();
        }

        /// <summary>
        /// The base list has eight modules: the six listed here, then the pantry button and
        /// ingredient info popup modules. Several of them also appear in other pages' lists, such
        /// as the hourly chest module for TiersMap and the menu module for GoldenPantry; each scope
        /// gets its own instances.
        /// </summary>
        protected virtual IEnumerable<ICompositionModule> CreateMainPageModules()
        {
            yield return new ChefMainPageModule();
            yield return new ChefKitchenPageModule();
            yield return new ChefHourlyChestModule();
            yield return new ChefMenuModule();
            yield return new ChefBannersModule();
            yield return new ChefWateringPromoModule();

            foreach (ICompositionModule module in CreatePantryButtonModules())
            {
                yield return module;
            }

            foreach (ICompositionModule module in CreateIngredientInfoPopupModules())
            {
                yield return module;
            }
        }

        /// <summary>
        /// The base list has four modules, sharing the watering promo, pantry button and ingredient
        /// info popup modules with the main page list.
        /// </summary>
        protected virtual IEnumerable<ICompositionModule> CreateGardenPageModules()
        {
            yield return new ChefGardenPageModule();
            yield return new ChefWateringPromoModule();

            foreach (ICompositionModule module in CreatePantryButtonModules())
            {
                yield return module;
            }

            foreach (ICompositionModule module in CreateIngredientInfoPopupModules())
            {
                yield return module;
            }
        }

        private IContainer CreateInternal(string name, IEnumerable<ICompositionModule> modules)
        {
            // The scope name and a builder callback go to OpenScope; the callback enumerates the
            // module list and loads each module into the builder in the order it is yielded.
            return _container.OpenScope(name, builder =>
            {
                modules.ForEach(module => module.Load(builder));
            });
        }
    }
}
