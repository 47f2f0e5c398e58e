// Stand-in for the Acr.UserDialogs package (not served): console dialogs on standard output and input.
using System;

namespace Acr.UserDialogs
{
	/// <summary>
	/// The package's MaskType also has Black, Clear and Gradient; only None exists here.
	/// </summary>
	public enum MaskType { None }

	public interface IUserDialogs
	{
		void Alert(string message, string title = null, string okText = null);
		void Confirm(ConfirmConfig config);
		void Prompt(PromptConfig config);
		void ShowLoading(string title = null, MaskType? maskType = null);
		void HideLoading();
		IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null);
	}

	public interface IProgressDialog : IDisposable
	{
		void Show();
	}

	public class ConfirmConfig
	{
		public string Title { get; set; }
		public string Message { get; set; }
		public string OkText { get; set; }
		public string CancelText { get; set; }
		public Action<bool> OnAction { get; set; }
	}

	public class PromptConfig
	{
		public string Title { get; set; }
		public string Message { get; set; }
		public string OkText { get; set; }
		public string CancelText { get; set; }
		public string Text { get; set; }
		public Action<PromptResult> OnAction { get; set; }
	}

	public class PromptResult
	{
		public PromptResult(bool ok, string text) { Ok = ok; Text = text; }
		public bool Ok { get; }
		public string Text { get; }
	}

	public static class UserDialogs
	{
		public static IUserDialogs Instance { get; set; } = new ConsoleUserDialogs();
	}

	/// <summary>Prints each dialog as one line; Confirm and Prompt read their answer line from Console.In (end of input = cancel).</summary>
	public class ConsoleUserDialogs : IUserDialogs
	{
		static void Print(string kind, string title, string message, string buttons = null)
		{
			string text = string.IsNullOrEmpty(title) ? message : title + ": " + message;
			Console.WriteLine("[" + kind + "] " + (text ?? "").Replace("\r\n", " ").Replace('\n', ' ') + buttons);
		}

		static bool Is(string answer, string text) => !string.IsNullOrEmpty(text) && string.Equals(answer, text, StringComparison.OrdinalIgnoreCase);

		public void Alert(string message, string title = null, string okText = null) => Print("alert", title, message);

		/// <summary>
		/// Blocks on console input and runs OnAction before returning, whereas the package shows a
		/// dialog and calls OnAction later, when a button is pressed.
		/// </summary>
		public void Confirm(ConfirmConfig config)
		{
			string ok = config.OkText ?? "OK";
			// With no cancel text the dialog offers OK only, so nothing is asked.
			if (string.IsNullOrEmpty(config.CancelText))
			{
				Print("confirm", config.Title, config.Message, " [" + ok + "]");
				config.OnAction?.Invoke(true);
				return;
			}
			Print("confirm", config.Title, config.Message, " [" + ok + "/" + config.CancelText + "]");
			string answer = Console.In.ReadLine()?.Trim();
			config.OnAction?.Invoke(Is(answer, ok) || Is(answer, "y") || Is(answer, "yes") || Is(answer, "ok"));
		}

		public void Prompt(PromptConfig config)
		{
			// An empty line keeps the preset Text; the cancel text or end of input cancels.
			Print("prompt", config.Title, config.Message, (string.IsNullOrEmpty(config.Text) ? "" : " (" + config.Text + ")") + " [" + (config.OkText ?? "OK") + "/" + (config.CancelText ?? "Cancel") + "]");
			string answer = Console.In.ReadLine();
			bool ok = answer != null && !Is(answer.Trim(), config.CancelText ?? "Cancel");
			config.OnAction?.Invoke(new PromptResult(ok, answer == "" ? config.Text ?? "" : answer ?? ""));
		}

		public void ShowLoading(string title = null, MaskType? maskType = null) => Print("loading", null, title);

		/// <summary>
		/// Does nothing, unlike the package, where this closes the dialog opened by ShowLoading.
		/// </summary>
		public void HideLoading() { }

		public IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null)
		{
			var dialog = new ProgressDialog(title);
			if (show)
				dialog.Show();
			return dialog;
		}

		class ProgressDialog : IProgressDialog
		{
			readonly string _title;
			bool _showing;

			public ProgressDialog(string title) { _title = title; }

			public void Show()
			{
				if (_showing)
					return;
				_showing = true;
				Print("loading", null, _title);
			}

			public void Dispose() { _showing = false; }
		}
	}
}
