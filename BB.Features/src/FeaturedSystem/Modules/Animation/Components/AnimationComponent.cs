/*
 * Component model tagged ComponentType.Animation that holds the loop, manageability and
 * synchronization flags, fixed at construction; the factory only allows synchronization together
 * with looping.
 */
using BB.Features.FeaturedSystem.Components.Model;

namespace BB.Features.FeaturedSystem.Modules.Animation.Components
{
	public class AnimationComponent : ComponentModel
	{
		public readonly bool Loop;
		public readonly bool IsManageable;
		public readonly bool NeedSynchronized;

		public AnimationComponent(bool loop, bool isManageable, bool needSynchronized) : base(ComponentType.Animation)
		{
			Loop = loop;
			IsManageable = isManageable;
			NeedSynchronized = needSynchronized;
		}
	}
}
