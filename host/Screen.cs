/*
 * Stands in for the renderer and touch screen. Program prints what Render returns, then hands each
 * input line to Execute. Both start from ShownPage, so output and commands always concern the same
 * page. Render and the command helpers share one depth-first tree walk, Walk, which stops at a
 * ListView. List rows are therefore drawn and reached only through RowCell, which builds a fresh
 * cell from the list's template for each item. Commands act as a finger would: tap fires a shown,
 * enabled button, and type fills an entry, editor, switch or picker.
 */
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
            // Popups sit above the whole app, so the last one pushed wins even while a side menu
            // is open.
            var popup = Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.LastOrDefault();
            if (popup != null)
                return popup;
            // A MasterDetailPage shows Master while IsPresented is true and Detail otherwise; any
            // other main page is shown whole.
            if (app.MainPage is MasterDetailPage home)
                return home.IsPresented ? home.Master : home.Detail;
            return app.MainPage;
        }

        public static string Render(App app)
        {
            var page = ShownPage(app);
            var text = new StringBuilder();
            // The heading falls back to the page's type name when Title is null; with no page at
            // all it prints "==  ==" and nothing else.
            text.AppendLine("== " + (page?.Title ?? page?.GetType().Name) + " ==");
            if (page != null)
                Walk(page, view => Describe(view, text));
            return text.ToString();
        }

        /// <summary>
        /// Runs one command line, holding the UI thread; false on "quit".
        /// </summary>
        public static bool Execute(App app, string line)
        {
            // The lock on FormsPlatform.UIThread is held for the whole command, so code that locks
            // the same object waits until the command is done.
            lock (FormsPlatform.UIThread)
                return Run(app, line);
        }

        static bool Run(App app, string line)
        {
            // At most three parts: the command, one word, and the rest with its spaces kept, so
            // "type Name John Smith" gives Name and "John Smith".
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
                    // The caption is taken from the whole line rather than from parts, so a
                    // caption of several words stays whole.
                    Tap(page, line.Trim().Substring(4).Trim());
                    break;
                // A "type" or "row" with no second word falls through to default and prints the
                // usage line.
                case "type" when parts.Length >= 2:
                    Type(page, parts[1], parts.Length > 2 ? parts[2] : "");
                    break;
                case "row" when parts.Length >= 2:
                    // The text after the index, such as "tap OK" or "type 12", is passed on as the
                    // row action.
                    Row(page, int.Parse(parts[1]), parts.Length > 2 ? parts[2] : null);
                    break;
                default:
                    Console.WriteLine("? tap TEXT | type NAME TEXT | row N [tap TEXT | type TEXT] | menu | back | quit");
                    break;
            }
            return true;
        }

        static void Tap(Element root, string caption)
        {
            // Captions match ignoring case and trailing dots, and the button text is also trimmed
            // of spaces. For example, "tap Save" finds a button showing "Save...".
            var buttons = Views(root).OfType<Button>().Where(b => string.Equals(b.Text?.Trim().TrimEnd('.'), caption.TrimEnd('.'), StringComparison.OrdinalIgnoreCase)).ToList();
            // A finger taps only a shown, enabled button.
            var button = buttons.FirstOrDefault(b => b.IsVisible && b.IsEnabled);
            if (button == null)
            {
                // Reports why nothing was tapped: no match at all, a shown match that is disabled,
                // or only hidden matches.
                Console.WriteLine(buttons.Count == 0 ? "no button " + caption : "button " + caption + (buttons.Any(b => b.IsVisible) ? " is disabled" : " is hidden"));
                return;
            }
            // A bound Command replaces the Clicked path and runs only when CanExecute allows it
            // for the button's parameter.
            if (button.Command != null)
            {
                if (button.Command.CanExecute(button.CommandParameter))
                    button.Command.Execute(button.CommandParameter);
            }
            else
                ((IButtonController)button).SendClicked();
        }

        static void Type(Element root, string name, string value)
        {
            // With a name, the first element whose x:Name or placeholder equals it is taken. With
            // a null name, which Row passes, the first entry, editor, switch or picker found is
            // taken.
            var view = Views(root).FirstOrDefault(v => name == null ? v is Entry or Editor or Switch or Picker : Named(v, name)
                || (v is Entry e && e.Placeholder == name) || (v is Editor d && d.Placeholder == name));
            switch (view)
            {
                case Entry entry:
                    // Focus, text, Completed and unfocus happen in that order, so handlers on
                    // Focused, TextChanged, Completed and Unfocused fire as they would for typing
                    // and pressing return.
                    Focus(entry, true);
                    entry.Text = value;
                    ((IEntryController)entry).SendCompleted();
                    Focus(entry, false);
                    break;
                case Editor editor:
                    editor.Text = value;
                    break;
                case Switch toggle:
                    // Only "on" or "true" turns the switch on; any other text, even "yes" or "ON",
                    // turns it off.
                    toggle.IsToggled = value == "on" || value == "true";
                    break;
                case Picker picker:
                    // A value not in Items gives index -1, which clears the selection.
                    picker.SelectedIndex = picker.Items.IndexOf(value);
                    break;
                default:
                    Console.WriteLine("no entry " + name);
                    break;
            }
        }

        /// <summary>
        /// IsFocused is read-only to app code, so it is set through its property key; the change
        /// raises Focused or Unfocused.
        /// </summary>
        static void Focus(VisualElement view, bool focused) =>
            ((IVisualElementController)view).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, focused);

        /// <summary>
        /// Selects row N of the page's list, or taps a button or types into the entry of that row.
        /// </summary>
        static void Row(Page page, int index, string action)
        {
            // Only the first list that has an ItemsSource is used; any other lists on the page are
            // ignored.
            var list = Views(page).OfType<ListView>().FirstOrDefault(l => l.ItemsSource != null);
            var items = list?.ItemsSource?.Cast<object>().ToList();
            // Rows count from zero in ItemsSource order, the same numbering Render prints.
            if (items == null || index < 0 || index >= items.Count)
                Console.WriteLine("no row " + index);
            else if (action == null)
                list.NotifyRowTapped(index, null);
            else if (RowCell(list, items[index]) is ViewCell cell)
            {
                // "tap TEXT" taps a button inside the row and "type TEXT" fills its first input;
                // any other word does nothing. The cell acted on is a new one from RowCell, bound
                // to the same item, not a cell held by the list.
                var words = action.Split(' ', 2);
                if (words[0] == "tap")
                    Tap(cell.View, words.Length > 1 ? words[1] : "");
                else if (words[0] == "type")
                    Type(cell.View, null, words.Length > 1 ? words[1] : "");
            }
        }

        static bool Named(Element view, string name) => NameOf(view) == name;

        static void Describe(Element view, StringBuilder text)
        {
            switch (view)
            {
                // A label inside a button is skipped because the button line already shows its
                // text.
                case Label label when view.Parent is not Button && !string.IsNullOrEmpty(label.Text) && label.IsVisible:
                    text.AppendLine(label.Text);
                    break;
                case Button button when button.IsVisible && !string.IsNullOrEmpty(button.Text):
                    text.AppendLine("[" + button.Text.Trim() + "]" + (button.IsEnabled ? "" : " (off)"));
                    break;
                case Entry entry when entry.IsVisible:
                    // Entries and editors show x:Name, else their placeholder, then the current
                    // text; unlike labels they are printed even when empty.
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
                // Rows are printed through RowText and numbered from zero; Walk does not enter the
                // list, so its cells are not printed twice.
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

        static Cell RowCell(ListView list, object item)
        {
            // A DataTemplateSelector picks a template per item; with no template, or content that
            // is not a Cell, the result is null.
            var template = list.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, list) : list.ItemTemplate;
            var cell = template?.CreateContent() as Cell;
            if (cell != null)
            {
                // The cell is parented to the list and bound to the item, so bindings in the
                // template resolve against that item.
                cell.Parent = list;
                cell.BindingContext = item;
            }
            return cell;
        }

        static string RowText(ListView list, object item)
        {
            var content = RowCell(list, item);
            // A TextCell reads as "Text | Detail", with the detail and its bar left out when
            // Detail is empty.
            if (content is TextCell cell)
                return cell.Text + (string.IsNullOrEmpty(cell.Detail) ? "" : " | " + cell.Detail);
            if (content is ViewCell viewCell)
            {
                var parts = new List<string>();
                Walk(viewCell.View, v =>
                {
                    // Labels and buttons count only when visible and non-empty; entries and
                    // switches are listed even when hidden.
                    if (v is Label l && !string.IsNullOrEmpty(l.Text) && l.IsVisible) parts.Add(l.Text);
                    else if (v is Button b && !string.IsNullOrEmpty(b.Text) && b.IsVisible) parts.Add("[" + b.Text.Trim() + "]");
                    else if (v is Entry e) parts.Add("= " + e.Text);
                    else if (v is Switch s) parts.Add(s.IsToggled ? "on" : "off");
                });
                return string.Join(" | ", parts);
            }
            // Without a usable cell the item's own ToString is shown, or null for a null item.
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
            // List rows are reached only through RowCell, so the walk visits the ListView itself
            // but none of its children.
            if (element is ListView)
                return;
            foreach (var child in ((IElementController)element).LogicalChildren)
                Walk(child, visit);
        }
    }
}
