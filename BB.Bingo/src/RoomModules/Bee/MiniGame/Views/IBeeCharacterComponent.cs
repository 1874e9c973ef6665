using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.Bee.MiniGame.Common;

namespace BB.Bingo.RoomModules.Bee.MiniGame.Views
{
	/// <summary>
	/// Bee character component interface.
	/// </summary>
	internal interface IBeeCharacterComponent
	{
		/// <summary>
		/// Occurs when view is ready to show lives.
		/// </summary>
		event Action ReadyToShowLives;

		/// <summary>
		/// Occurs when the animation should be played.
		/// </summary>
		event Action AnimationPlayed;
		
		/// <summary>
		/// State.
		/// </summary>
		BeeCharacterState State { get; }

		/// <summary>
		/// Sets init state async.
		/// </summary>
		/// <returns></returns>
		Task SetInitStateAsync();

		/// <summary>
		/// Sets idle state.
		/// </summary>
		void SetIdleState();

		/// <summary>
		/// Sets stay state.
		/// </summary>
		void SetStayState();

		/// <summary>
		/// Sets push state.
		/// </summary>
		void SetPushState();

		/// <summary>
		/// Sets jump state async.
		/// </summary>
		/// <param name="token"></param>
		/// <returns></returns>
		Task SetJumpStateAsync(CancellationToken token);

		/// <summary>
		/// Sets move up state async.
		/// </summary>
		/// <returns></returns>
		Task SetMoveUpStateAsync();

		/// <summary>
		/// Sets nobingo state.
		/// </summary>
		/// <param name="isLastLife"></param>
		void SetNoBingoState(bool isLastLife);

		/// <summary>
		/// Sets nobigo on ground state.
		/// </summary>
		void SetNoBingoOnGroundState();

		/// <summary>
		/// Sets purchase state.
		/// </summary>
		/// <returns></returns>
		Task SetPurchaseStateAsync();

		/// <summary>
		/// Sets fall state.
		/// </summary>
		void SetFallState();

		/// <summary>
		/// Sets after fall state.
		/// </summary>
		/// <returns></returns>
		Task SetAfterFallStateAsync();

		/// <summary>
		/// Sets grand milestone finishing state.
		/// </summary>
		/// <returns></returns>
		Task SetFinishGrandMilestoneStateAsync();

		/// <summary>
		/// Sets fast mode state.
		/// </summary>
		void SetFastModeState();

		/// <summary>
		/// Sets progress.
		/// </summary>
		/// <param name="progress"></param>
		void SetProgress(int progress);

		/// <summary>
		/// Sets additional progress.
		/// </summary>
		/// <param name="progress"></param>
		void SetAdditionalProgress(int progress);

		/// <summary>
		/// Sets character mode.
		/// </summary>
		/// <param name="isRegular"></param>
		void SetCharacterMode(bool isRegular);

		/// <summary>
		/// Sets rotation state.
		/// </summary>
		void SetRotationState();

		/// <summary>
		/// Sets default state.
		/// </summary>
		/// <param name="isOnGround"></param>
		void SetDefaultState(bool isOnGround);

		/// <summary>
		/// Sets continue move state.
		/// </summary>
		/// <returns></returns>
		Task SetContinueMoveStateAsync();

		/// <summary>
		/// Sets finish regular milestone state.
		/// </summary>
		void SetFinishRegularMilestoneState();

		/// <summary>
		/// Sets finish state.
		/// </summary>
		void SetFinishState();
	}
}
