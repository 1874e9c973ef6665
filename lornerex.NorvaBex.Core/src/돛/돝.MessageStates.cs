/*
 * Sets the state and comment of a vehicle's messages in one database transaction, and provides
 * helpers for the vehicle's evaluation. Each message context is loaded, or created if it is
 * missing, and only the fields the request supplies are changed before it is saved. After the
 * loop, two further updates run before commit, and any exception rolls everything back and is
 * rethrown. WaitUntilIdleAsync polls a key every 100 ms until a deadline, and the two evaluation
 * helpers either load-or-create or skip when nothing is stored.
 */
using System;
using System.Threading.Tasks;
using lornerex.MishmashDB;
using lornerex.NorvaBex.API.Interface;

namespace 돛 {
    internal partial class 돝 {
        internal async Task SetVehicleMessageStateAsync(API_VehicleMessageSetState_Request request) {
            using (mmConnection connection = await dbc.OpenConnectionAsync()) {
                await connection.BeginTransactionAsync();
                try {
                    foreach (string identity in request.MessageIdentities) {
                        // A missing context is created with state Donotfind and then saved, so
                        // every listed identity ends up stored.
                        MessageContext context = await dbc.VehicleMessageLoadContextMetadata(connection, request.VehicleIdentity, identity);
                        if (context == null) {
                            context = new MessageContext {
                                Identity = identity,
                                State = MessageState.Donotfind,
                                Comment = d.hb.돏()
                            };
                        }

                        // A null State or Comment keeps the stored value, which allows partial
                        // updates.
                        if (request.State.HasValue) {
                            context.State = request.State.Value;
                        }

                        if (request.Comment != null) {
                            context.Comment = request.Comment;
                        }

                        await dbc.VehicleMessageSaveContextMetadata(connection, request.VehicleIdentity, context);
                    }

                    // Both calls run before commit, so a failure in either one rolls back every
                    // message saved above.
                    await 돛(connection, request.VehicleIdentity);
                    await dbh.돎().덷(request.VehicleIdentity);
                    await connection.CommitAsync();
                } catch (Exception) {
                    await connection.RollbackAsync();
                    throw;
                }
            }
        }

        private async Task<bool> WaitUntilIdleAsync(string key, int timeoutSeconds) {
            // The deadline is set before dbf.돎 runs, so that call's time counts against the
            // timeout; a timeout of zero or less returns false without polling, and 2 seconds
            // allows about 20 checks.
            DateTime deadline = DateTime.UtcNow.AddSeconds(timeoutSeconds);
            await dbf.돎(key);
            while (DateTime.UtcNow < deadline) {
                if (!await dbf.돇(key)) {
                    return true;
                }

                await Task.Delay(100);
            }

            return false;
        }

        private async Task SaveEvaluationStateAsync(mmConnection connection, string vehicleIdentity, VehicleEvaluationState state) {
            VehicleEvaluation evaluation = await dbc.VehicleLoadEvaluationMetadata(connection, vehicleIdentity);
            // With no stored metadata, a new object carrying only the state is saved.
            if (evaluation == null) {
                evaluation = new VehicleEvaluation();
            }

            evaluation.State = state;
            await dbc.VehicleSaveEvaluationMetadata(connection, vehicleIdentity, evaluation);
        }

        private async Task RefreshEvaluationOverviewAsync(mmConnection connection, string vehicleIdentity) {
            VehicleEvaluation evaluation = await dbc.VehicleLoadEvaluation(connection, vehicleIdentity);
            // With no stored evaluation, nothing is refreshed or saved.
            if (evaluation == null) {
                return;
            }

            // The order matters: 돎 runs first, then 덷 updates Overview, and only then is Overview
            // saved.
            await 돎(connection, vehicleIdentity, evaluation);
            덷(evaluation, evaluation.Overview);
            await dbc.VehicleSaveEvaluationOverview(connection, vehicleIdentity, evaluation.Overview);
        }
    }
}
