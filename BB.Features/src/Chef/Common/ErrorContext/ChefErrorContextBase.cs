/*
 * Base class for chef error contexts; every subclass reports the Chef domain code and the fixed
 * message "Chef error.".
 */
using BB.Features.ErrorHandling.ErrorReporter;

namespace BB.Features.Chef.Common.ErrorContext
{
    internal abstract class ChefErrorContextBase : ErrorContextBase
    {
        public override DomainCode DomainCode => DomainCode.Chef;
        public override string DomainMessage => "Chef error.";
    }
}
