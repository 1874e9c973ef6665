/*
 * Turns chef reward containers into popup models for collecting ingredients. GetModels sorts the
 * containers into three kinds. Loose ingredients become one plain popup, and chests without
 * shuffles become one combined chest popup. Chests with shuffles become one popup per staged chest
 * id. Each chest popup groups its containers by chest type, builds an ingredient list per chest,
 * and sums the ingredients across chests into a summary. The chef id comes from the first
 * ingredient, and the tip and share post come from the first ingredient that carries one.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Chef.External.CollectIngredients.Common;
using BB.Features.Chef.External.CollectIngredients.FromChest;
using BB.Features.Chef.External.CollectIngredients.NotFromChest;
using BB.Features.Chef.External.Tips.Models;
using BB.Features.Chef.Infrastructure;
using BB.Features.Communication;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Feed.Model;
using BB.Features.Models.Rewards;

namespace BB.Features.Chef.External.CollectIngredients.Infrastructure
{
    internal class ChefCollectIngredientsPopupModelProvider : IChefCollectIngredientsPopupModelProvider
    {
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
        private readonly IErrorHandler _errorHandler;
        private readonly AuthenticatedSession _authenticatedSession;

        public ChefCollectIngredientsPopupModelProvider(
            IChefResourcesPathResolver chefResourcesPathResolver,
            IErrorHandler errorHandler,
            AuthenticatedSession authenticatedSession)
        {
            _chefResourcesPathResolver = chefResourcesPathResolver;
            _errorHandler = errorHandler;
            _authenticatedSession = authenticatedSession;
        }

        public IReadOnlyList<ChefCollectIngredientsPopupModelBase> GetModels(IReadOnlyList<RewardModel> chefRewardContainers)
        {
            // Models are appended in a fixed order: plain ingredients, then chests without
            // shuffles, then one model per shuffle chest. Input that matches none of these yields
            // an empty list.
            List<ChefCollectIngredientsPopupModelBase> models = new List<ChefCollectIngredientsPopupModelBase>();

            List<RewardModel> ingredients = chefRewardContainers.Where(r => r.IsChefIngredient()).ToList();
            if (ingredients.Any())
            {
                models.Add(GetIngredientsModel(ingredients));
            }

            // Containers with zero shuffles are merged into a single chest popup whatever their
            // staged chest id.
            List<RewardModel> chestsContainingIngredients = chefRewardContainers.Where(r => r.ContainsChefIngredient() && r.Options.IngredientShufflesAmount == 0).ToList();
            if (chestsContainingIngredients.Any())
            {
                models.Add(GetChestModel(chestsContainingIngredients));
            }

            List<RewardModel> chestsContainingIngredientsWithShuffle = chefRewardContainers.Where(r => r.ContainsChefIngredient() && r.Options.IngredientShufflesAmount > 0).ToList();
            if (chestsContainingIngredientsWithShuffle.Any())
            {
                // Each distinct StagedChestUuid gets its own popup. Shuffle containers with ids X,
                // X and Y yield two popups, ordered by first appearance.
                models.AddRange(chestsContainingIngredientsWithShuffle.GroupBy(r => r.Options.StagedChestUuid).Select(g => GetChestWithShuffleModel(g.ToArray())));
            }

            return models;
        }
        
        /// <summary>
        /// Builds the model with the reward's own amount, then fills AmountInPantry from the pantry
        /// map keyed by item id. An item missing from the map keeps whatever value the constructor
        /// set.
        /// </summary>
        public ChefNewIngredientModel GetIngredientModel(RewardModel reward, IReadOnlyDictionary<int, long> ingredientsInPantry)
        {
            ChefNewIngredientModel ingredientModel = BuildIngredientModel(reward);
            if (ingredientsInPantry.TryGetValue(reward.ItemId, out long amountInPantry))
            {
                ingredientModel.AmountInPantry = amountInPantry;
            }
            
            return ingredientModel;
        }

        /// <summary>
        /// Returns the tip of the first reward that has one, or null when none does or the sequence
        /// is empty.
        /// </summary>
        public ChefExternalTipModel GetChefTipModel(IEnumerable<RewardModel> ingredients)
        {
            return ingredients.FirstOrDefault(r => r.Options.ChefTip != null)?.Options.ChefTip;
        }

        private ChefCollectIngredientsFromChestPopupModel GetChestModel(IReadOnlyList<RewardModel> chefRewardContainers)
        {
            // The inner ingredient rewards of all containers supply the chef id, tip and brag.
            // First() needs at least one of them to exist.
            RewardModel[] rewards = chefRewardContainers.SelectMany(r => r.Options.Rewards.Where(i => i.IsChefIngredient())).ToArray();

            return new ChefCollectIngredientsFromChestPopupModel(
                rewards.First().Options.ChefId,
                BuildChestGroupsModel(chefRewardContainers),
                BuildSummaryIngredientModels(chefRewardContainers, false),
                GetChefTipModel(rewards),
                GetFeedpostModel(rewards.FirstOrDefault(i => i.Options.Brag != null)));
        }
        
        private ChefCollectIngredientsPopupModel GetIngredientsModel(IReadOnlyList<RewardModel> ingredients)
        {
            // The chef id is read from the first ingredient, so the list must not be empty.
            // GetModels calls this only after checking that.
            return new ChefCollectIngredientsPopupModel(
                ingredients.First().Options.ChefId,
                BuildIngredientsModels(ingredients),
                GetChefTipModel(ingredients),
                GetFeedpostModel(ingredients.FirstOrDefault(r => r.Options.Brag != null)));
        }
        
        private ChefCollectIngredientsFromChestWithShufflePopupModel GetChestWithShuffleModel(IReadOnlyList<RewardModel> chefRewardContainers)
        {
            RewardModel[] rewards = chefRewardContainers.SelectMany(r => r.Options.Rewards.Where(i => i.IsChefIngredient())).ToArray();
            // This works like the plain chest popup, except that the summary ingredients are
            // marked shuffle-available and the shuffle counts per staged chest are attached.
            ChefIngredientShufflesModel shufflesModel = BuildIngredientShufflesModel(chefRewardContainers);
            
            return new ChefCollectIngredientsFromChestWithShufflePopupModel(
                rewards.First().Options.ChefId,
                BuildChestWithShuffleGroupsModel(chefRewardContainers),
                BuildSummaryIngredientModels(chefRewardContainers, true),
                shufflesModel,
                GetChefTipModel(rewards),
                GetFeedpostModel(rewards.FirstOrDefault(i => i.Options.Brag != null)));
        }

        private static ChefStoreBenefitModel BuildStoreBenefitModel(ChefStoreBenefitOptionsModel storeBenefit)
        {
            return new ChefStoreBenefitModel(storeBenefit.TierId, storeBenefit.Percent, storeBenefit.IsExtraMultiplier);
        }

        private IReadOnlyList<ChefIngredientCollectedViewModel> BuildIngredientsModels(IEnumerable<RewardModel> ingredients)
        {
            // The input is materialized once so that the count, the indexing and Take do not
            // enumerate it again.
            List<RewardModel> ingredientsList = ingredients.ToList();
            IEnumerable<RewardModel> ingredientsToBuild = ingredientsList;

            // When there are more than 23 ingredients, an error is reported with the first
            // ingredient's loot ids and only the first 23 are kept. For example, 30 ingredients
            // give one report and 23 models. Index 0 is read only inside this branch, so an empty
            // list simply yields an empty result.
            if (ingredientsList.Count > 23)
            {
                _errorHandler.Handle(new ReportableError(Errors.ChefDisplayIngredientsCapExceeded, $"Exceeded maximum ingredients number.\nloot_table_id: {ingredientsList[0].Options.LootTableId}\nloot_package_id: {ingredientsList[0].Options.LootPackageId}\nTotal ingredients count: {ingredientsList.Count};\nMax ingredients count: {23}", null));
                ingredientsToBuild = ingredientsList.Take(23);
            }

            return ingredientsToBuild.Select(r => BuildIngredientCollectedViewModel(r)).ToList();
        }

        /// <summary>
        /// A null amount falls back to the reward's own amount. The resolver's image-path method is
        /// passed as a delegate instead of being called here.
        /// </summary>
        private ChefIngredientCollectedViewModel BuildIngredientCollectedViewModel(RewardModel reward, long? amount = null, bool shuffleAvailable = false)
        {
            return new ChefIngredientCollectedViewModel(
                BuildIngredientModel(reward, amount ?? reward.Amount, shuffleAvailable),
                _chefResourcesPathResolver.GetIngredientImagePath);
        }

        /// <summary>
        /// Copies the reward's option flags into the model and pairs the item id with the given
        /// amount, or with the reward amount when none is given.
        /// </summary>
        private static ChefNewIngredientModel BuildIngredientModel(RewardModel reward, long? amount = null, bool shuffleAvailable = false)
        {
            return new ChefNewIngredientModel(
                reward.Options.ChefId,
                reward.Options.Rarity,
                reward.Options.IsTradable,
                reward.Options.IsSpecialIngredient,
                reward.Options.IsFeaturedIngredient,
                reward.Options.IsNew,
                reward.Options.IsIngredientFromUncookedDish,
                reward.Options.IngredientSignatureState,
                reward.Options.ChestSummaryOrder,
                new ChefPickedIngredientModel(reward.ItemId, amount ?? reward.Amount),
                shuffleAvailable);
        }

        /// <summary>
        /// There is one group per chest type, ordered by the type's first appearance. The skin
        /// comes from the group's first container, so a different skin on a later container of the
        /// same type is not used.
        /// </summary>
        private IReadOnlyList<ChefChestsGroupModel> BuildChestGroupsModel(IReadOnlyList<RewardModel> chefRewardContainers)
        {
            return chefRewardContainers
                .GroupBy(r => r.Options.ChestType)
                .Select(g => new ChefChestsGroupModel(
                    g.Key,
                    g.First().Options.ChestSkin,
                    BuildChestModels(g.ToList())
                ))
                .ToList();
        }
        
        /// <summary>
        /// The grouping matches the plain version, and the group's shuffle count is also read from
        /// its first container.
        /// </summary>
        private IReadOnlyList<ChefChestsGroupWithShuffleModel> BuildChestWithShuffleGroupsModel(IReadOnlyList<RewardModel> chefRewardContainers)
        {
            return chefRewardContainers
                .GroupBy(r => r.Options.ChestType)
                .Select(g => new ChefChestsGroupWithShuffleModel(
                    g.Key,
                    g.First().Options.ChestSkin,
                    BuildChestModels(g.ToList()),
                    g.First().Options.IngredientShufflesAmount
                ))
                .ToList();
        }

        /// <summary>
        /// Regular chests keep their input order. Only the first extra-loot chest and the first
        /// store-benefit chest are kept, and they are appended at the end with the benefit chest
        /// before the extra one. For example, [extra A, regular B, benefit C, extra D] gives [B, C,
        /// A], and D is dropped. An extra-loot container goes to the extra branch even if it also
        /// has a store benefit.
        /// </summary>
        private IReadOnlyList<ChefChestModel> BuildChestModels(IReadOnlyList<RewardModel> rewards)
        {
            List<ChefChestModel> chests = new List<ChefChestModel>();
            ChefChestModel extraChest = null;
            ChefChestModel storeBenefitChest = null;

            foreach (RewardModel reward in rewards)
            {
                if (reward.Options.IsExtraLoot)
                {
                    extraChest = extraChest ?? new ChefChestModel(BuildIngredientsModels(reward.Options.Rewards), true);
                }
                else if (reward.Options.ChefStoreBenefit != null)
                {
                    storeBenefitChest = storeBenefitChest ?? new ChefChestModel(BuildIngredientsModels(reward.Options.Rewards), storeBenefit: BuildStoreBenefitModel(reward.Options.ChefStoreBenefit));
                }
                else
                {
                    chests.Add(new ChefChestModel(BuildIngredientsModels(reward.Options.Rewards)));
                }
            }

            if (storeBenefitChest != null)
            {
                chests.Add(storeBenefitChest);
            }

            if (extraChest != null)
            {
                chests.Add(extraChest);
            }

            return chests;
        }

        private IReadOnlyList<ChefIngredientCollectedViewModel> BuildSummaryIngredientModels(IReadOnlyList<RewardModel> chefRewardContainers, bool shuffleAvailable)
        {
            // Ingredients from all containers are flattened, merged by item id with their amounts
            // summed, and sorted by summary order. For example, item 5 with amount 3 in one chest
            // and amount 4 in another becomes one entry of 7. The other fields come from the first
            // occurrence.
            return chefRewardContainers
                .SelectMany(c => c.Options.Rewards)
                .Where(x => x.IsChefIngredient())
                .GroupBy(r => r.ItemId)
                .Select(group =>
                {
                    RewardModel first = group.First();
                    long totalAmount = group.Sum(x => x.Amount);
                    
                    return BuildIngredientCollectedViewModel(first, totalAmount, shuffleAvailable);
                })
                .OrderBy(x => x.Model.SummaryOrder)
                .ToList();
        }
        
        private static ChefIngredientShufflesModel BuildIngredientShufflesModel(IReadOnlyList<RewardModel> rewards)
        {
            List<ChefIngredientShuffleModel> shufflesModels = new List<ChefIngredientShuffleModel>();
            foreach (RewardModel reward in rewards)
            {
                // Containers with a null id or a non-positive shuffle count are skipped, and so is
                // any id already added. The All check is false once an existing entry has the same
                // id, so each staged chest appears once with the count of its first container.
                if (reward.Options.StagedChestUuid == null
                    || reward.Options.IngredientShufflesAmount <= 0
                    || !shufflesModels.All(s => s.ChestUuid != reward.Options.StagedChestUuid))
                    continue;
                
                shufflesModels.Add(new ChefIngredientShuffleModel(reward.Options.StagedChestUuid, reward.Options.IngredientShufflesAmount));
            }

            return new ChefIngredientShufflesModel(shufflesModels);
        }

        private FeedpostModel GetFeedpostModel(RewardModel rewardModel)
        {
            // When the session cannot share, the empty post is returned before any brag is read.
            if (!_authenticatedSession.SupportsSharing)
            {
                return FeedpostModel.Empty;
            }
            
            // The reward may be null when no ingredient has a brag, and the null-conditional then
            // passes a null brag.
            return Feedpost.FromBragInfo(rewardModel?.Options.Brag);
        }
    }
}
