// Stand-in for the Plugin.Messaging package (the phone's mail app): prints the composed e-mail on standard output.
using System;
using System.Collections.Generic;

namespace Plugin.Messaging
{
	public interface IEmailMessage
	{
		List<string> Recipients { get; }
		string Subject { get; }
		string Message { get; }
		List<string> Attachments { get; }
	}

	public interface IEmailTask
	{
		bool CanSendEmail { get; }
		void SendEmail(IEmailMessage email);
		void SendEmail(string to, string subject, string message);
	}

	public interface IMessaging
	{
		IEmailTask EmailMessenger { get; }
	}

	public static class CrossMessaging
	{
		public static IMessaging Current { get; } = new ConsoleMessaging();
	}

	public class EmailMessage : IEmailMessage
	{
		public List<string> Recipients { get; } = new List<string>();
		public string Subject { get; set; }
		public string Message { get; set; }
		public List<string> Attachments { get; } = new List<string>();
	}

	public class EmailMessageBuilder
	{
		readonly EmailMessage _email = new EmailMessage();

		public EmailMessageBuilder To(string to)
		{
			if (!string.IsNullOrEmpty(to))
				_email.Recipients.Add(to);
			return this;
		}

		public EmailMessageBuilder Subject(string subject) { _email.Subject = subject; return this; }
		public EmailMessageBuilder Body(string body) { _email.Message = body; return this; }

		/// <summary>The content type is not kept: the printout shows the file path only.</summary>
		public EmailMessageBuilder WithAttachment(string filePath, string contentType) { _email.Attachments.Add(filePath); return this; }

		public IEmailMessage Build() => _email;
	}

	public class ConsoleMessaging : IMessaging, IEmailTask
	{
		public IEmailTask EmailMessenger => this;
		/// <summary>
		/// Always true here, whereas the real plugin answers whether the device can send e-mail.
		/// </summary>
		public bool CanSendEmail => true;

		public void SendEmail(string to, string subject, string message)
		{
			var email = new EmailMessageBuilder().To(to).Subject(subject).Body(message).Build();
			SendEmail(email);
		}

		public void SendEmail(IEmailMessage email)
		{
			Console.WriteLine("[email] to: " + string.Join(", ", email.Recipients) + "; subject: " + email.Subject
				+ "; body: " + (email.Message ?? "").Replace("\r\n", " ").Replace('\n', ' ')
				+ (email.Attachments.Count == 0 ? "" : "; attachments: " + string.Join(", ", email.Attachments)));
		}
	}
}
