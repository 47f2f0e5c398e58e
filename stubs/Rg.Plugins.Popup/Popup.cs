// Stand-in for the Rg.Plugins.Popup package (not served): a popup stack over the current page; the console host shows its top page.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
	public class PopupPage : ContentPage
	{
	}
}

namespace Rg.Plugins.Popup.Services
{
	public class PopupNavigation
	{
		readonly List<PopupPage> _stack = new List<PopupPage>();

		public static PopupNavigation Instance { get; } = new PopupNavigation();

		public IReadOnlyList<PopupPage> PopupStack { get { lock (_stack) return _stack.ToArray(); } }

		/// <summary>The popup shown on top, or null when none is shown.</summary>
		public PopupPage Top { get { lock (_stack) return _stack.Count == 0 ? null : _stack[_stack.Count - 1]; } }

		/// <summary>
		/// The animate argument is ignored and the task is already complete on return, whereas the
		/// real plugin animates the popup when animate is true.
		/// </summary>
		public Task PushAsync(PopupPage page, bool animate = true)
		{
			lock (_stack)
				_stack.Add(page);
			page.Parent = Application.Current?.MainPage;
			page.SendAppearing();
			return Task.CompletedTask;
		}

		public Task PopAsync(bool animate = true)
		{
			PopupPage page;
			lock (_stack)
			{
				if (_stack.Count == 0)
					throw new IndexOutOfRangeException("No Page in PopupStack");
				page = _stack[_stack.Count - 1];
				_stack.RemoveAt(_stack.Count - 1);
			}
			page.SendDisappearing();
			page.Parent = null;
			return Task.CompletedTask;
		}
	}
}

namespace Rg.Plugins.Popup.Extensions
{
	public static class NavigationExtension
	{
		public static Task PushPopupAsync(this INavigation sender, PopupPage page, bool animate = true) => PopupNavigation.Instance.PushAsync(page, animate);

		public static Task PopPopupAsync(this INavigation sender, bool animate = true) => PopupNavigation.Instance.PopAsync(animate);
	}
}
