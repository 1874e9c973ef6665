/*
 * Defines the confirmation popup shown before a team member is removed, loaded from the content
 * asset named in the socket attribute. The constructor looks up the name text and both buttons by
 * id, and SetUserName writes the member's name into the text found there.
 */
using BB.Assets;
using BB.MonosyneExt;
using ContentSystem.Scenes.Sockets;
using JetBrains.Annotations;
using UnityEngine.Scripting;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Content;
using Monosyne.Scene.V3.Widgets;
using UnityEngine.Scripting;

namespace BB.Features.Teams.CommonModules.MemberTooltip.Views
{
    [ContentSocket.V3(
        Id = "remove_member_popup",
        PropertyName = "TeamRemoveMemberPopup",
        ContentAssetPath = "Content/PipelineAssets/Views/team_remove_member_Popup",
        PackageName = nameof(Packages.BB)
    )]
    [Preserve]
    internal class TeamRemoveMemberPopup : Popup<Unit>, ITeamRemoveMemberPopup
    {
        /// <summary>
        /// Looked up once in the constructor and reused by every SetUserName call.
        /// </summary>
        [NotNull] private readonly TextBlockRendererNode _name;


        public TeamRemoveMemberPopup([NotNull] ContainerNode rootNode, [NotNull] IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _name = rootNode.FindByIdAndVerify<TextBlockRendererNode>("member_name_txt");
            var removeButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("remove_btn");

            // Only the remove button closes the popup with a result. Cancel closes it without one,
            // which the caller treats as not completed.
            HandleCloseButton(removeButton, Unit.Nothing);
            HandleCloseButton(rootNode.FindByIdAndVerify<AbstractButtonNode>("cancel_btn"));
        }


        public void SetUserName(string userName)
        {
            // Sets the name as given, with no length limit, unlike the tooltip's deleted-name
            // text, which is cut at 15 characters.
            _name.SetText(userName);
        }
    }
}
