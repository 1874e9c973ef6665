/*
 * Produces a sequence of T items, which IRequestCollector implementations consume.
 */
using System.Collections.Generic;

namespace BB.Features.Communication
{
    public interface IDataEnumerator<T>
    {
        IEnumerable<T> Enumerate();
    }
}
