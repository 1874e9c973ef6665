/*
 * Selects, from a fixed set of services, the one whose SupportedKey equals the requested key;
 * TryCreate reports a miss with false and default, and Create turns a miss into
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;

namespace BB.Features.Payments.Common.GenericFactory {
	internal class Factory<TKey, TService> : IFactory<TKey, TService> where TService: ISupportable<TKey> {
		private readonly IEnumerable<TService> _services;

		public Factory(TService[] services) {
			_services = services;
		}

		public bool TryCreate(TKey key, out TService service) {
			// Linear scan in array order, so the first match wins if keys repeat; the registered
			// instance itself is returned, not a new one.
			foreach (TService svc in _services) {
				if (svc.SupportedKey.Equals(key)) {
					service = svc;
					return true;
				}
			}
			service = default(TService);
			return false;
		}

		public TService Create(TKey key) {
			if (TryCreate(key, out TService service)) {
				return service;
			}
			throw new NotSupportedException($"Key {key} is not supported for service {typeof(TService)}.");
		}
	}
}
