/*
 * A typed list of TransactionLog entries that adds no members of its own.
 */
using System.Collections.Generic;

using Log = lornerex.NorvaBex.Core.TransactionLog;

namespace lornerex.NorvaBex.Core {
 internal class TransactionLogs: System.Collections.Generic.List<Log>
 {
 }
}
