/*
 * Tracks the player's pantry passes together with an optional benefit pass, and answers questions
 * about the active ones: whether any exist, total picks, the soonest end time, and whether the
 * hurry-up popup is due. Each of these queries goes through AllActivePantryPasses, which appends
 * PantryPassBenefit to the list and keeps only non-null active entries. Lookup by id checks the
 * list first and then the benefit pass. AddPantryPass uses that lookup to ignore ids already
 * present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Utils;

namespace BB.Features.Chef.Domain.Models
{
    public class ChefGoldenPantryModel
    {
        private readonly List<ChefPantryPassModel> _pantryPasses;

        public readonly ChefPantryPassTooltipsDataModel TooltipsData;
        /// <summary>
        /// The hurry-up popup becomes due once the soonest active pass ends within two hours from
        /// now.
        /// </summary>
        private readonly TimeSpan HurryUpPopupShowThreshold = TimeSpan.FromHours(2);
        public readonly TimeSpan PantryPassExpirationExtraTime;
        public readonly TimeSpan SpecialIngredientsHideTimeBeforeExpiration;
        public readonly ChefPantryPopupsDataModel PopupsData;

        public ChefGoldenPantryModel(List<ChefPantryPassModel> pantryPasses, ChefPantryPassTooltipsDataModel tooltipsData,
            TimeSpan pantryPassExpirationExtraTime, TimeSpan specialIngredientsHideTimeBeforeExpiration,
            ChefPantryPassBenefitModel pantryPassBenefit, ChefPantryPopupsDataModel popupsData)
        {
            _pantryPasses = pantryPasses;
            TooltipsData = tooltipsData;
            PantryPassExpirationExtraTime = pantryPassExpirationExtraTime;
            SpecialIngredientsHideTimeBeforeExpiration = specialIngredientsHideTimeBeforeExpiration;
            PantryPassBenefit = pantryPassBenefit;
            PopupsData = popupsData;
        }

        public IReadOnlyList<ChefPantryPassModel> PantryPasses => _pantryPasses;

        public ChefPantryPassBenefitModel PantryPassBenefit { get; set; }

        public bool HasAvailablePantryPasses => AllActivePantryPasses.Any();

        public int TotalPicks => AllActivePantryPasses.Sum(p => p.Amount);

        /// <summary>
        /// Min throws InvalidOperationException on an empty sequence, so read this only when
        /// HasAvailablePantryPasses is true.
        /// </summary>
        public DateTime NextPantryPassEndDate => AllActivePantryPasses.Min(p => p.EndTime);

        public bool NeedToShowHurryUpPopup
        {
            get
            {
                // True when at least one pass is active and the soonest end time is at or before
                // now plus two hours. A pass ending in 90 minutes triggers the popup; one ending
                // in three hours does not.
                var hurryUpPopupShowTime = Time.Now.Add(HurryUpPopupShowThreshold);
                return AllActivePantryPasses.Any(pp => NextPantryPassEndDate <= hurryUpPopupShowTime);
            }
        }

        /// <summary>
        /// Picks the active pass with the earliest end time, which may be the benefit pass.
        /// </summary>
        public ChefPantryPassModel PantryPassToUseInHurryUpPopup => 
	        AllActivePantryPasses.MinBy(pp => pp.EndTime);

        /// <summary>
        /// Rebuilt on every access, so changes to the list or to PantryPassBenefit show up at once.
        /// </summary>
        private IEnumerable<ChefPantryPassModel> AllActivePantryPasses => 
	        _pantryPasses.Append(PantryPassBenefit).Where(p => p is { IsActive: true });

        public ChefPantryPassModel GetPantryPassById(string id)
        {
            var pantryPass = PantryPasses.FirstOrDefault(p => p.Id == id);
            if (pantryPass == null)
            {
                if (PantryPassBenefit?.Id == id)
                {
                    pantryPass = PantryPassBenefit;
                }
            }

            return pantryPass;
        }

        public void AddPantryPass(ChefPantryPassModel pantryPass)
        {
            // An id already held, including the benefit pass id, is ignored without adding a
            // duplicate.
            if (GetPantryPassById(pantryPass.Id) != null)
            {
                return;
            }

            _pantryPasses.Add(pantryPass);
        }
    }
}
