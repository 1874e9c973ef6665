/*
 * Stamp store that adds a stamp and lists stamps as a read-only collection.
 */
namespace BB.Features.Passport.Common
{
    using BB.Features.Passport.Models;
    using System.Collections.Generic;

    public interface IStampsRepository
    {
        void Add(Stamp stamp);
        IReadOnlyCollection<Stamp> List();
    }
}
