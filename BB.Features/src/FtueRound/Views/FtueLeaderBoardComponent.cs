/*
 * Drives the tutorial leaderboard. Winner slots place1, place2 and so on show rewards and
 * finishing players, and player blocks block1, block2 and so on show each player's state. Moving a
 * player to the board copies their state into the winner slot for that place and switches their
 * own block to empty. For the user, the slot's photo and name are filled in first.
 */
namespace BB.Features.FtueRound.Views
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BB.MonosyneExt;
    using BB.MonosyneExt.Utils;
    using Models;
    using Monosyne.Scene.V3;

    internal class FtueLeaderBoardComponent
    {
        /// <summary>
        /// Node ids are numbered from 1, so _winners[0] is place1 and _players[0] is block1.
        /// </summary>
        private const int NodesBaseIndex = 1;
        private readonly IReadOnlyList<ControlNode> _winners;
        private readonly IReadOnlyList<ControlNode> _players;
        private readonly IFtueUserComponent _userComponent;

        public FtueLeaderBoardComponent(AbstractNode rootNode, Func<IFtueUserComponent> userComponentFunc)
        {
            _winners = rootNode.FindByIndexFormat<ControlNode>(format: "place{0}", baseIndex: NodesBaseIndex).ToList();
            _players = rootNode.FindByIndexFormat<ControlNode>(format: "block{0}", baseIndex: NodesBaseIndex).ToList();
            // The user component factory is invoked once, here, and the same instance is reused
            // for every slot.
            _userComponent = userComponentFunc.Invoke();
        }

        public void ConfigureRewards(IReadOnlyList<FtueBingoReward> bingoRewards)
        {
            // bingoRewards must not hold more entries than there are place nodes, or the list
            // indexer throws.
            for (int i = 0; i < bingoRewards.Count; i++)
            {
                _winners[i].FindByIdAndVerify<AbstractTextRendererNode>("coins_text").SetText(bingoRewards[i].Coins.ToString());
                _winners[i].FindByIdAndVerify<AbstractTextRendererNode>("credits_text").SetText(bingoRewards[i].Credits.ToString());
            }
        }

        public void ConfigurePlayers(IReadOnlyList<FtuePlayerBase> players)
        {
            // Block i is filled from players[i], while MoveToLeaderBoardInternal empties block
            // player.Index, so list position and Index need to match.
            for (int i = 0; i < players.Count; i++)
            {
                if (players[i] is FtueUser u)
                {
                    ConfigureUser(u, _players[i]);
                }
                _players[i].ToState(players[i].State);
            }
        }

        public void MoveToLeaderBoard(FtueBot bot, int place)
        {
            MoveToLeaderBoardInternal(bot, place);
        }

        public void MoveToLeaderBoard(FtueUser user, int place)
        {
            ConfigureUser(user, _winners[GetPlaceIndex(place)]);
            MoveToLeaderBoardInternal(user, place);
        }

        private static int GetPlaceIndex(int place)
        {
            // Places are one-based: place 1 maps to _winners[0] and place 3 to _winners[2].
            return place - 1;
        }
        
        private void ConfigureUser(FtueUser user, AbstractNode node)
        {
            _userComponent.ConfigureUser(user, node.FindByIdAndVerify<ContainerNode>("user_photo_placeholder"));
            node.FindByIdAndVerify<AbstractTextRendererNode>("tf_user1").SetText(user.UserProfile.UserName);
        }

        private void MoveToLeaderBoardInternal(FtuePlayerBase player, int place)
        {
            _winners[GetPlaceIndex(place)].ToState(player.State);
            _players[player.Index].ToState("empty");
        }
    }
}
