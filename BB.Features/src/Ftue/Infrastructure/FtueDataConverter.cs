/*
 * Turns the server's FTUE payload into client models: the feature names become flag bits, the step
 * names become enum values, and the nested steps-context DTO becomes model objects. Matching is
 * exact and case-sensitive. An unknown step name maps to Undefined, an unknown skin maps to
 * Default, and an unknown feature name is dropped. A nested DTO that is absent maps to null, so
 * consumers must allow for missing context parts.
 */
using BB.Features.Communication.Authentication.Dto;

namespace BB.Features.Ftue.Infrastructure
{
    class FtueDataConverter : IFtueDataConverter
    {
        public FtueSwitchableFeature ToFeatures(string[] features)
        {
            // Flags are ORed in, so a repeated name changes nothing. An empty array returns None.
            // For example, ["dailyBonusAutoOpeningEnabled", "other"] yields DailyBonusAutoOpen
            // alone.
            FtueSwitchableFeature result = FtueSwitchableFeature.None;

            foreach (var f in features)
            {
                switch (f)
                {
                    case "dailyBonusAutoOpeningEnabled":
                        result |= FtueSwitchableFeature.DailyBonusAutoOpen;
                        break;
                }
            }

            return result;
        }

        public FtueTutorialStep ToTutorialStep(string step)
        {
            // Any string not listed, including null, falls to Undefined rather than throwing, so a
            // caller's step list can contain Undefined entries.
            switch (step)
            {
                case "PreScriptedRound":
                    return FtueTutorialStep.PreScriptedRound;
                case "ScriptedRound":
                    return FtueTutorialStep.ScriptedRound;
                case "Bcs":
                    return FtueTutorialStep.Bcs;
                case "Lobby":
                    return FtueTutorialStep.Lobby;
                case "Store":
                    return FtueTutorialStep.Store;
                case "PowerupWidgetByLevel":
                    return FtueTutorialStep.PowerupWidgetByLevel;
                case "PowerupWidgetBySingleDaub":
                    return FtueTutorialStep.PowerupWidgetBySingleDaub;
                case "PowerupWidgetByDoubleDaub":
                    return FtueTutorialStep.PowerupWidgetByDoubleDaub;
                case "LobbyPowerupWidget":
                    return FtueTutorialStep.LobbyPowerupWidget;
                case "FingerOnFirstMilestoneCities":
                    return FtueTutorialStep.FingerOnFirstMilestoneCities;
                default:
                    return FtueTutorialStep.Undefined;
            }
        }

        public Models.FtueStepsContext ToFtueStepsContext(FtueStepsContextDto dto)
        {
            // The outer dto is dereferenced without a check, so a null dto throws here. Only the
            // two inner parts are null-tolerant.
            return new Models.FtueStepsContext(
                ToFingerOnFirstMilestoneCities(dto.fingerOnFirstMilestoneCities),
                ToScriptedRound(dto.scriptedRound));
        }

        private static Models.FtueFingerOnFirstMilestoneCities ToFingerOnFirstMilestoneCities(
            FtueFingerOnFirstMilestoneCitiesDto dto)
        {
            if (dto == null)
            {
                return null;
            }

            return new Models.FtueFingerOnFirstMilestoneCities(dto.cityId);
        }
        
        private static Models.FtueScriptedRound ToScriptedRound(
            FtueScriptedRoundDto dto)
        {
            if (dto == null)
            {
                return null;
            }

            return new Models.FtueScriptedRound(ToSkin(dto.skinName), dto.roundId, dto.daubAlertTime);
        }

        private static Models.FtueSkin ToSkin(string skin)
        {
            // Only "bingo_song" selects a special skin. Every other value, including null, yields
            // Default.
            switch (skin)
            {
                case "bingo_song":
                    return Models.FtueSkin.BingoSong;
                default:
                    return Models.FtueSkin.Default;
            }
        }
    }
}
