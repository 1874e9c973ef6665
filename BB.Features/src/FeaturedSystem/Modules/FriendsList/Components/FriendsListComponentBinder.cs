/*
 * Binds a friends-list component to the view. Each friend becomes an enabled, selected
 * FriendViewModel. The list goes to the view facade and is stored in the binding context under
 * "friends", so later code reads the same list instance.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Modules.FriendsList.Components;
using BB.Features.FeaturedSystem.Preloading.Models;
using BB.Features.FeaturedSystem.Preloading.Settings;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Views;
using BB.Features.GiftCenter;
using BB.Features.GiftCenter.Models;
using Core.Utils;

namespace BB.Features.FeaturedSystem.Modules.FriendsList.Components
{
	internal class FriendsListComponentBinder : ComponentBinderBase<FriendsListComponent>
	{
		public const string FriendModelsKey = "friends";

		public FriendsListComponentBinder(IFeaturedSystemPreloadingSettings featuredSystemPreloadingSettings) : base(ComponentType.FriendsList, featuredSystemPreloadingSettings)
		{
		}

		protected override void OnBind(PreloadComponentModel preloadComponent, IFeaturedViewFacade viewFacade, IComponentsBindingContext bindingContext)
		{
			var component = (FriendsListComponent)preloadComponent.Component;

			// A null Friends list is treated as empty, so the view and the context receive an
			// empty list rather than null.
			var friendModels = (component.Friends ?? Enumerable.Empty<FriendsListFriendModel>()).Select(CreateFriendViewModel).ToList();
			viewFacade.SetupFriendsList(friendModels);

			bindingContext.SetData(FriendModelsKey, friendModels);
		}

		protected override Task OnBindAsync(FriendsListComponent component, IFeaturedViewFacade viewFacade, IComponentsBindingContext bindingContext)
		{
			// The async path wraps the component in a plain PreloadComponentModel and reuses the
			// synchronous bind, returning an already completed task.
			OnBind(new PreloadComponentModel(component), viewFacade, bindingContext);
			return TaskUtils.CompletedTask;
		}

		/// <summary>
		/// Only Id, first and last name and PictureUrl come from the model; Uid and Name are not
		/// used, and the remaining arguments are fixed values with GiftingStateType.None.
		/// </summary>
		private static FriendViewModel CreateFriendViewModel(FriendsListFriendModel model) => new FriendViewModel(
			null, model.Id, model.FirstName, model.LastName, null,
			false, 0, false, 0, 0,
			model.PictureUrl,null,GiftingStateType.None,null)
		{
			IsEnabled = true,
			IsSelected = true
		};
	}
}
