using System.Collections.Generic;

namespace IXTALOR.Stomp.Protocols {
    /// <summary>
    /// The ids of the last messages received over the connections of one session, so a message the
    /// node delivers again after a reconnect is raised once.
    /// </summary>
    public class StompMessageHistory {
        private const int Capacity = 1024;

        private readonly HashSet<string> _ids = new HashSet<string>();
        private readonly Queue<string> _order = new Queue<string>();

        /// <summary>
        /// False when the id was already seen; the oldest ids are forgotten past the capacity.
        /// </summary>
        public bool Add(string messageId) {
            lock (_ids) {
                if (!_ids.Add(messageId)) {
                    return false;
                }

                _order.Enqueue(messageId);
                if (_order.Count > Capacity) {
                    _ids.Remove(_order.Dequeue());
                }

                return true;
            }
        }
    }
}
