/*
 * Builds a FriendsListComponent directly from the DTO's friends data without validation; the
 * binder later treats a null list as empty.
 */
using BB.Features.FeaturedSystem.Actions;
using BB.Features.FeaturedSystem.Components.Factory;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.FeaturedSystem.Modules.FriendsList.Components
{
	internal class FriendsListComponentFactory : ComponentFactoryBase
	{
		public FriendsListComponentFactory(IComponentActionsFactory actionsFactory) : base(actionsFactory)
		{
		}

		public override ComponentType SupportedComponent => ComponentType.FriendsList;

		protected override ComponentModel Create(ComponentDto component, ComponentModel parent) =>
			new FriendsListComponent(component.data.friends);
	}
}
