/*
 * Defines the result a save-up controller finishes with, which is an array of feature models. Also
 * defines a base controller that keeps its creation parameters for subclasses.
 */
using System;
using BB.Controllers;
using BB.Features.FeaturedSystem.Features.Model;

namespace BB.Features.SaveUpGame
{
    public class SaveUpControllerResult
    {
        /// <summary>
        /// A shared instance with zero features, for a finish that has no features to report.
        /// </summary>
        public static readonly SaveUpControllerResult Empty = new SaveUpControllerResult(Array.Empty<FeatureModel>());

        public readonly FeatureModel[] Features;

        public SaveUpControllerResult(FeatureModel[] features)
        {
            Features = features;
        }
    }
    
    public abstract class SaveUpControllerBase : ControllerWithResultBase<SaveUpControllerResult>
    {
        /// <summary>
        /// Set once in the constructor, and read-only to subclasses afterwards.
        /// </summary>
        protected SaveUpControllerParameters Parameters { get; }

        protected SaveUpControllerBase(SaveUpControllerParameters parameters)
        {
            Parameters = parameters;
        }
    }
}
