/*
 * Reports a big win wheels model update by serializing the whole model to JSON and sending it as a
 * generated event on the injected event stream, behind the interface declared below.
 */
using BB.Slots.Common.Networking.Models.SpinResult;
using EventStream.Extensions;
using Newtonsoft.Json;

namespace BB.Slots.Features.BigWinWheels.Controllers
{
    internal class BigWinWheelsModelUpdateReporter : IBigWinWheelsModelUpdateReporter
    {
        private readonly global::EventStream.IEventStream _eventStream;

        public BigWinWheelsModelUpdateReporter(global::EventStream.IEventStream eventStream)
        {
            _eventStream = eventStream;
        }

        public void SendReport(BigWinWheelsModel wheelsModel)
        {
            // The model goes through Newtonsoft with default settings, so the event carries it as
            // one JSON string.
            _eventStream.SendAsync(
                GeneratedEvents.SLOT_BIG_WIN_WHEELS_MODEL_UPDATED(
                    JsonConvert.SerializeObject(wheelsModel)));
        }
    }

    internal interface IBigWinWheelsModelUpdateReporter
    {
        void SendReport(BigWinWheelsModel wheelsModel);
    }
}
