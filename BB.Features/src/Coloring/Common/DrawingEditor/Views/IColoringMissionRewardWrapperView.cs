using System.Threading.Tasks;
using System;
using BB.Assets;

namespace BB.Features.Coloring.Common.DrawingEditor.Views;

/// <summary>
/// Wraps a reward view for mission rewards.
/// </summary>
internal interface IColoringMissionRewardWrapperView : IContentView, ContentSystem.Scenes.IDisposableOwner, IDisposable
{
	void SetRewardView(IContentView view, string description);

	Task ShowAsync();

	/// <summary>
	/// When withFlying is true, the reward flies away as the view hides.
	/// </summary>
	Task HideAsync(bool withFlying);
}
