/*
 * Selection round view over content that already exists in a parent scene. Ownership and disposed
 * state are delegated to that content node, and the view reports itself as not attachable.
 */
using System;
using BB.Slots.Features.SelectionGames.Controllers;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.SelectionGames.Views
{
	internal class IntegratedSelectionRoundView : ISelectionRoundView
	{
		public IntegratedSelectionRoundView(ContainerNode content)
		{
			Content = content;
		}

		public bool IsAttachable => false;

		public ContainerNode Content { get; }

		public bool IsDisposed => Content.IsDisposed;

		public T AddOwnership<T>(T obj) where T : IDisposable
		{
			return Content.AddOwnership(obj);
		}

		public T RemoveOwnership<T>(T obj) where T : IDisposable
		{
			return Content.RemoveOwnership(obj);
		}

		public void Dispose()
		{
			//owned by parent
		}
	}
}
