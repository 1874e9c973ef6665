/*
 * Specializes the save-up result model so that a failure carries feature models. The constructor
 * is protected, so outside code builds instances through CreateSuccess or CreateFail.
 */
using System;
using BB.Features.FeaturedSystem.Features.Model;

namespace BB.Features.SaveUpGame.Common
{
    public class SaveUpDataModel<TData> : SaveUpDataModel<TData, FeatureModel[]>
    {
        protected SaveUpDataModel(TData data, bool hasData, FeatureModel[] failedData, SaveUpGameStatus gameStatus) 
            : base(data, hasData, failedData, gameStatus)
        {
        }
        
        public static SaveUpDataModel<TData> CreateSuccess(TData data)
        {
            // Uses an empty array rather than null, so consumers can read the failed features
            // without a null check.
            return new SaveUpDataModel<TData>(data, true, Array.Empty<FeatureModel>(), SaveUpGameStatus.Success);
        }
        
        public static SaveUpDataModel<TData> CreateFail(SaveUpGameStatus gameStatus, FeatureModel[] features)
        {
            // A Success status with no data would contradict itself, so it is rejected.
            if (gameStatus == SaveUpGameStatus.Success)
            {
                throw new NotSupportedException("Use CreateSuccess instead.");
            }

            return new SaveUpDataModel<TData>(default, false, features, gameStatus);
        }
    }
}
