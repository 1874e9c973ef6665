// Stand-in for the Monosyne game engine: the models a node carries (transform, colour layers, sound).
using System;
using System.Collections.Generic;
using Monosyne.AudioPlayers;

namespace Monosyne.Models
{
    public abstract class AbstractModel
    {
    }


    [Flags]
    public enum DirtyState
    {
        None = 0,
        Transform = 1,
        Color = 2,
        Mask = 4
    }


    /// <summary>Position, origin, scale, skew, angle (radians) and colour of a node relative to its parent.</summary>
    public class TransformModel : AbstractModel
    {
        public TransformModel()
        {
        }


        public TransformModel(TransformModel source)
        {
            Position = source.Position;
            Origin = source.Origin;
            Scale = source.Scale;
            Skew = source.Skew;
            Angle = source.Angle;
            Color = source.Color;
        }


        public Vector2D Position { get; set; }

        public Vector2D Origin { get; set; }

        public Vector2D Scale { get; set; } = Vector2D.One;

        public Vector2D Skew { get; set; }

        public float Angle { get; set; }

        public Color Color { get; set; } = Color.White;

        private Color _worldColor = Color.White;

        /// <summary>By reference, so renderers can take it by ref.</summary>
        public ref Color WorldColor => ref _worldColor;

        public readonly TransformOrigin2D WorldTransform = new TransformOrigin2D();

        public DirtyState WorldDirty { get; set; } = DirtyState.Transform;


        public float AngleInRadians
        {
            get => Angle;
            set => Angle = value;
        }


        public float PositionX
        {
            get => Position.X;
            set => Position = new Vector2D(value, Position.Y);
        }


        public float PositionY
        {
            get => Position.Y;
            set => Position = new Vector2D(Position.X, value);
        }


        public float ScaleX
        {
            get => Scale.X;
            set => Scale = new Vector2D(value, Scale.Y);
        }


        public float ScaleY
        {
            get => Scale.Y;
            set => Scale = new Vector2D(Scale.X, value);
        }


        public byte ColorA
        {
            get => Color.A;
            set => Color = new Color(Color.R, Color.G, Color.B, value);
        }


        /// <summary>The matrix from this node's space to its parent's.</summary>
        public Matrix2D LocalTransform
        {
            get
            {
                float cos = (float) MathF.Cos(Angle);
                float sin = (float) MathF.Sin(Angle);
                var scaleRotate = new Matrix2D(Scale.X * cos, Scale.X * sin, -Scale.Y * sin, Scale.Y * cos, 0, 0);
                Vector2D offset = Matrix2D.Multiply(scaleRotate, -Origin) + Position;
                return new Matrix2D(scaleRotate.M11, scaleRotate.M12, scaleRotate.M21, scaleRotate.M22, offset.X, offset.Y);
            }
        }


        public Vector2D LocalToParent(Vector2D local) => Matrix2D.Transform(local, LocalTransform);

        public Vector2D ParentToLocal(Vector2D parent) => Matrix2D.Transform(parent, Matrix2D.Invert(LocalTransform));


        /// <summary>Works out the world transform from the parent's (the model's own alone without one).</summary>
        public void CalculateWorldParams(TransformModel parent = null)
        {
            Matrix2D world = parent == null ? LocalTransform : Matrix2D.Multiply(LocalTransform, parent.WorldTransform.Transform);
            WorldTransform.Transform = world;
            WorldTransform.Position = world.Translation;
            WorldTransform.Scale = Matrix2D.ExtractScale(world);
            WorldTransform.Angle = Angle + (parent?.WorldTransform.Angle ?? 0);
            WorldColor = Color;
            WorldTransform.Color = Color;
            WorldDirty = DirtyState.None;
        }


        /// <summary>Maps a world point into this model's space (through its world transform).</summary>
        public Vector2D InvertTransformVector(Vector2D worldPoint) => Matrix2D.Transform(worldPoint, Matrix2D.Invert(WorldTransform.Transform));


        /// <summary>Maps a world point into this model's space; false when the transform cannot be inverted.</summary>
        public bool InvertTransformVector(ref Vector2D worldPoint, out Vector2D localPoint)
        {
            localPoint = InvertTransformVector(worldPoint);
            return WorldTransform.Transform.Determinant() != 0;
        }


        /// <summary>Maps a world point into the space the world transform leads from.</summary>
        public static void InvertTransformVector(TransformOrigin2D transform, in Vector2D point, out Vector2D result)
        {
            result = Matrix2D.Transform(point, Matrix2D.Invert(transform.Transform));
        }
    }


    /// <summary>Colours of the layers of a layered text.</summary>
    public class SubLayersModel : AbstractModel
    {
        private readonly Dictionary<int, Color> _colors = new Dictionary<int, Color>();


        public int ActiveLayersCount { get; set; }

        public void SetColor(int layer, Color color) => _colors[layer] = color;

        public Color GetColor(int layer) => _colors.TryGetValue(layer, out Color color) ? color : Color.White;
    }


    public class SoundModel : AbstractModel
    {
        public float Volume { get; set; } = 1f;
    }


    /// <summary>A sound player: it keeps its state; no sound is made.</summary>
    public class AbstractPlayer
    {
        public event Action PlayingFinished;


        public Audio.VoiceCategory VoiceCategory { get; set; }

        public PlayerState State { get; private set; } = PlayerState.Stopped;

        public bool Looping { get; set; }

        public float Volume { get; set; } = 1f;

        public void Play() => State = PlayerState.PlayingSound;

        public void Stop()
        {
            if (State == PlayerState.Stopped)
            {
                return;
            }

            State = PlayerState.Stopped;
            PlayingFinished?.Invoke();
        }

        public void Pause() => State = State == PlayerState.PlayingSound ? PlayerState.Paused : State;

        public void Resume() => State = State == PlayerState.Paused ? PlayerState.PlayingSound : State;
    }
}


namespace Monosyne
{
    /// <summary>A node's transform in world space: the matrix, and the position, scale, angle and colour it gives.</summary>
    public class TransformOrigin2D
    {
        public Matrix2D Transform = Matrix2D.Identity;

        public Vector2D Position;

        public Vector2D Origin;

        public Vector2D Scale = Vector2D.One;

        public float Angle;

        public Color Color = Color.White;


        /// <summary>Maps a world point into the space the transform leads from.</summary>
        public static void InvertTransformVector(in TransformOrigin2D transform, in Vector2D point, out Vector2D result)
        {
            result = Matrix2D.Transform(point, Matrix2D.Invert(transform.Transform));
        }


        /// <summary>Maps a world point into the space the transform leads from; false when the matrix has no inverse.</summary>
        public bool TryInvertTransformVector(ref Vector2D point, out Vector2D result)
        {
            InvertTransformVector(this, point, out result);
            return !float.IsNaN(result.X) && !float.IsInfinity(result.X) && !float.IsNaN(result.Y) && !float.IsInfinity(result.Y);
        }
    }
}
