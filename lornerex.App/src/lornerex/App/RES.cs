/*
 * Caches a subclass-loaded value: GetResource returns the strong copy if one is held, else a live
 * weak target, else calls LoadValue and keeps the result weakly, and also strongly when
 * KeepRefrence is true.
 */
using System;

namespace lornerex.App
{
	public abstract class RES<T> where T : class
	{
		public RES_SOURCE Source { get; }
		public string Path { get; }
		public bool KeepRefrence { get; }

		protected abstract T LoadValue();

		private WeakReference<T> weakRef;
		private T strongRef;

		public RES(RES_SOURCE source, string path, bool keepReference)
		{
			Source = source;
			Path = path;
			KeepRefrence = keepReference;
		}

		public T GetResource()
		{
			if (strongRef != null)
			{
				return strongRef;
			}

			if (weakRef != null)
			{
				if (weakRef.TryGetTarget(out var resource))
				{
					return resource;
				}

				// Cleared so that a collected target is loaded again.
				weakRef = null;
			}

			var value = LoadValue();
			weakRef = new WeakReference<T>(value);

			if (KeepRefrence)
			{
				strongRef = value;
			}

			return value;
		}
	}
}
