/*
 * Sends the user's dauber, dauber colour and avatar frame choices to the server. Each changed
 * value is written into the session inventory, and only the changed fields go into the request
 * payload. One silent execution strategy is built in the constructor and reused for every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Execution;
using BB.Features.Communication;
using BB.Features.Communication.User;
using BB.Features.ErrorHandling;
using BB.Features.User.Models;

namespace BB.Features.Inventory
{
    public class UpdateEquipmentCommand : IUpdateEquipmentCommand
    {
        private readonly GameSession _session;
        private readonly IExecutionStrategy _strategy;
        private readonly IUserApi _api;

        public UpdateEquipmentCommand(GameSession session,
                                      Func<INetworkExecutionStrategyBuilder> factory,
                                      IUserApi api)
        {
            _session = session;
            _api = api;
            _strategy = factory().ForSilentRequest(15602).Build();
        }

        public Task ExecuteAsync(int dauberId, int dauberColor, int avatarFrameId, CancellationToken token)
        {
            // Only values that differ from the session go into the payload; changing just the
            // frame, for example, sends only avatar_frame_id.
            var equipment = new Dictionary<string, object>();
            UserInventoryModel inventory = _session.UserInventory;

            if (dauberId != inventory.DauberId)
            {
                // The session is updated at once, before the request is made and whatever its
                // outcome.
                inventory.DauberId = dauberId;
                equipment["dauber_id"] = dauberId;
            }

            if (dauberColor != inventory.DauberColor)
            {
                inventory.DauberColor = dauberColor;
                equipment["dauber_color"] = dauberColor;
            }

            if (avatarFrameId != inventory.FrameId)
            {
                inventory.FrameId = avatarFrameId;
                equipment["avatar_frame_id"] = avatarFrameId;
            }

            // With nothing changed, no request is made and an already completed task is returned.
            return !equipment.Any() ? Task.CompletedTask : _strategy.ExecuteAsync(() => _api.UpdateEquipmentAsync(equipment), token);
        }
    }
}
