/*
 * Holds the current SceneType and a list of feature scenes opened on top of it, raising an event
 * when either changes. Features are opened and closed directly or through OpenFeature, whose
 * returned IDisposable closes the feature again. SceneString uses an opened feature's string when
 * one is known, otherwise the scene's string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.User.Models;
using BB.Utils;
using Core.Utils;

namespace BB.Features.Utils
{
    public class SceneHolder : ISceneHolder
    {
        private static readonly Dictionary<SceneType, string> SceneStrings = new Dictionary<SceneType, string>
        {
            { SceneType.Default, "undefined" },
            { SceneType.BingoMap, "bingoMap" },
            { SceneType.SlotsMap, "slotsMap" },
            { SceneType.BingoView, "bingoView" },
            { SceneType.SlotsView, "slotsView" },
            { SceneType.Rotelle, "rotelle" },
            { SceneType.Islands, "islands" }
        };

        private static readonly Dictionary<FeatureSceneType, string> FeatureSceneStrings = new Dictionary<FeatureSceneType, string>()
        {
            {FeatureSceneType.Chef, "chef"}
        };

        private readonly List<FeatureSceneType> _featuresOpenedStates;
        private SceneType _scene;

        /// <summary>
        /// Events start with a no-op handler so they can be raised without a null check.
        /// </summary>
        public event Action<SceneType> SceneChanged = _ => { };

        public event Action<FeatureSceneType> FeatureOpened = _ => { };
        public event Action<FeatureSceneType> FeatureClosed = _ => { };

        public SceneHolder()
        {
            // The capacity is the number of FeatureSceneType values, but the list still grows when
            // a feature is opened more than once.
            _featuresOpenedStates = new List<FeatureSceneType>(Enum.GetValues(typeof(FeatureSceneType)).Length);
        }

        public SceneType Scene
        {
            get => _scene;
            set
            {
                if (_scene == value) return;

                _scene = value;
                SceneChanged(_scene);
            }
        }

        /// <summary>
        /// Returns the most recently opened feature, or default(FeatureSceneType) when none is
        /// open.
        /// </summary>
        public FeatureSceneType CurrentFeatureScene => _featuresOpenedStates.LastOrDefault();

        public bool IsCityScene => _scene.In(SceneType.BingoView, SceneType.SlotsView);

        /// <summary>
        /// Only Chef has a feature string. When it is not open, the default pair's null Value makes
        /// ?? fall back to SceneStrings, whose indexer throws for a SceneType missing from the
        /// table.
        /// </summary>
        public string SceneString => FeatureSceneStrings.FirstOrDefault(kvp => CheckIfOpened(kvp.Key)).Value
                                     ?? SceneStrings[Scene];

        public string RefId { get; set; }

        public bool CheckIfOpened(FeatureSceneType featureSceneType)
        {
            return _featuresOpenedStates.Contains(featureSceneType);
        }

        public void SetFeatureOpened(FeatureSceneType featureSceneType)
        {
            // Duplicates are kept and Remove drops one occurrence, so a feature opened twice stays
            // open until it is closed twice.
            _featuresOpenedStates.Add(featureSceneType);
            FeatureOpened(featureSceneType);
        }

        public void SetFeatureClosed(FeatureSceneType featureSceneType)
        {
            _featuresOpenedStates.Remove(featureSceneType);
            FeatureClosed(featureSceneType);
        }

        public IDisposable OpenFeature(FeatureSceneType featureSceneType)
        {
            SetFeatureOpened(featureSceneType);
            return new Disposable(() => SetFeatureClosed(featureSceneType));
        }
    }
}
