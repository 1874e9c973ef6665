/*
 * Collects class-typed data from an IDataEnumerator of the same type.
 */
namespace BB.Features.Communication
{
    public interface IRequestCollector<T> where T : class
    {
        void Collect(IDataEnumerator<T> enumerator);
    }
}
