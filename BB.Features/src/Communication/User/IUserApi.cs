using Monosyne;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Features.Communication.User.Model;

namespace BB.Features.Communication.User
{
    /// <summary>
    /// Server calls for the signed-in user. Each one returns a task that completes with that call's
    /// response type.
    /// </summary>
    public interface IUserApi
    {
        /// <summary>
        /// Leaving out the argument reports the trigger as None, so only callers that pass Lobby
        /// are marked as coming from the lobby.
        /// </summary>
        Task<CheckUpdatesResponse> CheckUpdatesAsync(CheckUpdatesTriggerSource triggerSource = CheckUpdatesTriggerSource.None);

        /// <summary>
        /// The valid accessLevel values are not limited by the int type here.
        /// </summary>
        Task<UpdatePrivacyResponse> UpdatePrivacyAsync(int accessLevel);

        Task<SetFlagResponse> SetFlagAsync(string flagId);

        /// <summary>
        /// The keys and value types of equipment are not fixed by this signature. The receiving
        /// side decides what is accepted.
        /// </summary>
        Task<UpdateEquipmentResponse> UpdateEquipmentAsync(IDictionary<string, object> equipment);
        
        Task<UserMultipliersResponse> GetMultipliersAsync();

        Task<OAuthUpdateResponse> UpdateOAuthAsync(string accessToken);

        /// <summary>
        /// Returns a plain Task with no response body, so the caller gets completion or failure
        /// only.
        /// </summary>
        Task SendOpenUrlAsync(string url);
        
        /// <summary>
        /// Grants a gift to the requester.
        /// </summary>
        /// <param name="giftContext">Context that identifies what is being granted</param>
        /// <param name="featureId">Id of the Feature Snapshot</param>
        /// <param name="featureComponentId">Id of the Feature Componenet</param>
        Task<GrantingGiftResponse> GrantGiftAsync(Dictionary<string,object> giftContext, ulong featureId, ulong featureComponentId);

        /// <summary>
        /// Separate from GetEmailVerificationRewardAsync. Updating the email does not itself return
        /// the reward id.
        /// </summary>
        Task<UpdateEmailResponse> UpdateEmailAsync(string email);
        
        /// <summary>
        /// Gets the reward Id for email verification reward.
        /// </summary>
        /// <returns>Task that contains the Get Email Verification Reward API Response</returns>
        Task<GetEmailVerificationRewardResponse> GetEmailVerificationRewardAsync();
    }
}
