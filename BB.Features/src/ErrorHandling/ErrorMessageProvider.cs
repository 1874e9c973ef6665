/*
 * Turns a numeric error code into user-facing text, taken from ErrorMessages or, when no fixed
 * match exists, from LanguageManager. Get first checks one special case, then folds the 111–120
 * range and several groups of codes into single Errors values. The code, possibly remapped, then
 * runs through an ordered chain of checks, each returning a constant. A code that matches nothing
 * is offset by 1000 and looked up as a language key, with MiscError as the fallback. The class
 * keeps no state, so calls are independent.
 */
using BB.Features.Communication.StaticData;
using BB.Utils;
namespace BB.Features.ErrorHandling
{
    public class ErrorMessageProvider : IErrorMessageProvider
    {
        public string Get(int errorCode)
        {
            // This runs before the 111–120 range check below, so 117 returns MiscError instead of
            // being folded into Errors.CommunicationError.
            if (errorCode == 117)
            {
                return ErrorMessages.MiscError;
            }
            // The range is inclusive: 111 and 120 are folded, while 110 and 121 pass through
            // unchanged.
            if (errorCode >= 111 && errorCode <= 120)
            {
                errorCode = Errors.CommunicationError;
            }
            // Each case replaces errorCode with an Errors constant and breaks, and codes without a
            // case stay as they are. The replaced value is not returned here; it goes on through
            // every check below, so the message it gets depends on the value of that Errors
            // constant.
            switch (errorCode)
            {
                case 1030:
                case 1031:
                case 1032:
                case 1033:
                case 1034:
                {
                    errorCode = Errors.RoomCantConnect;
                    break;
                }
                case 8005:
                {
                    errorCode = Errors.ExclusionListFail;
                    break;
                }
                case 8006:
                {
                    errorCode = Errors.InboxMessageError;
                    break;
                }
                case 15100:
                {
                    errorCode = Errors.BadFriendsResponse;
                    break;
                }
                case 15002:
                {
                    errorCode = Errors.SlotsResourcesLoadFail;
                    break;
                }
                case 50001:
                case 50002:
                {
                    errorCode = Errors.DailyBonusCollectingErrorForMessage;
                    break;
                }
            }
            // From here each check returns on its first match, so a code listed twice would only
            // ever reach the earlier branch.
            if (errorCode.In(605, 606, 607))
            {
                return ErrorMessages.ConnectionProblem;
            }
            if (errorCode == 555)
            {
                return ErrorMessages.Maintenance;
            }
            if (errorCode == 7000)
            {
                return ErrorMessages.TestInAppOrMockServicesEnabled;
            }
            if (errorCode == 620)
            {
                return ErrorMessages.IssuesAccessingAccount;
            }
            if (errorCode == 684)
            {
                return ErrorMessages.NewContent;
            }
            if (errorCode == 689)
            {
                return ErrorMessages.MiscError;
            }
            if (errorCode == 15700)
            {
                return ErrorMessages.SfsMessageBadDataError;
            }
            if (errorCode.In(15001, 15014))
            {
                return ErrorMessages.RemoteResourceLoadingError;
            }
            if (errorCode == 19200)
            {
                return ErrorMessages.DynamicConfigLoadingError;
            }
            if (errorCode == 436)
            {
                return ErrorMessages.TournamentClosedError;
            }
            if (errorCode == 433)
            {
                return ErrorMessages.TournamentOutOfRoundsError;
            }
            if (errorCode.In(2100, 2102))
            {
                return ErrorMessages.MiscError;
            }
            if (errorCode.In(6619))
            {
                return ErrorMessages.MiscError;
            }
            if (errorCode == 500)
            {
                return ErrorMessages.InternalServerError;
            }
            if (errorCode == 501)
            {
                return ErrorMessages.FacebookLoginError;
            }
            if (errorCode == 520)
            {
                return ErrorMessages.OneConnectLoginError;
            }
            if (errorCode == 50010)
            {
                return ErrorMessages.RemoteResourceLoadingError;
            }
            if (errorCode.In(50011, 50012))
            {
                return ErrorMessages.DailyBonusPrsMaintenanceError;
            }
            if (errorCode.In(50003, 50004, 50005))
            {
                return ErrorMessages.DailyBonusWheelError;
            }
            if (errorCode == 50014)
            {
                return ErrorMessages.DailyBonusProposeToBuyWheelPopupError;
            }
            if (errorCode == 18100)
            {
                return ErrorMessages.AccontAlreadyRegisteredError;
            }
            if (errorCode == 9014)
            {
                return ErrorMessages.GiftReceiveLimitError;
            }
            if (errorCode == 100204)
            {
                return ErrorMessages.JokerExpiredError;
            }
            if (errorCode == 102005)
            {
                return ErrorMessages.MiscError;
            }
            if (errorCode == 104107)
            {
                return ErrorMessages.RelationsAcceptFriendLimitExceededError;
            }
            if (errorCode == 104108)
            {
                return ErrorMessages.RelationsInviteFriendLimitExceededError;
            }
            if (errorCode == 104110)
            {
                return ErrorMessages.RelationsUnfriendFirstError;
            }
            // This is the fallback for codes with no fixed message. The language key is the code
            // plus 1000, so code 42 is looked up as key 1042.
            errorCode += 1000;
            // When the key is absent, result keeps this initial value and is judged by the same
            // length test below.
            string result = string.Empty;
            if (LanguageManager.ContainsKey(errorCode))
            {
                result = LanguageManager.GetText(errorCode);
            }
            // Text of ten characters or fewer is treated as unusable and replaced by MiscError;
            // text of eleven or more characters is returned as it is.
            if (result.Length <= 10)
            {
                return ErrorMessages.MiscError;
            }
            return result;
        }
    }
}
