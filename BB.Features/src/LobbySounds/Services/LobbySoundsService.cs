/*
 * Decides whether lobby sound should play and reports the decision through SoundStarted or
 * SoundStopped. Start subscribes to scene and feature changes on the scene holder and evaluates
 * the current scene right away. Every later change re-evaluates, and Stop only unsubscribes
 * without raising anything.
 */
using BB.Features.Utils;
using BB.Utils;
using System;
using System.Linq;

namespace BB.Features.LobbySounds.Services
{
    internal class LobbySoundsService : ILobbySoundsService
    {
        private static readonly SceneType[] IgnoredScenes = new[] { SceneType.Default, SceneType.BingoView, SceneType.SlotsView, SceneType.Rotelle, SceneType.StandaloneRound, SceneType.StandaloneRoundSummary };
        private static readonly FeatureSceneType[] IgnoredFeatureScenes = new[]
            {
                FeatureSceneType.Chef, FeatureSceneType.MetaChallenge, FeatureSceneType.SaveUp, FeatureSceneType.DailyBonus,
                FeatureSceneType.VideoPopup, FeatureSceneType.VideoAds, FeatureSceneType.Teams
            };

        private readonly ISceneHolder _sceneHolder;

        /// <summary>
        /// The default empty handlers let the events be raised without a null check.
        /// </summary>
        public event Action SoundStarted = delegate { };
        public event Action SoundStopped = delegate { };

        public LobbySoundsService(ISceneHolder sceneHolder) => _sceneHolder = sceneHolder;

        public void Start()
        {
            _sceneHolder.SceneChanged += OnSceneChanged;
            _sceneHolder.FeatureOpened += OnFeatureOpened;
            _sceneHolder.FeatureClosed += OnFeatureClosed;

            TryStartSound(_sceneHolder.Scene);
        }

        public void Stop()
        {
            _sceneHolder.SceneChanged -= OnSceneChanged;
            _sceneHolder.FeatureOpened -= OnFeatureOpened;
            _sceneHolder.FeatureClosed -= OnFeatureClosed;
        }

        private void OnSceneChanged(SceneType scene) => TryStartSound(scene);

        /// <summary>
        /// The opened or closed feature itself is ignored, and the check re-reads every ignored
        /// feature through CheckIfOpened.
        /// </summary>
        private void OnFeatureOpened(FeatureSceneType feature) => TryStartSound(_sceneHolder.Scene);

        private void OnFeatureClosed(FeatureSceneType feature) => TryStartSound(_sceneHolder.Scene);

        private void TryStartSound(SceneType scene)
        {
            // Sound stops in an ignored scene or while any ignored feature is open, and otherwise
            // it starts. An event fires on every evaluation, even when the answer has not changed,
            // so listeners must tolerate repeats.
            if (scene.In(IgnoredScenes) || IgnoredFeatureScenes.Any(type => _sceneHolder.CheckIfOpened(type)))
            {
                SoundStopped();
                return;
            }

            SoundStarted();
        }
    }
}
