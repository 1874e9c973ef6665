/*
 * Declares a dock wrapper view that adds and removes icon nodes, switches between locked, unlocked
 * and coming-soon states, and unlocks asynchronously.
 */
using BB.Assets;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Features.FeaturedDocks.Views
{
	public interface ILockableDockWrapperView : IContentView
	{
		void AddIcon(AbstractNode iconNode);

		void RemoveIcon(AbstractNode iconNode);

		void SetLocked();

		void SetUnlocked();

		Task UnlockAsync();
		
		void SetComingSoon();
	}
}
