/*
 * Creates reward item views for chef rewards: ingredient views and two garden boost views.
 * Ingredient views pick a template and an image size from where the reward is shown. Boost views
 * are remote resource nodes sized to the given size and wrapped as reward item content.
 */
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Chef.Common;
using BB.Features.Chef.Infrastructure;
using BB.Features.Resources.Remote;
using BB.Features.Rewards;
using BB.Features.Rewards.Views;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.External.Rewards
{
	internal class ChefRewardViewFactory : IChefRewardViewFactory
	{
		public ChefRewardViewFactory(Game game, IChefResourcesPathResolver resourcesPathResolver, IRemoteResourceLoader remoteResourceLoader)
		{
			_game = game;
			_resourcesPathResolver = resourcesPathResolver;
			_remoteResourceLoader = remoteResourceLoader;
		}

		public IContentView CreateIngredientView(ChefIngredientOptions chefIngredientOptions, Size size, RewardDestination rewardDestination)
		{
			// These defaults apply to every destination not handled in the switch below.
			var ingredientTemplateType = ChefIngredientTemplateType.Fs;
			var resourceSize = ChefResourceSize.Medium;

			// Quest and room badge destinations use their own templates with small images. For
			// example, RoomBadge gives the Bff template with Small images.
			switch (rewardDestination)
			{
				case RewardDestination.QuestV2:
					ingredientTemplateType = ChefIngredientTemplateType.Quest;
					resourceSize = ChefResourceSize.Small;
					break;

				case RewardDestination.RoomBadge:
					ingredientTemplateType = ChefIngredientTemplateType.Bff;
					resourceSize = ChefResourceSize.Small;
					break;
			}

			return CreateAndConfigureIngredientView(
				_resourcesPathResolver.GetIngredientTemplatePath(chefIngredientOptions.ChefId, ingredientTemplateType), chefIngredientOptions, size, resourceSize);
		}

		public IContentView CreateGardenWateringMultiplierBoostView(Size size)
		{
			return CreateBoostView(size, _resourcesPathResolver.GetGardenWateringMultiplierBoostViewPath());
		}

		public IContentView CreateGardenAutoWateringBoostView(Size size)
		{
			return CreateBoostView(size, _resourcesPathResolver.GetGardenAutoWateringBoostViewPath());
		}

		private IContentView CreateAndConfigureIngredientView(
			string path, ChefIngredientOptions chefIngredientOptions, Size size, ChefResourceSize chefResourceSize)
		{
			var imagePath = _resourcesPathResolver.GetIngredientImagePath(chefIngredientOptions.ChefId, chefIngredientOptions.IngredientId, chefResourceSize);
			return new ChefIngredientRewardView(_game, _remoteResourceLoader, path, imagePath, size, chefIngredientOptions);
		}

		private IContentView CreateBoostView(Size size, string boostViewPath)
		{
			// The node loads its content from the given path through the remote loader. The rect
			// is set before the path.
			var view = new RemoteResourceNode<RemoteResourceContentView>(_game, _remoteResourceLoader, true);
			view.BoundingRect = new Rectangle(size);
			view.Path = boostViewPath;
			return new RewardItemContentView(view);
		}

		private readonly Game _game;
		private readonly IChefResourcesPathResolver _resourcesPathResolver;
		private readonly IRemoteResourceLoader _remoteResourceLoader;
	}
}
