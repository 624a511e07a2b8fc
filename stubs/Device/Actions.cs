/*
 * The user's actions on the phone, each carried out on the main thread the way the touch or key
 * would reach the app: through the native view where the app's renderer made one, else through
 * the Xamarin.Forms controller calls a renderer makes (clicked, tapped, value from the renderer).
 * A touch goes to what is on top of the named element (Screen.Touched).
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using GALTETRO.Stubs.Android;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace GALTETRO.Device
{
    static class Actions
    {
        /// <summary>NAME is an x:Name, else the text shown, else a kind (Entry, ListView ...) for the first of it; NAME #N the Nth of several.</summary>
        public const string Help = "show · type NAME TEXT · tap NAME-or-TEXT · pick NAME INDEX · check NAME · item LIST INDEX · (NAME #N: the Nth match) · back · answer TEXT · network on|off · push type,userId,assessmentId,levelSectionId,marketId,userAssessmentId[,message] · tap notification · photo PATH · launch · wait SECONDS · quit";

        public static string Run(string line)
        {
            var space = line.IndexOf(' ');
            var verb = space < 0 ? line : line.Substring(0, space);
            var rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            // The phone's own parts work whatever is in front: the network, pushes and the notification shade, the launcher, the camera's file.
            var phone = verb == "push" || verb == "network" || verb == "photo" || verb == "launch" || line == "tap notification";
            // With the app closed, the launcher or a tapped notification starts it again.
            if (Phone.AppClosed && !phone) return "the app is closed (launch starts it)";
            // Another app in front (a file or link opened) has the screen until the back key returns to the app.
            if (Phone.OtherAppInFront && !phone && verb != "back") return "another app is in front (back returns to the app)";
            switch (verb)
            {
                case "show": return Screen.Show();
                case "type": return Type(rest);
                case "tap": return Tap(rest);
                case "pick": return Pick(rest);
                case "check": return Check(rest);
                case "item": return Item(rest);
                case "back": Phone.Back(); return null;
                case "answer": return Phone.Answer(rest) ? null : $"no button \"{rest}\" in front";
                case "network": return Network(rest);
                case "push": return Push(rest);
                case "photo": return Photo(rest);
                case "launch": return Phone.Launch() ? null : "the app is already open";
                default: return "unknown action; actions: " + Help;
            }
        }

        static (string First, string Remainder) Split(string s)
        {
            var space = s.IndexOf(' ');
            return space < 0 ? (s, "") : (s.Substring(0, space), s.Substring(space + 1));
        }

        /// <summary>The last word is the number; what comes before it names the element.</summary>
        static (string Name, int Number) NameAndNumber(string s)
        {
            var space = s.LastIndexOf(' ');
            if (space < 0 || !int.TryParse(s.Substring(space + 1), out var n)) throw new ArgumentException("expected: NAME NUMBER");
            return (s.Substring(0, space), n);
        }

        static string Type(string rest)
        {
            // NAME may hold spaces (a placeholder, or a label shown before the field): the longest start of the line that names a field.
            var (name, text) = Split(rest);
            var input = rest.IndexOf(' ') < 0 ? Screen.Find(name, e => e is InputView) as InputView : null;
            for (var cut = rest.LastIndexOf(' '); cut > 0 && input == null; cut = rest.LastIndexOf(' ', cut - 1))
                if ((input = Screen.Find(rest.Substring(0, cut), e => e is InputView) as InputView ?? Screen.Visible(Screen.Front(out _)).SkipWhile(e => !(e is Label l && string.Equals(Screen.LabelText(l)?.Trim(), rest.Substring(0, cut), StringComparison.OrdinalIgnoreCase))).OfType<InputView>().FirstOrDefault()) != null)
                    (name, text) = (rest.Substring(0, cut), rest.Substring(cut + 1));
            if (input == null) return $"no text field \"{name}\" on screen";
            if (Covered(input, name) is string covered) return covered;
            if (!input.IsEnabled || input.IsReadOnly) return $"{name} does not take text";
            // Typing goes into the native field when the app's renderer made one; its watchers send it on.
            if (Platform.GetRenderer(input)?.View is Android.Views.ViewGroup group && group.ChildCount > 0 && group.GetChildAt(0) is Android.Widget.TextView field)
                field.Text = text;
            else
                ((IElementController)input).SetValueFromRenderer(InputView.TextProperty, text);
            return null;
        }

        static string Tap(string target)
        {
            // The notification shade is always within reach, above the app and its dialogs.
            if (target == "notification") return Phone.TapNotification() ? null : "no notification";
            // The quick-tour overlay covers the whole screen: a touch on its title or on what shows through it lands on the overlay.
            if (Phone.Overlay is ShowcaseView.Models.ShowCaseView overlay && overlay.CloseOnTouch)
            {
                if (!string.Equals(overlay.Title, target, StringComparison.OrdinalIgnoreCase) && Screen.Find(target) == null) return $"nothing called or showing \"{target}\" on screen";
                overlay.Hide();
                return "(the touch closed the overlay)";
            }
            if (Phone.Dialogs.Count > 0) return "a dialog is in front: answer it or go back";
            var page = Screen.Front(out var chain);
            var tool = Screen.ToolbarItems(chain).FirstOrDefault(t => string.Equals(t.Text, target, StringComparison.OrdinalIgnoreCase) || t.StyleId == target);
            var element = Screen.Find(target);
            if (element == null && tool != null)
            {
                if (!tool.IsEnabled) return $"{target} is disabled";
                ((IMenuItemController)tool).Activate();
                return null;
            }
            if (element == null)
            {
                // A text cell's row shows its text without an element of its own.
                foreach (var list in Screen.Visible(page).OfType<ListView>())
                    foreach (var row in Screen.Rows(list).Where(r => r.Index >= 0 && !(r.Cell is ViewCell)))
                        if (string.Equals(Screen.CellText(row.Cell), target, StringComparison.OrdinalIgnoreCase)) { list.NotifyRowTapped(row.Group, row.Index, row.Cell); return null; }
            }
            if (element == null && target == "menu" && chain.OfType<MasterDetailPage>().LastOrDefault() is MasterDetailPage drawer)
            {
                drawer.IsPresented = !drawer.IsPresented;
                return null;
            }
            if (element == null) return $"nothing called or showing \"{target}\" on screen";
            return TapElement(Screen.Touched(element), target);
        }

        /// <summary>A touch that something on top of the element takes instead (the quick-tour overlay, a view over it); null when the element itself gets it.</summary>
        static string Covered(Element element, string name)
        {
            if (Phone.Overlay is ShowcaseView.Models.ShowCaseView overlay && overlay.CloseOnTouch)
            {
                overlay.Hide();
                return "(the touch closed the overlay)";
            }
            var touched = Screen.Touched(element);
            return touched == element ? null : TapElement(touched, name) ?? $"(the touch landed on {Screen.Describe(touched)})";
        }

        static string TapElement(Element element, string target)
        {
            if (element is VisualElement v && !v.IsEnabled) return $"{target} is disabled";
            switch (element)
            {
                case Button b:
                    if (Platform.GetRenderer(b)?.View is Android.Views.ViewGroup g && g.ChildCount > 0) g.GetChildAt(0).PerformClick();
                    else ((IButtonController)b).SendClicked();
                    return null;
                case ImageButton ib: ((IButtonController)ib).SendClicked(); return null;
                case RadioButton r: r.IsChecked = true; return null;
                case CheckBox c: c.IsChecked = !c.IsChecked; return null;
                case Picker p when Platform.GetRenderer(p)?.View is Android.Views.ViewGroup pg && pg.ChildCount > 0:
                    pg.GetChildAt(0).PerformClick();
                    return null;
            }
            if (element is Label label && label.FormattedText != null)
            {
                var span = label.FormattedText.Spans.FirstOrDefault(s => string.Equals(s.Text?.Trim(), Screen.Numbered(target).Name, StringComparison.OrdinalIgnoreCase) && s.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                    ?? label.FormattedText.Spans.FirstOrDefault(s => s.GestureRecognizers.OfType<TapGestureRecognizer>().Any());
                if (span != null) { span.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(label); return null; }
            }
            // A touch goes to the nearest element, itself or around it, that listens for taps.
            for (var e = element; e != null && !(e is Page); e = e.Parent)
            {
                if (e is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer tap)
                {
                    tap.SendTapped(view);
                    return null;
                }
                if (e is ViewCell cell && cell.Parent is ListView list) return TapRow(list, cell);
            }
            return $"{target} does not respond to a tap";
        }

        static string TapRow(ListView list, Cell cell)
        {
            var row = Screen.Rows(list).FirstOrDefault(r => r.Cell == cell);
            if (row.Cell == null) return "that row is gone";
            list.NotifyRowTapped(row.Group, row.Index, cell);
            return null;
        }

        static string Pick(string rest)
        {
            var (name, index) = NameAndNumber(rest);
            if (!(Screen.Find(name, e => e is Picker) is Picker picker)) return $"no picker \"{name}\" on screen";
            if (Covered(picker, name) is string covered) return covered;
            if (!picker.IsEnabled) return $"{name} is disabled";
            if (index < 0 || index >= picker.Items.Count) return $"{name} has items 0 to {picker.Items.Count - 1}";
            ((IElementController)picker).SetValueFromRenderer(Picker.SelectedIndexProperty, index);
            return null;
        }

        static string Check(string name)
        {
            var box = Screen.Find(name, e => e is CheckBox || e is RadioButton || e is Switch) ?? RowCheckBox(name);
            if (box != null && Covered(box, name) is string covered) return covered;
            switch (box)
            {
                case CheckBox c when c.IsEnabled: c.IsChecked = !c.IsChecked; return null;
                case RadioButton r when r.IsEnabled: r.IsChecked = true; return null;
                case Switch s when s.IsEnabled: s.IsToggled = !s.IsToggled; return null;
                case null: return $"no check box \"{name}\" on screen";
                default: return $"{name} is disabled";
            }
        }

        /// <summary>The check box of the list row that shows the text (a row's box has no name of its own).</summary>
        static Element RowCheckBox(string text)
        {
            var row = Screen.Find(text, e => e is Label);
            while (row != null && !(row is ViewCell)) row = row.Parent;
            IEnumerable<Element> All(Element e) => new[] { e }.Concat(Screen.Children(e).SelectMany(All));
            return row == null ? null : All(((ViewCell)row).View).FirstOrDefault(e => e is CheckBox);
        }

        /// <summary>Taps a list's row; rows count from 1 as `show` numbers them.</summary>
        static string Item(string rest)
        {
            var (name, number) = NameAndNumber(rest);
            var found = Screen.Find(name == "list" ? "ListView" : name, e => e is ListView || e is ItemsView);
            if (found != null && Covered(found, name) is string covered) return covered;
            switch (found)
            {
                case ListView list:
                    var rows = Screen.Rows(list).Where(r => r.Index >= 0).ToList();
                    if (number < 1 || number > rows.Count) return $"{name} has rows 1 to {rows.Count}";
                    var row = rows[number - 1];
                    list.NotifyRowTapped(row.Group, row.Index, row.Cell);
                    return null;
                case SelectableItemsView view:
                    var items = Screen.CollectionRows(view);
                    if (number < 1 || number > items.Count) return $"{name} has rows 1 to {items.Count}";
                    view.SelectedItem = items[number - 1].Item;
                    return null;
                default:
                    return $"no list \"{name}\" on screen";
            }
        }

        static string Network(string state)
        {
            if (state != "on" && state != "off") return "network on|off";
            Plugin.Connectivity.CrossConnectivity.Current.IsConnected = state == "on";
            // The phone keeps the setting while the app is closed.
            File.WriteAllText(Path.Combine(Phone.Dir, "network"), state);
            return null;
        }

        static string Push(string rest)
        {
            var f = rest.Split(',');
            if (f.Length < 6) return "push type,userId,assessmentId,levelSectionId,marketId,userAssessmentId[,message]";
            Firebase.Messaging.FirebaseMessagingService.Deliver(new Dictionary<string, string>
            {
                ["notificationType"] = f[0].Trim(),
                ["userId"] = f[1].Trim(),
                ["assessmentId"] = f[2].Trim(),
                ["levelSectionId"] = f[3].Trim(),
                ["marketId"] = f[4].Trim(),
                ["userAssessmentId"] = f[5].Trim(),
                ["message"] = f.Length > 6 ? string.Join(",", f.Skip(6)).Trim() : "Notification " + f[0].Trim(),
            });
            return null;
        }

        static string Photo(string path)
        {
            if (path == "none" || path.Length == 0) { Plugin.Media.CrossMedia.Current.PhotoPath = null; return "the camera and gallery now return nothing"; }
            var full = Path.GetFullPath(path);
            if (!File.Exists(full)) return $"no file {full}";
            Plugin.Media.CrossMedia.Current.PhotoPath = full;
            return null;
        }
    }
}
