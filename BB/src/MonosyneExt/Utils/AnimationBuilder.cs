/*
 * A fluent builder that collects a start value, a delta, a duration, an easing function and a
 * frame pulse, then creates an Animation<T> from them. Setters can be called in any order and each
 * returns the builder. Build passes the stored fields, while Build(x0, dx) reuses the rest with a
 * new start and delta.
 */
using System;
using System.Diagnostics;
using JetBrains.Annotations;
using Monosyne;
using Monosyne.Models;

namespace BB.MonosyneExt.Utils
{
    public class AnimationBuilder<T>
    {
        private T _x0;
        private T _dx;

        private float _duration;

        private Func<T, T, float, T> _easing;

        private IFramePulse _framePulse;

        /// <summary>
        /// Because of the Conditional attribute, calls to these checks are removed unless DEV_BUILD
        /// is defined, so other builds check nothing.
        /// </summary>
        [Conditional("DEV_BUILD")]
        private void ValidateBuild()
        {
            ValidateDuration();
            ValidatePulse();
            ValidateEasing();
        }

        [Conditional("DEV_BUILD")]
        private void ValidateEasing()
        {
            if (_easing == null)
            {
                throw new ArgumentNullException(nameof(_easing));
            }
        }

        [Conditional("DEV_BUILD")]
        private void ValidatePulse()
        {
            if (_framePulse == null)
            {
                throw new ArgumentNullException(nameof(_framePulse));
            }
        }

        [Conditional("DEV_BUILD")]
        private void ValidateDuration()
        {
            // Zero counts as invalid too: the duration must be strictly positive.
            if (_duration <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(_duration));
            }
        }

        [PublicAPI]
        public AnimationBuilder<T> Initial(T x0)
        {
            _x0 = x0;
            return this;
        }

        [PublicAPI]
        public AnimationBuilder<T> Delta(T dx)
        {
            _dx = dx;
            return this;
        }

        [PublicAPI]
        public AnimationBuilder<T> Duration(float duration)
        {
            _duration = duration;

            return this;
        }

        [PublicAPI]
        public AnimationBuilder<T> Easing(Func<T, T, float, T> easing)
        {
            _easing = easing;

            return this;
        }

        [PublicAPI]
        public AnimationBuilder<T> FramePulse(IFramePulse framePulse)
        {
            _framePulse = framePulse;

            return this;
        }

        public Animation<T> Build()
        {
            // Fields that were never set pass their defaults: default(T) for the values, 0 for the
            // duration, and null for the easing and the pulse.
            return new Animation<T>(_framePulse, _x0, _dx, _duration, _easing);
        }

        /// <summary>
        /// In order to be able to reuse already defined builder you can use overloaded Build method
        /// </summary>
        public Animation<T> Build(T x0, T dx)
        {
            // Duration, easing and pulse are shared between calls; only the start and the delta
            // come from the arguments.
            return new Animation<T>(_framePulse, x0, dx, _duration, _easing);
        }
    }
}
