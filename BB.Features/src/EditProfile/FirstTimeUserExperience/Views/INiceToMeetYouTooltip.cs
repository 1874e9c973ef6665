/*
 * Greeting tooltip whose name is set through SetUserName and which is shown asynchronously inside
 * a supplied container node.
 */
namespace BB.Features.EditProfile.FirstTimeUserExperience.Views
{
    using System;
    using System.Threading.Tasks;
    using BB.UI.Controls;
    using BB.Assets;
    using ContentSystem.Scenes;
    using Monosyne.Scene.V3;

    public interface INiceToMeetYouTooltip : ITooltip, IContentView, IDisposableOwner, IDisposable
    {
        Task ShowAsync(ContainerNode container);

        void SetUserName(string name);
    }
}
