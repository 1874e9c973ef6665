/*
 * Declares a synchronous factory that builds an ICounter from an existing summary view and reports
 * the outcome through an OperationResult.
 */
using BB.Bingo.Common.Counter;
using BB.Bingo.RoomModules.SecretKey.RoundSummary.Views;
using Core;

namespace BB.Bingo.RoomModules.SecretKey.RoundSummary
{
    internal interface ISecretKeySummaryCounterFactory
    {
        OperationResult<ICounter> Create(ISecretKeySummaryView baseView);
    }
}
