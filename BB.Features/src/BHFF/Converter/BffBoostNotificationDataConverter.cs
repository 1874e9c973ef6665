/*
 * Maps a boost notification DTO onto its model. The model is active only when the DTO exists, has
 * a level and has a non-empty message, and only active models get the remaining fields copied.
 */
using BB.Features.BHFF.Dto;
using BB.Features.BHFF.Model;
using BB.Utils;

namespace BB.Features.BHFF.Converter
{
    public static class BffBoostNotificationDataConverter
    {
        public static BffBoostNotificationModel ToDataModel(this BffBoostNotificationDto @this)
        {
            var dataModel = new BffBoostNotificationModel {IsActive = GetState(@this)};
            if (dataModel.IsActive)
            {
                // Reading level.Value cannot throw here because IsActive already required a
                // non-null level.
                dataModel.Level = @this.level.Value;
                dataModel.Message = @this.message;
                dataModel.ModesCount = @this.modesCount;
            }

            return dataModel;
        }

        private static bool GetState(BffBoostNotificationDto dto)
        {
            return dto != null && dto.level != null && !dto.message.IsNullOrEmpty();
        }
    }
}
