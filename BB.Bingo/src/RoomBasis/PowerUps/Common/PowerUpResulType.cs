/*
 * Success or Canceled outcome; with no modifier the enum is internal.
 */
namespace BB.Bingo.RoomBasis.PowerUps.Common;

enum PowerUpResulType {
    Success,
    Canceled,
}
