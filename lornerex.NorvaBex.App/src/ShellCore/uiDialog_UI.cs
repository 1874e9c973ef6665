/*
 * Base dialog with Cancel and Done buttons; Cancel cancels the dialog result at once, while Done
 * goes through the virtual DoDone so subclasses can act or validate before accepting, and
 * ShowDialog shows a dialog through the root engine and awaits its result.
 */
using System;
using System.Threading.Tasks;
using lornerex.App;

using lornerex.App.Localization;
using lornerex.App.UI;
using SkiaSharp;


namespace ShellCore
{
	internal class uiDialog_UI : uiDialog_Window
	{
		private uiButton m_bDone;
		protected uiButton bDone
		{
			get => m_bDone;
			private set => m_bDone = value;
		}
		private uiButton m_bCancel;
		protected uiButton bCancel
		{
			get => m_bCancel;
			private set => m_bCancel = value;
		}

		public uiDialog_UI(String caption = "", String name_window = null, uiStyle style = null) : base(name_window, style)
		{
			Setup.Caption(caption);
			HeaderControl.Setup.ColorBackground(SKColors.White);
			HeaderLine.Setup.Color(Theme.Color_Line);

			// add our buttons
			bCancel = AddButton(a.nj.쮉쯕(), null, Btn_Cancel);
			// Captions are set after both buttons exist, since Setup needs the button instance.
			bDone = AddButton(a.nj.쯴(), null, Btn_Done);
			bCancel.Setup.Caption(locCancel);
			bDone.Setup.Caption(locDone);
		}

		/// <summary>
		/// Lets subclasses fit the window height to its content with the standard margin.
		/// </summary>
		protected void SetUIDefault() => WindowControl.Setup.Height_Fit().Margin(a.nj.쮉쯖());
		private static readonly bbLoc locCancel = new bbLoc(a.nj.쮉쮍(), a.nj.쮉쯕(), bbLocalizationPriority.High, a.nj.쮉쮰());
		private static readonly bbLoc locDone = new bbLoc(a.nj.쮉쯅(), a.nj.쯴(), bbLocalizationPriority.High, a.nj.쮉쮑());

		// the default behavior

		private void Btn_Cancel(uiButton c) => DialogResult.Cancel();

		private void Btn_Done(uiButton c) => DoDone();

		/// <summary>
		/// Done accepts only through this method, so an override that neither calls base nor
		/// accepts leaves the dialog open.
		/// </summary>
		protected virtual void DoDone() => DialogResult.Accept();

		protected static async Task<bool> ShowDialog(uiDialog_UI c) => await uiEngine.Root.ShowDialog(c);
	}
} // rt
