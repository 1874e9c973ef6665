/*
 * Factory methods that turn game events into FeedpostModel values. Each method picks an event type
 * and fills brag data under the snake_case keys that event carries. FromBragInfo converts a
 * received DTO and maps null to the shared Empty model. Except for the one-argument FromBragInfo,
 * every builder creates a new dictionary.
 */
using BB.Features.Feed.Dto;
using System.Collections.Generic;

namespace BB.Features.Feed.Model
{
    public static class Feedpost
    {
        public static FeedpostModel Achievement(int id)
        {
            var bragInfo = new Dictionary<string, object>
            {
                ["achievement_id"] = id
            };

            return new FeedpostModel(FeedpostEventType.Achievement, bragInfo);
        }

        public static FeedpostModel LevelUp(long level)
        {
            var bragInfo = new Dictionary<string, object>
            {
                ["level"] = level
            };

            return new FeedpostModel(FeedpostEventType.LevelUp, bragInfo);
        }

        public static FeedpostModel Collection(int id)
        {
            var bragInfo = new Dictionary<string, object>
            {
                ["collection_id"] = id
            };

            return new FeedpostModel(FeedpostEventType.Collection, bragInfo);
        }

        /// <summary>
        /// Adds fixed values next to the caller's: amount is always 1 and event_id is always 0. The
        /// reward type goes in as its raw int under type_id.
        /// </summary>
        public static FeedpostModel ItemRequest(int id, int rewardType, string messageId)
        {
            var bragInfo = new Dictionary<string, object>
            {
                ["item_id"]    = id,
                ["type_id"]    = rewardType,
                ["amount"]     = 1,
                ["event_id"]   = 0,
                ["message_id"] = messageId
            };

            return new FeedpostModel(FeedpostEventType.FeedPostGiftRequest, bragInfo);
        }

        /// <summary>
        /// Stores the array itself rather than a copy, so later changes to ids show through the
        /// model.
        /// </summary>
        public static FeedpostModel CollectionList(int[] ids)
        {
            var bragInfo = new Dictionary<string, object>
            {
                ["collection_ids"] = ids
            };

            return new FeedpostModel(FeedpostEventType.CollectionList, bragInfo);
        }
        
        /// <summary>
        /// Uses the UserMultibingo event type and pairs a city id with its rank list. The ranks
        /// array is stored by reference.
        /// </summary>
        public static FeedpostModel MultiRanks(int cityId, long[] ranks)
        {
            var bragInfo = new Dictionary<string, object>
            {
                ["city_id"] = cityId,
                ["ranks"] = ranks
            };

            return new FeedpostModel(FeedpostEventType.UserMultibingo, bragInfo);
        }
        
        public static FeedpostModel CityUnlock(int cityId)
        {
            var bragInfo = new Dictionary<string, object>
            {
                ["city_id"] = cityId
            };

            return new FeedpostModel(FeedpostEventType.CityUnlock, bragInfo);
        }
        
        /// <summary>
        /// The win type is sent as its enum member name in upper case, so a member named BigWin
        /// would be sent as "BIGWIN".
        /// </summary>
        public static FeedpostModel SlotsWin(int cityId, BigWinType type, long winAmount)
        {
            var bragInfo = new Dictionary<string, object>
            {
                ["type"] = type.ToString().ToUpperInvariant(),
                ["city_id"] = cityId,
                ["win_amount"] = winAmount
            };

            return new FeedpostModel(FeedpostEventType.SlotsWin, bragInfo);
        }

        /// <summary>
        /// Same keys as the three-argument overload plus picture, which is stored as given even
        /// when it is null.
        /// </summary>
        public static FeedpostModel SlotsWin(int cityId, BigWinType type, long winAmount, string pictureUrl)
        {
            var bragInfo = new Dictionary<string, object>
            {
                ["type"] = type.ToString().ToUpperInvariant(),
                ["city_id"] = cityId,
                ["win_amount"] = winAmount,
                ["picture"] = pictureUrl
            };

            return new FeedpostModel(FeedpostEventType.SlotsWin, bragInfo);
        }

        /// <summary>
        /// Unlike SlotsWin, type here is the raw bonus spin int, not a name.
        /// </summary>
        public static FeedpostModel FreeSpin(int cityId, long winAmount, int bonusSpinType)
        {
            var bragInfo = new Dictionary<string, object>
            {
                ["type"] = bonusSpinType,
                ["city_id"] = cityId,
                ["win_amount"] = winAmount
            };

            return new FeedpostModel(FeedpostEventType.FreeSpin, bragInfo);
        }

        /// <summary>
        /// A null pick state is sent as an empty string, so the picks key always holds a string.
        /// </summary>
        public static FeedpostModel Scatter(int cityId, long winAmount, string pickState = null)
        {
            var bragInfo = new Dictionary<string, object>
            {
                ["city_id"] = cityId,
                ["win_amount"] = winAmount,
                ["picks"] = pickState ?? string.Empty
            };

            return new FeedpostModel(FeedpostEventType.Scatter, bragInfo);
        }

        /// <summary>
        /// The type key is always added. It holds null when no type is given, otherwise whatever
        /// object the caller passes.
        /// </summary>
        public static FeedpostModel Jackpot(int cityId, long winAmount, object type = null)
        {
            var bragInfo = new Dictionary<string, object>
            {
                ["city_id"] = cityId,
                ["type"] = type,
                ["win_amount"] = winAmount
            };

            return new FeedpostModel(FeedpostEventType.JackpotWin, bragInfo);
        }

        public static FeedpostModel Bingo(int cityId, long rank)
        {
            var bragInfo = new Dictionary<string, object>
            {
                ["city_id"] = cityId,
                ["rank"] = rank
            };

            return new FeedpostModel(FeedpostEventType.Bingo, bragInfo);
        }

        /// <summary>
        /// Elimination and EliminationWinner use the same collection_id key as Collection, and
        /// their list forms use collection_ids. Only the event type tells them apart.
        /// </summary>
        public static FeedpostModel Elimination(int collectionId)
        {
            var bragInfo = new Dictionary<string, object>
            {
                ["collection_id"] = collectionId
            };

            return new FeedpostModel(FeedpostEventType.Elimination, bragInfo);
        }

        public static FeedpostModel EliminationList(int[] collectionIds)
        {
            var bragInfo = new Dictionary<string, object>
            {
                ["collection_ids"] = collectionIds
            };

            return new FeedpostModel(FeedpostEventType.EliminationList, bragInfo);
        }

        public static FeedpostModel EliminationWinner(int collectionId)
        {
            var bragInfo = new Dictionary<string, object>
            {
                ["collection_id"] = collectionId
            };

            return new FeedpostModel(FeedpostEventType.EliminationWinner, bragInfo);
        }

        public static FeedpostModel EliminationWinners(int[] collectionIds)
        {
            var bragInfo = new Dictionary<string, object>
            {
                ["collection_ids"] = collectionIds
            };

            return new FeedpostModel(FeedpostEventType.EliminationWinners, bragInfo);
        }

        /// <summary>
        /// A null DTO gives the shared Empty model. Otherwise the DTO's own data dictionary is
        /// wrapped without copying, so the model reflects later changes to it. Null data makes the
        /// ReadOnlyDictionary constructor throw ArgumentNullException.
        /// </summary>
        public static FeedpostModel FromBragInfo(BragInfoDto dto)
        {
            if (dto == null)
            {
                return FeedpostModel.Empty;
            }

            return new FeedpostModel(dto.type, dto.data);
        }

        /// <summary>
        /// Copies the DTO data before setting picture, so the DTO stays unchanged and any existing
        /// picture key is overwritten. Null data makes the Dictionary copy constructor throw.
        /// </summary>
        public static FeedpostModel FromBragInfo(BragInfoDto dto, string pictureUrl)
        {
            if (dto == null)
            {
                return FeedpostModel.Empty;
            }

            var bragInfo = new Dictionary<string, object>(dto.data);
            bragInfo["picture"] = pictureUrl;

            return new FeedpostModel(dto.type, bragInfo);
        }

        public static FeedpostModel MetaChallengeRoundComplete(int metaChallengeId)
        {
            var bragInfo = new Dictionary<string, object>
            {
                ["meta_challenge_id"] = metaChallengeId
            };

            return new FeedpostModel(FeedpostEventType.MetaChallenge, bragInfo);
        }

        /// <summary>
        /// The tournament id comes in as text but is sent as an int. For example, "42" becomes 42.
        /// int.Parse throws FormatException for non-numeric text and OverflowException beyond the
        /// int range.
        /// </summary>
        public static FeedpostModel PlayerTournamentComplete(string tournamentId)
        {
            var bragInfo = new Dictionary<string, object>
            {
                ["tournament_id"] = int.Parse(tournamentId)
            };

            return new FeedpostModel(FeedpostEventType.PlayerTournament, bragInfo);
        }
        
        /// <summary>
        /// Uses the Contests event type, keyed by viral_reference_id.
        /// </summary>
        public static FeedpostModel ContestComplete(int viralReferenceId)
        {
            var bragInfo = new Dictionary<string, object>
            {
                ["viral_reference_id"] = viralReferenceId
            };
            
            return new FeedpostModel(FeedpostEventType.Contests, bragInfo);
        }
    }
    
}
