/*
 * A jumper's state together with the card and square it occupies and a ballsAlive count.
 */
namespace BB.Bingo.RoomModules.CatchToCollect.Common.Models {
    public class JumperInfo {
        public JumperState state;
        public int card;
        public int square;
        public int ballsAlive;

        public JumperInfo(JumperState state, int card, int square, int ballsAlive) {
            this.state = state;
            this.card = card;
            this.square = square;
            this.ballsAlive = ballsAlive;
        }
        /// <summary>
        /// Builds a new instance on every access: hidden, at card 0, square 0, with a count of 0.
        /// </summary>
        public static JumperInfo InitState => new JumperInfo(JumperState.Hid, 0, 0, 0);
    }
}
