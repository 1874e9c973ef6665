/*
 * Tooltip view for a locked category set, given its set through DefineSetModel.
 */
using Monosyne;
using Monosyne.Scene.V3;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Chef.Domain.Models;
using ContentSystem.Scenes;

namespace BB.Features.Chef.Popup.Common.Menu
{
	internal interface IChefMenuSetLockedTooltip : IContentView, IDisposableOwner
	{
		/// <summary>
		/// Shows inside a container node at a world position, the Vector2D type the set navigation
		/// component returns for a locked set.
		/// </summary>
		Task ShowAsync(ContainerNode node, Vector2D worldPosition, System.Threading.CancellationToken token);
		void DefineSetModel(CategorySetModel setModel);
	}
}
