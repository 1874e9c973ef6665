using System.Collections.Generic;

namespace IXTALOR {
    /// <summary>
    /// A payload with its headers; AcknowledgeId is set when the message is tracked for delivery.
    /// </summary>
    public class Message<TPayload> {
        public Message(TPayload payload, IDictionary<string, string> headers = null) {
            Payload = payload;
            Headers = headers ?? new Dictionary<string, string>();
        }

        public TPayload Payload { get; }
        public IDictionary<string, string> Headers { get; }
        public string AcknowledgeId { get; set; }

        public override string ToString() {
            return $"Message(acknowledgeId={AcknowledgeId}, headers={string.Join(", ", Headers)}, payload={Payload})";
        }
    }
}
