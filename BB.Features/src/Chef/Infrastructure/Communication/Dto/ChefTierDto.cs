/*
 * Tier DTOs as received from the server, plus an extension that turns a ChefTierDto into the
 * domain ChefTierModel, mapping each benefit and each mid-tier gift to its own model.
 */
using System.Linq;
using BB.Features.Chef.Domain.Models;

namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefTierBenefitDto
    {
        public int id;
        public int mapIconId;
        public int tableIconId;
        public string description;
        public bool isNew;
    }

    internal class ChefTierDto
    {
        public int id;
        public string name;
        public int pointsTarget;
        public ChefTierBenefitDto[] benefits;
        public ChefMidTierGiftDto[] midTierGifts;
    }

    internal static class ChefTierDtoExtensions
    {
        /// <summary>
        /// Copies id, name and pointsTarget, then maps benefits and midTierGifts element by element
        /// in their original order. Both arrays must be non-null, since LINQ Select throws
        /// ArgumentNullException on a null source.
        /// </summary>
        public static ChefTierModel ToTierModel(this ChefTierDto dto)
        {
            return new ChefTierModel(
                dto.id,
                dto.name,
                dto.pointsTarget,
                dto.benefits.Select(CreateTierBenefitModel).ToArray(),
                dto.midTierGifts.Select(CreateMidTierGift).ToArray()
            );
        }

        private static ChefTierBenefitModel CreateTierBenefitModel(ChefTierBenefitDto dto)
        {
            return new ChefTierBenefitModel(
                dto.id,
                dto.mapIconId,
                dto.tableIconId,
                dto.description,
                dto.isNew
            );
        }

        /// <summary>
        /// Field-for-field copy of position, pointsAmount and isCollected into the domain gift
        /// model.
        /// </summary>
        private static MidTierGiftModel CreateMidTierGift(ChefMidTierGiftDto dto)
        {
            return new MidTierGiftModel(
                dto.position,
                dto.pointsAmount,
                dto.isCollected
            );
        }
    }
}
