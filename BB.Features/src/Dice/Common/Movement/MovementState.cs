/*
 * Lists the meeple movement states with explicit numeric values.
 */
namespace BB.Features.Dice.Common.Movement
{
	public enum MovementState
	{	
		StartMoveForward = 2,
		StartMoveBackward = 3,
		MoveForward = 4,
		MoveBackward = 5,
		StopMoveForward = 6,
		StopMoveBackward = 7,
		/// <summary>
		/// Jump keeps the value 1 even though it is declared last. Because every value is fixed,
		/// reordering the members changes none of them.
		/// </summary>
		Jump = 1,
		TeleportForward = 8,
		TeleportBackwards = 9,
	}
}
