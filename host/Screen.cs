using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Xamarin.Forms;

namespace DaltaNor.Host
{
    /// <summary>
    /// Stand-in for the phone's renderer and touch screen: prints the shown page as text and runs
    /// the commands tap, type, row, menu, back read from standard input.
    /// </summary>
    public static class Screen
    {
        /// <summary>
        /// The top popup, else the open side menu, else the Detail of the main page.
        /// </summary>
        public static Page ShownPage(App app)
        {
            var popup = Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.LastOrDefault();
            if (popup != null)
                return popup;
            if (app.MainPage is MasterDetailPage home)
                return home.IsPresented ? home.Master : home.Detail;
            return app.MainPage;
        }

        public static string Render(App app)
        {
            var page = ShownPage(app);
            var text = new StringBuilder();
            text.AppendLine("== " + (page?.Title ?? page?.GetType().Name) + " ==");
            if (page != null)
                Walk(page, view => Describe(view, text));
            return text.ToString();
        }

        /// <summary>
        /// Runs one command line; false on "quit".
        /// </summary>
        public static bool Execute(App app, string line)
        {
            var parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
                return true;
            var page = ShownPage(app);
            switch (parts[0])
            {
                case "quit":
                    return false;
                case "menu":
                    MessagingCenter.Send(app, "OptionPressed");
                    break;
                case "back":
                    MessagingCenter.Send(app, "BackPressed");
                    break;
                case "tap":
                    Tap(page, line.Trim().Substring(4).Trim());
                    break;
                case "type" when parts.Length >= 2:
                    Type(page, parts[1], parts.Length > 2 ? parts[2] : "");
                    break;
                case "row" when parts.Length == 2:
                    Row(page, int.Parse(parts[1]));
                    break;
                case "row" when parts.Length == 3:
                    InRow(page, int.Parse(parts[1]), parts[2]);
                    break;
                default:
                    Console.WriteLine("? tap TEXT | type NAME TEXT | row N | row N TEXT | menu | back | quit");
                    break;
            }
            return true;
        }

        static void Tap(Page page, string caption)
        {
            var button = Views(page).OfType<Button>().FirstOrDefault(b => Caption(b, caption));
            if (button == null)
                Console.WriteLine("no button " + caption);
            else
                Press(button);
        }

        static bool Caption(Button button, string caption) =>
            string.Equals(button.Text?.Trim().TrimEnd('.'), caption.TrimEnd('.'), StringComparison.OrdinalIgnoreCase);

        static void Press(Button button)
        {
            if (button.Command != null)
            {
                if (button.Command.CanExecute(button.CommandParameter))
                    button.Command.Execute(button.CommandParameter);
            }
            else
                ((IButtonController)button).SendClicked();
        }

        static void Type(Page page, string name, string value)
        {
            var view = Views(page).FirstOrDefault(v => Named(v, page, name)
                || (v is Entry e && e.Placeholder == name) || (v is Editor d && d.Placeholder == name));
            switch (view)
            {
                case Entry entry:
                    Enter(entry, value);
                    break;
                case Editor editor:
                    editor.Text = value;
                    break;
                case Switch toggle:
                    toggle.IsToggled = value == "on" || value == "true";
                    break;
                case Picker picker:
                    picker.SelectedIndex = picker.Items.IndexOf(value);
                    break;
                default:
                    Console.WriteLine("no entry " + name);
                    break;
            }
        }

        static void Enter(Entry entry, string value)
        {
            Focus(entry, true);
            entry.Text = value;
            ((IEntryController)entry).SendCompleted();
            Focus(entry, false);
        }

        static void Focus(VisualElement view, bool focused) =>
            ((IVisualElementController)view).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, focused);

        static void Row(Page page, int index)
        {
            var list = Views(page).OfType<ListView>().FirstOrDefault(l => l.ItemsSource != null);
            var items = list?.ItemsSource?.Cast<object>().ToList();
            if (items == null || index < 0 || index >= items.Count)
            {
                Console.WriteLine("no row " + index);
                return;
            }
            list.NotifyRowTapped(index, null);
        }

        /// <summary>
        /// In row N of the list: taps the button showing TEXT, else types TEXT into the row's entry,
        /// else sets its switch ("on"/"off").
        /// </summary>
        static void InRow(Page page, int index, string text)
        {
            var list = Views(page).OfType<ListView>().FirstOrDefault(l => l.ItemsSource != null);
            var item = list?.ItemsSource?.Cast<object>().ElementAtOrDefault(index);
            var views = Views((item == null ? null : Cell(list, item) as ViewCell)?.View).ToList();
            if (views.OfType<Button>().FirstOrDefault(b => Caption(b, text)) is Button button)
                Press(button);
            else if (views.OfType<Entry>().FirstOrDefault() is Entry entry)
                Enter(entry, text);
            else if (views.OfType<Switch>().FirstOrDefault() is Switch toggle)
                toggle.IsToggled = text == "on";
            else
                Console.WriteLine("no row " + index);
        }

        static Cell Cell(ListView list, object item)
        {
            var template = list.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, list) : list.ItemTemplate;
            var cell = template?.CreateContent() as Cell;
            if (cell != null)
                cell.BindingContext = item;
            return cell;
        }

        static bool Named(Element view, Page page, string name) => NameOf(view) == name;

        static void Describe(Element view, StringBuilder text)
        {
            switch (view)
            {
                case Label label when view.Parent is not Button && !string.IsNullOrEmpty(label.Text) && label.IsVisible:
                    text.AppendLine(label.Text);
                    break;
                case Button button when button.IsVisible && !string.IsNullOrEmpty(button.Text):
                    text.AppendLine("[" + button.Text.Trim() + "]" + (button.IsEnabled ? "" : " (off)"));
                    break;
                case Entry entry when entry.IsVisible:
                    text.AppendLine((NameOf(entry) ?? entry.Placeholder) + " = " + entry.Text);
                    break;
                case Editor editor when editor.IsVisible:
                    text.AppendLine((NameOf(editor) ?? editor.Placeholder) + " = " + editor.Text);
                    break;
                case Switch toggle when toggle.IsVisible:
                    text.AppendLine((NameOf(toggle) ?? "switch") + ": " + (toggle.IsToggled ? "on" : "off"));
                    break;
                case Picker picker when picker.IsVisible:
                    text.AppendLine((NameOf(picker) ?? picker.Title) + ": " + picker.SelectedItem);
                    break;
                case ListView list when list.IsVisible && list.ItemsSource != null:
                    int row = 0;
                    foreach (var item in list.ItemsSource)
                        text.AppendLine("row " + row++ + ": " + RowText(list, item));
                    break;
            }
        }

        /// <summary>
        /// XAML puts an element's x:Name into its StyleId.
        /// </summary>
        static string NameOf(Element view) => string.IsNullOrEmpty(view.StyleId) ? null : view.StyleId;

        static string RowText(ListView list, object item)
        {
            var content = Cell(list, item);
            if (content is TextCell cell)
                return cell.Text + (string.IsNullOrEmpty(cell.Detail) ? "" : " | " + cell.Detail);
            if (content is ViewCell viewCell)
            {
                var parts = new List<string>();
                Walk(viewCell.View, v =>
                {
                    if (v is Label l && !string.IsNullOrEmpty(l.Text) && l.IsVisible) parts.Add(l.Text);
                    else if (v is Button b && !string.IsNullOrEmpty(b.Text) && b.IsVisible) parts.Add("[" + b.Text.Trim() + "]");
                    else if (v is Entry e) parts.Add("= " + e.Text);
                    else if (v is Switch s) parts.Add(s.IsToggled ? "on" : "off");
                });
                return string.Join(" | ", parts);
            }
            return item?.ToString();
        }

        static IEnumerable<Element> Views(Element root)
        {
            var all = new List<Element>();
            Walk(root, all.Add);
            return all;
        }

        static void Walk(Element element, Action<Element> visit)
        {
            if (element == null)
                return;
            visit(element);
            if (element is ListView)
                return;
            foreach (var child in ((IElementController)element).LogicalChildren)
                Walk(child, visit);
        }
    }
}
