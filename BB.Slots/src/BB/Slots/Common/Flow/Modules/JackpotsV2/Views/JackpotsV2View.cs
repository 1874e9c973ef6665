/*
 * Draws the jackpot panel inside a container node, where each jackpot label index maps to a child
 * named jackpot_{index}_cont. UpdateAll sets each jackpot's eligibility state, currency state and
 * shown amount for the active bet, reading the model's per-bet arrays first by bet index and then
 * by label index. AnimateJackpotsAsync counts every label's amount from one model to another in
 * parallel, ending on the won amount for jackpots that were hit. Ownership and the disposed state
 * forward to the container, and Dispose itself does nothing.
 */
namespace BB.Slots.Common.Flow.Modules.JackpotsV2.Views
{
	using System.Linq;
	using System.Threading.Tasks;
	using Monosyne.Components;
	using Monosyne.Scene.V3;
	using Monosyne.Utils.Math;
	using Data;
	using MonosyneExt;
	using MonosyneExt.Utils;

	internal class JackpotsV2View : IJackpotsV2View
	{
		/// <summary>
		/// Length of each counting animation, passed unchanged to LinearDiscreteInterpolation.
		/// </summary>
		private const float UpdateRewardsDuration = 500f;

		public JackpotsV2View(ContainerNode container)
		{
			Content = container;
		}

		public void UpdateAll(JackpotsV2Data data, int activeBetIndex)
		{
			UpdateEligible(data, activeBetIndex);

			foreach(int index in data.JackpotsV2Model.Labels)
			{
				AbstractNode jackpotContainer = GetJackpotContainer(index);
				ControlNode winCont = jackpotContainer.FindById<ControlNode>("currency_cont");
				// The container goes to the default state first and then to reward_{currency} for
				// this bet and jackpot, for example reward_2.
				winCont.ToState("default");
				winCont.ToState($"reward_{data.JackpotsV2Model.Currency[activeBetIndex][index]}");
				AbstractTextRendererNode tf = jackpotContainer.FindById<AbstractTextRendererNode>("tf_win_cont");
				// A jackpot with no tf_win_cont text field gets only its state changes.
				if(tf == null)
					continue;

				tf.ChangeText(data.JackpotsV2Model.Values[activeBetIndex][index].ToCommaSeparatedString());
			}
		}

		public async Task AnimateJackpotsAsync(JackpotsV2Data from, JackpotsV2Data to, int activeBetIndex)
		{
			// The arrays are sized from the labels of from, so to must hold values for the same
			// label indices and bet index.
			Animator[] animators = new Animator[from.JackpotsV2Model.Labels.Length];
			Task[] tasks = new Task[from.JackpotsV2Model.Labels.Length];
			AbstractTextRendererNode[] textfields = new AbstractTextRendererNode[from.JackpotsV2Model.Labels.Length];

			for(int i = 0; i < from.JackpotsV2Model.Labels.Length; ++i)
			{
				int index = from.JackpotsV2Model.Labels[i];
				AbstractTextRendererNode tf = GetJackpotContainer(index).FindById<AbstractTextRendererNode>("tf_win_cont");
				Animator anim = new Animator(Content.GetFramePulse());
				// Counts from the old value for the active bet to the won amount when this label
				// is in WinningJackpots, and otherwise to the new value for the bet; each step
				// writes comma-separated text.
				anim.LinearDiscreteInterpolation(UpdateRewardsDuration,
				                                 from.JackpotsV2Model.Values[activeBetIndex][index],
				                                 to.JackpotsV2Model.WinningJackpots.ContainsKey(index)? to.JackpotsV2Model.WinningJackpots[index] : to.JackpotsV2Model.Values[activeBetIndex][index],
				                                 val => tf.ChangeText(val.ToCommaSeparatedString()));
				// The text field owns the animator while it runs; ownership is taken back and the
				// animator disposed once every animation has ended.
				tf.AddOwnership(anim);
				textfields[i] = tf;
				tasks[i] = anim.AnimateAsync();
				animators[i] = anim;
			}

			// All jackpots share one duration and run at once, so this waits for the whole set.
			await Task.WhenAll(tasks);

			for(int i = 0; i < textfields.Length; ++i)
			{
				textfields[i].RemoveOwnership(animators[i]);
				animators[i].Dispose();
			}
		}

		public void Dispose() { }

		public ContainerNode Content { get; }

		public bool IsDisposed => Content.IsDisposed;

		public T AddOwnership<T>(T obj) where T : System.IDisposable => Content.AddOwnership(obj);

		public T RemoveOwnership<T>(T obj) where T : System.IDisposable => Content.RemoveOwnership(obj);

		private void UpdateEligible(JackpotsV2Data data, int activeBetIndex)
		{
			foreach(int index in data.JackpotsV2Model.Labels)
			{
				ControlNode jackpotContainer = GetJackpotContainer(index);
				if(jackpotContainer == null)
					continue;

				// A jackpot shows as eligible when its index is in the active bet's Eligible list.
				jackpotContainer.ToState(data.JackpotsV2Model.Eligible[activeBetIndex].Contains(index)? "eligible" : "default");
			}
		}

		/// <summary>
		/// For label 2, this looks up jackpot_2_cont.
		/// </summary>
		private ControlNode GetJackpotContainer(int index) => Content.FindById<ControlNode>($"jackpot_{index}_cont");
	}
}
