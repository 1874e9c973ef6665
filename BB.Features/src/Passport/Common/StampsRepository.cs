/*
 * In-memory append-only stamp list kept in insertion order. List returns the live list, so later
 * additions show through it.
 */
using System.Collections.Generic;
using BB.Features.Passport.Models;

namespace BB.Features.Passport.Common
{
	internal class StampsRepository : IStampsRepository
	{
		private readonly List<Stamp> _stamps = new List<Stamp>();

		public void Add(Stamp stamp)
		{
			_stamps.Add(stamp);
		}

		public IReadOnlyCollection<Stamp> List()
		{
			return _stamps;
		}
	}
}
