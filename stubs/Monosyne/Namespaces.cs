// Stand-in for the Monosyne game engine: namespaces the game imports that hold nothing it uses.

namespace Monosyne.Actions.Camera
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Actions.Default
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Actions.Ease
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Actions.Easing
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Actions.Fixed2D
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Actions.Instant
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Actions.Interval.Easing
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Activation.Sound
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Actors.Base
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Animation
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Animations
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Arguments
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.ArraysExtensions
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Asset
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Assets
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Assets.Download.Views
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Atlases
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Attributes.HotReload
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Authoring
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Behaviours
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.BitmapFonts
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Charsets
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Collections
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Common.Attributes
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Component
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.ComponentModel
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Components.Controls
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Components.Event
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Components.Texts
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Components.Timer
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Config
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Constants
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Containers
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Content.Load
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Content.Requests.Parameters
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Content.Unspecified
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Contracts
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Core
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Core.Base
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Core.Controls
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Cryptography
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Css.Value.Enums
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Cult
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.DataBlocks
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Debug
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Debugging
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Debugging.Logging.Core
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Desktop.EmbeddedResourceManagers.Handlers
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Diagnostics
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Display
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Effects
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Environment
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.EventArgs
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Events.Game
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Extensions
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Facebook
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Fsm.Transitions
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Functional
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.GameContext
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.General
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Generic
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Geometry
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Http
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.IO
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.IoC
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Items
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Json
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Layouts.Layout
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Libraries
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Math
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Memory
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.MessageQueue
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Misc
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.ModelView.Input
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Net
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Net.Http
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Particles
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Placeholders
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.PlatformUtils
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Playables
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Playables.Generators
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Pool
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Pooling
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Primitives.Transform
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Rect
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.RectangleExtension
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Rectangles
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.RenderStates
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.ResourceManager.Utils
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.ResourceSystem.Content.Texts
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Resources
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.Actions
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.Animation.Neo.Animators.Models
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.Base
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.Colliders
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.Common.Actions
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.Common.Components
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.Common.Composition
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.Common.Nodes.Params
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.Common.Svg
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.Common.Tools
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.Common.Utils
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.Common.V3
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.Component.Mesh
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.Components.Animation.Neo.Animators
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.Components.Attributes
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.Components.Events
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.Components.Extensions
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.Components.Utils
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.Content
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.Context
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.Events
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.Model2D
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.Nodes
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.Particles
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.Rendering
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.State
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.Text
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.Transitions
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.Utils
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V2
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V2.Widgets
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.ActionExtensions
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Actions
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Actions.Interval
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.AdvancedRipple
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Animation
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Animations
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Bb.Widgets
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Behavior.DisplayModeChanged
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Behaviours
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Bodies
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.CloneableFactory
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Components
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Composites
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Drawables
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Drawing
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Effects
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Enums
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Etc
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Extensions
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Factories
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Fsm
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Fsm.Animations
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Fsm.ParametrizedSpine
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Fx2s
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Graphics
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Helpers
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.IContentLoadContext
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Image
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.ImageNode
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Jobs
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Logic
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.MenuUI
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Models
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Nodes
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Parsers.EarSpaceshipDerivative
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.ProceduralShapes
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Process
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Scene2D
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Scripting
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Shapes
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Sound
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Sprite
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Tasks
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Text
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.TextNodes
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Texts
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Textures
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Timeline
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Transform
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Triggers
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Tyrano
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Utils
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Wheel
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Widgets.Actions
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Widgets.Attributes
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Widgets.Base
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Widgets.Containers
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Widgets.Layout
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Widgets.Lists
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Widgets.NumberInput
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Widgets.Patterns
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Widgets.Reels
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Widgets.Scene2D
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Widgets.Scroll
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Widgets.ScrollBehavior
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.V3.Widgets.Switchers
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.Views
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Scene.YAUI
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Serialization.Serializers.Json
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Settings
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Signals.Operators
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Sound.Cue
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Spine
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Sprites
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Streams
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.StringExtensions
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Tasks
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Tests
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Threading.Actions
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Threads.Extensions
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Threads.Futures.Limited
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Timers
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Timers.Bases
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Tools.Collections
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Tools.Ex
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Tools.Utils
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Transform
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Transforms
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Transition2
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Tween
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Tweening2D
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.UI.Actions
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.UI.Content
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.UI.Manager
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.UI.Views
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Units.Geometry
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Utils.ActionScheduling
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Utils.Api
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Utils.Async
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Utils.Extensions
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Utils.Extenstion
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Utils.Graphics
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Utils.Math
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Utils.Scene
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Utils.Task
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Utils.Threading
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Utils.Tween
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.V2.Tools
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.V3.Events
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.V3.Scene
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.V3.State
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.V3.Utils
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Vector
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.Visual3.Rendering
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace Monosyne.WindowsPhone.Scene.Components
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace MonosyneExtenison
{
    internal static class NamespacePlaceholder
    {
    }
}


namespace MonosyneExtension.Components
{
    internal static class NamespacePlaceholder
    {
    }
}
