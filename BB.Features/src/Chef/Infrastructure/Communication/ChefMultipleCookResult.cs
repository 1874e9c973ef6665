/*
 * Carries the outcome of a chef multiple-cook API command together with the number of items
 * cooked.
 */
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Communication.Converters;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using Core;
using Newtonsoft.Json;

namespace BB.Features.Chef.Infrastructure.Communication
{
    internal class ChefMultipleCookResult
    {
        public readonly ChefApiCommandResult CommandResult;
        /// <summary>
        /// Defaults to 0 when the constructor is given only the command result.
        /// </summary>
        public readonly int CookedCount;

        public ChefMultipleCookResult(ChefApiCommandResult commandResult, int cookedCount = 0)
        {
            CommandResult = commandResult;
            CookedCount = cookedCount;
        }
    }
}
