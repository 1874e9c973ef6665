/*
 * Pairs a chef API command result with the exception raised by the request, if any.
 */
using System;

namespace BB.Features.Chef.Infrastructure.Communication
{
    internal class ChefRequestDataResult
    {
        public readonly ChefApiCommandResult ApiCommandResult;
        public readonly Exception RequestException;

        public ChefRequestDataResult(ChefApiCommandResult apiCommandResult, Exception requestException)
        {
            ApiCommandResult = apiCommandResult;
            RequestException = requestException;
        }
    }
}
