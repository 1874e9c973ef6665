/*
 * A disposable behavior on a canvas node, with add, animate, end-animation and remove steps.
 */
using System;
using System.Threading.Tasks;
using Monosyne.Scene.V3;

namespace BB.Controllers
{
	public interface IPartBehavior : IDisposable
	{
		ContainerNode Canvas { get; }
		
		void Add();
		Task AnimateAsync();
		void EndAnimate();
		void Remove();
	}
}
