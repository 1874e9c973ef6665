/*
 * Starts and stops symbol animations across the reels in batches. StartAnimationAsync first
 * resolves each request's animation name and duration and takes the longest duration as the batch
 * length. It then may speed up the scene's animation layer, may play one sound, and starts every
 * reel animation. Finally it waits that long on the frame pulse, or until the force-stop token
 * fires. Stop, suspend and abort each turn the animation layer off first. Suspend passes keep as
 * true to every reel and abort passes false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Common.Data;
using BB.Slots.Common.Sounds;
using Monosyne;
using Monosyne.Tools;

namespace BB.Slots.Common.Reels.Units
{
	public class AnimationUnit : ApparatusUnitBase, IAnimationUnit
	{
		private readonly ISymbolNameConvention _animationNaming;
		private readonly ISymbolsProvider _symbolsProvider;
		private readonly ISceneUnit _sceneUnit;

		public AnimationUnit (ApparatusReel[] reels, IFramePulse framePulse, ISymbolNameConvention animationNaming,
			ISymbolsProvider symbolsProvider, ISceneUnit sceneUnit) : base (reels, framePulse)
		{
			_animationNaming = animationNaming;
			_symbolsProvider = symbolsProvider;
			_sceneUnit = sceneUnit;
		}

		public Task StartAnimationAsync (ReelsAnimationBatch batch, CancellationToken forceStopToken)
		{
			// The batch length is cast to int, which drops any fraction. An empty batch waits 0.
			return GameTimer.Wait((int) StartAnimationInternal(batch, forceStopToken), FramePulse, forceStopToken);
		}

		public void StopAnimation (ReelsAnimationBatch batch)
		{
			_sceneUnit.TurnOffAnimLayer();

			foreach (var info in batch.Animations)
			{
				string animation = info.AnimationName ?? _animationNaming.GetAnimationName (info.Animate);

				Reels[info.Reel].StopAnimation (info.Row, info.Keep, animation);
			}
		}

		public void SuspendAllAnimations ()
		{
			CommandStopAnimations (true);
		}

		public void AbortAllAnimations ()
		{
			CommandStopAnimations (false);
		}

		public float GetAnimationDuration (Point symbolPos, string animationName)
		{
			var duration = Reels[symbolPos.X].GetAnimationDuration (symbolPos.Y, animationName, false);
			return duration;
		}

		private float StartAnimationInternal (ReelsAnimationBatch batch, CancellationToken forceStopToken)
		{
			float maxDuration = 0;
			var animationDataDict = new Dictionary<SymbolAnimationInfo, Tuple<string, float>>();

			if (batch.Animations.Length == 0)
				return maxDuration;

			foreach (var info in batch.Animations)
			{
				string animation = info.AnimationName ?? _animationNaming.GetAnimationName (info.Animate);
				float duration = Reels[info.Reel].GetAnimationDuration (info.Row, animation, false);

				// The dictionary is keyed by the info struct, so identical requests in one batch
				// collapse into a single entry.
				animationDataDict[info] = new Tuple<string, float> (animation, duration);
				if (duration > maxDuration)
					maxDuration = duration;
			}

			// A longest duration of zero becomes 1000, so the layer speed below never divides by
			// zero.
			if (Math.Abs (maxDuration) < 0.00001f)
			{
				maxDuration = 1000f;
			}

			if (batch.AnimateLayer)
				_sceneUnit.TurnOnAnimLayer (1000f / maxDuration);

			if (batch.PlaySound)
				PlaySound (batch, animationDataDict);

			foreach (var kv in animationDataDict)
			{
				var info = kv.Key;
				// With the layer on, each animation's speed is its own duration over the longest,
				// so 300 out of 600 gives 0.5. Otherwise every animation runs at speed 1.
				float speed = batch.AnimateLayer ? kv.Value.Item2 / maxDuration : 1f;

				Reels[info.Reel].StartAnimation (info.Row, kv.Value.Item1, info.Keep, speed);
			}

			return maxDuration;
		}

		private void PlaySound (ReelsAnimationBatch batch, Dictionary<SymbolAnimationInfo, Tuple<string, float>> animationDataDict)
		{
			if (batch.Sound != null)
			{
				// A sound set on the batch replaces any per-symbol sound.
				batch.Sound.Play (true);
				return;
			}

			ISlotSound symbolSound = new EmptySlotSound();
			ISlotSound wildSymbolSound = new EmptySlotSound();
			foreach (var anim in animationDataDict)
			{
				var bundle = this.GetStoppedSymbolBundle (anim.Key.Reel, anim.Key.Row);
				if (bundle != null && !bundle.Sound.IsEmpty)
				{
					//if there any non-wild symbols - play the first and ignore other symbols (including wild)
					//else if any wild symbols - play the first and ignore other wilds
					if (!bundle.Description.IsWild)
					{
						symbolSound = bundle.Sound;
						break;
					}

					wildSymbolSound = bundle.Sound;
				}
			}

			// The first non-wild sound found stops the search. If none is found, the wild sound
			// recorded last during enumeration plays. If neither is found, an empty sound plays.
			var soundForPlay = symbolSound.IsEmpty ? wildSymbolSound : symbolSound;
			soundForPlay.Play (true);
		}

		private SymbolBundle GetStoppedSymbolBundle (int reel, int row)
		{
			var stoppedId = Reels[reel].GetStoppedSymbolId (row);
			// A bundle matches when its enumeration index, complex index or mapped ids equal the
			// stopped id. When nothing matches, the result is null, which PlaySound skips.
			return _symbolsProvider.Wrapper.Symbols.FirstOrDefault(s => s.EnumerationInfo.Index == stoppedId || s.EnumerationInfo.ComplexIndex == stoppedId || s.MappedIds.Contains(stoppedId));
		}

		private void CommandStopAnimations (bool keep)
		{
			_sceneUnit.TurnOffAnimLayer();

			foreach (var reel in Reels)
				reel.StopAllAnimations (keep);
		}
	}
}
