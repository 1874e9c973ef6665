/*
 * Lets an object take over, or give up, disposing another object.
 */
using System;

namespace ContentSystem.Scenes
{
	public interface IDisposableOwner
	{
		T AddOwnership<T>(T obj) where T : IDisposable;
		T RemoveOwnership<T>(T obj) where T : IDisposable;
	}
}
