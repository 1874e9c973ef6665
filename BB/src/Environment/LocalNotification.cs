/*
 * A local notification whose delivery time is fixed when the object is created. It is recomputed
 * from the local clock plus ThroughTime by Reset(), or set to an exact time by Reset(DateTime).
 */
using System;

namespace BB.Environment
{
    public class LocalNotification
    {
        public readonly int Id;
        public readonly TimeSpan ThroughTime;
        public readonly LocalNotificationMessage Message;

        public DateTime DeliveryTime { get; private set; }

        public LocalNotification(int id, TimeSpan throughTime, LocalNotificationMessage message)
        {
            Id = id;
            Message = message;
            ThroughTime = throughTime;

            Reset();
        }

        public void Reset()
        {
            // Uses local time; for example, a two-hour ThroughTime reset at 10:00 gives 12:00.
            DeliveryTime = DateTime.Now.Add(ThroughTime);
        }

        public void Reset(DateTime deliverytime)
        {
            // Sets the time directly, and ThroughTime is left unchanged.
            DeliveryTime = deliverytime;
        }

        public override string ToString()
        {
            return string.Format(
                    "Id={0} {1} DeliveryTime={2}",
                    Id,
                    Message,
                    DeliveryTime);
        }
    }
}
