using System;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Views
{
	/// <summary>
	/// A widget of the unified progressive over one scene container, which owns what the widget owns.
	/// </summary>
	internal interface IUnifiedProgressiveWidgetView : IDisposableOwner, IDisposable
	{
		ContainerNode Content { get; }
	}
}
