/*
 * What the phone's screen shows, read from the Xamarin.Forms tree of the pages in view: the page
 * in front with its title, bar colour, back button and toolbar items, each visible element with
 * its x:Name, kind and text or value, each list's header and items through their templates (items
 * numbered), and the quick-tour overlay or the dialog in front. Also finds the elements that
 * actions name, and what a touch on one of them reaches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using GALTETRO.Stubs.Android;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace GALTETRO.Device
{
    /// <summary>
    /// Turns the Xamarin.Forms tree of the page in front into the text that `show` prints, and
    /// finds what actions name. Front walks the modal or main page through its containers and
    /// returns the chain that Show, ToolbarItems and the tap actions read. Visible flattens the
    /// page, list headers and row contents included, by way of Rows and CollectionRows, so Find,
    /// and the field search in Actions.Type, also reach elements inside rows. Find takes the first
    /// non-empty tier of matches: exact x:Name, AutomationId, x:Name ignoring case, shown text,
    /// placeholder, then kind name. Touched then decides which element in that page's tree actually
    /// receives the touch.
    /// </summary>
    static class Screen
    {
        /// <summary>
        /// A phone's CollectionView makes views only for items in view and reuses them. Here each
        /// item gets one view, made on first use and kept for as long as its ItemsView lives, so
        /// state set in a row survives from one `show` or action to the next. Items that are equal
        /// by Equals share a single view.
        /// </summary>
        static readonly ConditionalWeakTable<ItemsView, Dictionary<object, View>> collectionItems = new ConditionalWeakTable<ItemsView, Dictionary<object, View>>();

        /// <summary>The page in front: a modal page, else the main page, through its containers.</summary>
        public static Page Front(out List<Page> chain)
        {
            chain = new List<Page>();
            var root = Application.Current?.MainPage;
            if (root == null) return null;
            var modals = root.Navigation.ModalStack;
            var page = modals.Count > 0 ? modals[modals.Count - 1] : root;
            while (page != null)
            {
                chain.Add(page);
                page = page switch
                {
                    NavigationPage n => n.CurrentPage,
                    MasterDetailPage m => m.IsPresented ? m.Master : m.Detail,
                    FlyoutPage f => f.IsPresented ? f.Flyout : f.Detail,
                    TabbedPage t => t.CurrentPage,
                    CarouselPage c => c.CurrentPage,
                    _ => null,
                };
            }
            return chain.Last();
        }

        public static IEnumerable<ToolbarItem> ToolbarItems(List<Page> chain) =>
            chain.SelectMany(p => p.ToolbarItems).Distinct();

        public static string Show()
        {
            if (Phone.AppClosed) return "(the app is closed)";
            var sb = new StringBuilder();
            var page = Front(out var chain);
            if (page == null) return "(no screen yet)";
            var nav = chain.OfType<NavigationPage>().LastOrDefault();
            var drawer = chain.OfType<MasterDetailPage>().LastOrDefault();
            sb.AppendLine($"== {page.Title ?? chain.Select(p => p.Title).LastOrDefault(t => !string.IsNullOrEmpty(t)) ?? page.GetType().Name} ({page.GetType().Name}) ==");
            var bar = new List<string>();
            if (nav != null)
            {
                bar.Add("bar " + Hex(nav.BarBackgroundColor) + (NavigationPage.GetHasNavigationBar(page) ? "" : " (hidden)"));
                if (nav.Navigation.NavigationStack.Count > 1 && NavigationPage.GetHasBackButton(page)) bar.Add("back button");
            }
            if (drawer != null) bar.Add(drawer.IsPresented ? "menu open (tap menu to close)" : "menu button");
            var window = Phone.TopActivity?.Window;
            if (window != null) bar.Add("status bar " + window.StatusBarColor);
            if (PopupManager.BusyPages.Any(p => chain.Contains(p))) bar.Add("busy");
            sb.AppendLine(string.Join(" · ", bar));
            var items = ToolbarItems(chain).ToList();
            if (items.Count > 0) sb.AppendLine("toolbar: " + string.Join(" ", items.Select(t => $"[{t.Text ?? t.IconImageSource?.ToString()}]" + (t.IsEnabled ? "" : "(disabled)"))));
            if (chain.OfType<TabbedPage>().LastOrDefault() is TabbedPage tabs)
                sb.AppendLine("tabs: " + string.Join(" ", tabs.Children.Select(c => c == tabs.CurrentPage ? $"*[{c.Title}]*" : $"[{c.Title}]")));
            foreach (var child in Children(page)) Walk(child, 1, sb);
            if (Phone.Overlay is ShowcaseView.Models.ShowCaseView overlay)
                sb.AppendLine($"overlay: \"{overlay.Title}\" around {Name((overlay.FocusView as IVisualElementRenderer)?.Element)} (tap to close)");
            foreach (var dialog in Phone.Dialogs)
            {
                sb.Append($"dialog: {dialog.Title}");
                if (!string.IsNullOrEmpty(dialog.Message)) sb.Append($" / {dialog.Message}");
                sb.AppendLine(" " + string.Join(" ", dialog.Buttons.Select(b => $"[{b}]")));
            }
            return sb.ToString().TrimEnd();
        }

        static string Hex(Color c) => c.IsDefault ? "default" : $"#{(int)Math.Round(c.R * 255):X2}{(int)Math.Round(c.G * 255):X2}{(int)Math.Round(c.B * 255):X2}";

        static string Name(Element e) => e == null ? "?" : !string.IsNullOrEmpty(e.StyleId) ? e.StyleId : e.GetType().Name;

        public static IEnumerable<Element> Children(Element e) =>
            // The page's title view (NavigationPage.TitleView) sits in the bar, after the content.
            e is ContentPage cp ? new Element[] { cp.Content, NavigationPage.GetTitleView(cp) }.Where(c => c != null).ToArray()
            : ((IElementController)e).LogicalChildren.ToList();

        static void Walk(Element e, int depth, StringBuilder sb)
        {
            if (e is VisualElement v && !v.IsVisible) return;
            var line = Describe(e);
            if (line != null) { sb.Append(' ', depth * 2).AppendLine(line); depth++; }
            if (e is ListView list)
            {
                if (((IListViewController)list).HeaderElement is Element header) Walk(header, depth, sb);
                ListItems(list, depth, sb);
                return;
            }
            if (e is CollectionView cv) { CollectionItems(cv, depth, sb); return; }
            if (e is Picker) return;
            foreach (var child in Children(e)) Walk(child, depth, sb);
        }

        /// <summary>A one-line description, or null for a plain layout.</summary>
        public static string Describe(Element e)
        {
            var name = string.IsNullOrEmpty(e.StyleId) ? "" : " " + e.StyleId;
            var kind = e.GetType().Name;
            var tap = HasTap(e) ? " [tap]" : "";
            var disabled = e is VisualElement ve && !ve.IsEnabled ? " (disabled)" : "";
            string value;
            switch (e)
            {
                case Label l: value = Quote(LabelText(l)); if (value == "\"\"" && name == "" && tap == "") return null; break;
                case Button b: value = Quote(b.Text) + RadioState(b); break;
                case Entry en: value = Quote(en.IsPassword && !string.IsNullOrEmpty(en.Text) ? new string('•', en.Text.Length) : en.Text) + (string.IsNullOrEmpty(en.Placeholder) ? "" : $" (placeholder \"{en.Placeholder}\")"); break;
                case Editor ed: value = Quote(ed.Text) + (string.IsNullOrEmpty(ed.Placeholder) ? "" : $" (placeholder \"{ed.Placeholder}\")"); break;
                case SearchBar sbar: value = Quote(sbar.Text) + (string.IsNullOrEmpty(sbar.Placeholder) ? "" : $" (placeholder \"{sbar.Placeholder}\")"); break;
                case Picker p: value = Quote(p.SelectedIndex >= 0 && p.SelectedIndex < p.Items.Count ? p.Items[p.SelectedIndex] : "") + $" (title \"{p.Title}\") items: " + string.Join(" | ", p.Items.Select((t, i) => $"{i}:{t}")); break;
                case DatePicker dp: value = dp.Date.ToString(string.IsNullOrEmpty(dp.Format) ? "d" : dp.Format); break;
                case TimePicker tp: value = tp.Time.ToString(); break;
                case CheckBox c: value = c.IsChecked ? "[x]" : "[ ]"; break;
                case RadioButton r: value = (r.IsChecked ? "(o) " : "( ) ") + Quote(r.Content?.ToString()); break;
                case Switch sw: value = sw.IsToggled ? "on" : "off"; break;
                case Slider sl: value = sl.Value.ToString("0.##"); break;
                case Stepper st: value = st.Value.ToString("0.##"); break;
                case ProgressBar pb: value = $"{pb.Progress:P0}"; break;
                case ActivityIndicator ai: if (!ai.IsRunning) return null; value = "running"; break;
                case WebView w: value = w.Source is UrlWebViewSource u ? u.Url : w.Source is HtmlWebViewSource h ? $"(html, {h.Html?.Length ?? 0} chars)" : ""; break;
                case Image img:
                    // A picture from data (a profile photo) shows with its size; an empty one shows nothing.
                    var bytes = img.Source is StreamImageSource picture ? Bytes(picture) : 0;
                    if (name == "" && tap == "" && bytes == 0) return null;
                    value = bytes > 0 ? $"picture ({bytes} bytes)" : (img.Source as FileImageSource)?.File ?? img.Source?.ToString() ?? ""; break;
                case ImageButton ib: value = (ib.Source as FileImageSource)?.File ?? ib.Source?.ToString() ?? ""; break;
                case ListView lv: value = $"list ({Count(lv.ItemsSource)} items)"; break;
                case ItemsView iv: value = $"list ({Count(iv.ItemsSource)} items)"; break;
                case Layout _:
                case BoxView _:
                    if (name == "" && tap == "") return null;
                    var colour = e is BoxView box && !box.Color.IsDefault ? box.Color : ((VisualElement)e).BackgroundColor;
                    value = colour.IsDefault ? "" : "background " + Hex(colour); break;
                case View _: value = ""; break;
                default: return null;
            }
            return kind + name + (value.Length > 0 ? ": " + value : "") + tap + disabled;
        }

        static long Bytes(StreamImageSource picture)
        {
            // Blocks on the image stream, where a phone loads the picture in the background. A
            // stream that throws, or a null stream, counts as 0 bytes, so the image then prints as
            // an empty one.
            try { using var stream = picture.Stream(System.Threading.CancellationToken.None).Result; return stream?.Length ?? 0; }
            catch (Exception) { return 0; }
        }

        static string Quote(string s) => "\"" + (s ?? "") + "\"";

        /// <summary>An option of the app's radio group (CustomRadioButton): checked or not, and its text colour when set.</summary>
        static string RadioState(Button b) => b.GetType().Name != "CustomRadioButton" ? ""
            : (b.GetType().GetProperty("Checked")?.GetValue(b) is true ? " (o)" : " ( )") + (b.TextColor.IsDefault ? "" : " text " + Hex(b.TextColor));

        public static string LabelText(Label l) => l.FormattedText != null ? string.Concat(l.FormattedText.Spans.Select(s => s.Text)) : l.Text;

        static int Count(IEnumerable source) => source?.Cast<object>().Count() ?? 0;

        public static bool HasTap(Element e) =>
            (e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
            || (e is Label l && l.FormattedText?.Spans.Any(s => s.GestureRecognizers.OfType<TapGestureRecognizer>().Any()) == true);

        /// <summary>The list's rows as the list makes them: each cell from the item template, bound to its item.</summary>
        public static List<(int Group, int Index, Cell Cell)> Rows(ListView list)
        {
            var rows = new List<(int, int, Cell)>();
            var templated = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            var all = (IReadOnlyList<Cell>)templated;
            if (!list.IsGroupingEnabled)
            {
                for (var i = 0; i < all.Count; i++) rows.Add((0, i, all[i]));
                return rows;
            }
            for (var g = 0; g < all.Count; g++)
            {
                var group = (IReadOnlyList<Cell>)templated.GetGroup(g);
                rows.Add((g, -1, templated.GetGroup(g).HeaderContent));
                for (var i = 0; i < group.Count; i++) rows.Add((g, i, group[i]));
            }
            return rows;
        }

        static readonly ConditionalWeakTable<Cell, object> appeared = new ConditionalWeakTable<Cell, object>();

        /// <summary>The rows as the user sees them, scrolling to the list's end: each row appears once (ItemAppearing).</summary>
        static void ListItems(ListView list, int depth, StringBuilder sb)
        {
            var n = 0;
            foreach (var (group, index, cell) in Rows(list))
            {
                if (index < 0) { sb.Append(' ', depth * 2).AppendLine("group: " + CellText(cell)); continue; }
                sb.Append(' ', depth * 2).AppendLine($"{++n}. {CellText(cell)}");
                // A real ListView raises ItemAppearing as rows are drawn while scrolling, and may
                // raise it again for a row. Here the first `show` that lists a cell raises it for
                // that cell, and never again. Every row is listed at once, so any app handler tied
                // to ItemAppearing runs while Show builds its text.
                if (!appeared.TryGetValue(cell, out _)) { appeared.Add(cell, null); list.SendCellAppearing(cell); }
            }
        }

        public static List<(object Item, View View)> CollectionRows(ItemsView view)
        {
            var made = collectionItems.GetOrCreateValue(view);
            var rows = new List<(object, View)>();
            if (view.ItemsSource == null) return rows;
            foreach (var item in view.ItemsSource)
            {
                if (!made.TryGetValue(item, out var content))
                {
                    var template = view.ItemTemplate is DataTemplateSelector s ? s.SelectTemplate(item, view) : view.ItemTemplate;
                    content = template?.CreateContent() as View ?? new Label { Text = item?.ToString() };
                    content.BindingContext = item;
                    content.Parent = view;
                    made[item] = content;
                }
                rows.Add((item, content));
            }
            return rows;
        }

        static void CollectionItems(ItemsView view, int depth, StringBuilder sb)
        {
            var n = 0;
            foreach (var (_, content) in CollectionRows(view)) sb.Append(' ', depth * 2).AppendLine($"{++n}. {ViewText(content)}");
        }

        public static string CellText(Cell cell) => cell switch
        {
            null => "",
            ViewCell vc => ViewText(vc.View),
            ImageCell ic => string.Join(" · ", new[] { ic.Text, ic.Detail }.Where(t => !string.IsNullOrEmpty(t))),
            TextCell tc => string.Join(" · ", new[] { tc.Text, tc.Detail }.Where(t => !string.IsNullOrEmpty(t))),
            SwitchCell sc => $"{sc.Text}: {(sc.On ? "on" : "off")}",
            EntryCell ec => $"{ec.Label}: \"{ec.Text}\"",
            _ => cell.GetType().Name,
        };

        /// <summary>A row's visible elements on one line.</summary>
        static string ViewText(View view)
        {
            var parts = new List<string>();
            void Collect(Element e)
            {
                if (e is VisualElement v && !v.IsVisible) return;
                var d = Describe(e);
                if (d != null) parts.Add(d);
                if (e is Picker) return;
                foreach (var c in Children(e)) Collect(c);
            }
            if (view != null) Collect(view);
            return string.Join(" · ", parts);
        }

        /// <summary>Every visible element of the page in front, list rows included.</summary>
        public static IEnumerable<Element> Visible(Page page)
        {
            var stack = new Stack<Element>();
            foreach (var c in Children(page).Reverse()) stack.Push(c);
            while (stack.Count > 0)
            {
                var e = stack.Pop();
                if (e is VisualElement v && !v.IsVisible) continue;
                yield return e;
                IEnumerable<Element> children = e switch
                {
                    ListView list => new[] { ((IListViewController)list).HeaderElement }.Concat(Rows(list).Select(r => r.Cell).OfType<ViewCell>().Select(c => (Element)c.View)).Where(x => x != null),
                    ItemsView iv => CollectionRows(iv).Select(r => (Element)r.View),
                    _ => Children(e),
                };
                foreach (var c in children.Reverse()) stack.Push(c);
            }
        }

        /// <summary>
        /// The element named so (x:Name or AutomationId), else the one showing that text, else the field with that placeholder (the one on top), else the first of that kind.
        /// A last word #N names the Nth of several such matches, in the order `show` prints them.
        /// </summary>
        public static Element Find(string nameOrText, Func<Element, bool> usable = null)
        {
            var page = Front(out _);
            if (page == null) return null;
            var (name, nth) = Numbered(nameOrText);
            var all = Visible(page).Where(e => usable == null || usable(e)).ToList();
            var placeholders = all.Where(e => string.Equals((e as Entry)?.Placeholder ?? (e as Editor)?.Placeholder, name, StringComparison.OrdinalIgnoreCase)).ToList();
            if (nth == 0) placeholders.Reverse();
            var matches = new[]
            {
                all.Where(e => e.StyleId == name).ToList(),
                all.Where(e => (e as VisualElement)?.AutomationId == name).ToList(),
                all.Where(e => string.Equals(e.StyleId, name, StringComparison.OrdinalIgnoreCase)).ToList(),
                all.Where(e => string.Equals(TextOf(e)?.Trim(), name, StringComparison.OrdinalIgnoreCase)).ToList(),
                placeholders,
                all.Where(e => e.GetType().Name == name).ToList(),
            }.FirstOrDefault(m => m.Count > 0);
            return matches?.ElementAtOrDefault(Math.Max(nth, 1) - 1);
        }

        /// <summary>"Agree #2" is the second "Agree": the name and N (0 when no number is given).</summary>
        public static (string Name, int Nth) Numbered(string nameOrText)
        {
            var mark = nameOrText.LastIndexOf(" #", StringComparison.Ordinal);
            return mark > 0 && int.TryParse(nameOrText.Substring(mark + 2), out var n) && n >= 1 ? (nameOrText.Substring(0, mark), n) : (nameOrText, 0);
        }

        /// <summary>
        /// What a finger on the element touches: the topmost view at that place that takes touches (a
        /// control, a list, a view with a tap gesture), as Android hands a touch from the view in front
        /// down; an InputTransparent view, and a view that takes no touch, let it through to the view
        /// below. Nothing is measured here, so a view is over another where a later child of a Grid fills
        /// cells that hold the other (an overlay spanning the page's rows); the view itself or one around
        /// it gives the element back.
        /// </summary>
        public static Element Touched(Element target)
        {
            var path = new List<Element>();
            for (var e = target; e != null && !(e is Page); e = e.Parent) path.Insert(0, e);
            var front = new List<Element>();
            void Level(int i)
            {
                var siblings = i > 0 ? Children(path[i - 1]).ToList() : new List<Element>();
                var at = siblings.IndexOf(path[i]);
                bool Over(Element e) => path[i - 1] is Grid && e is View v && v.IsVisible && Fills(v, (View)path[i]);
                if (at >= 0) front.AddRange(siblings.Skip(at + 1).Reverse().Where(Over));
                if (i + 1 < path.Count) Level(i + 1); else front.Add(path[i]);
                if (at >= 0) front.AddRange(siblings.Take(at).Reverse().Where(Over));
                if (i > 0) front.Add(path[i - 1]);
            }
            if (path.Count > 0) Level(0);
            var touched = front.FirstOrDefault(TakesTouches);
            return touched == null || path.Contains(touched) ? target : touched;
        }

        static bool Fills(View over, View under) =>
            over.HorizontalOptions.Alignment == LayoutAlignment.Fill && over.VerticalOptions.Alignment == LayoutAlignment.Fill
            && Grid.GetRow(over) <= Grid.GetRow(under) && Grid.GetRow(over) + Grid.GetRowSpan(over) >= Grid.GetRow(under) + Grid.GetRowSpan(under)
            && Grid.GetColumn(over) <= Grid.GetColumn(under) && Grid.GetColumn(over) + Grid.GetColumnSpan(over) >= Grid.GetColumn(under) + Grid.GetColumnSpan(under);

        static bool TakesTouches(Element e)
        {
            if (!(e is View view) || !(HasTap(e) || e is Button || e is ImageButton || e is InputView || e is Picker || e is DatePicker || e is TimePicker
                || e is CheckBox || e is RadioButton || e is Switch || e is Slider || e is Stepper || e is ListView || e is ItemsView || e is WebView)) return false;
            for (var v = (VisualElement)view; v != null; v = v.Parent as VisualElement)
                if (v.InputTransparent && (v == view || !(v is Layout l) || l.CascadeInputTransparent)) return false;
            return true;
        }

        static string TextOf(Element e) => e switch
        {
            Label l => LabelText(l),
            Button b => b.Text,
            RadioButton r => r.Content?.ToString(),
            InputView i => i.Text,
            Image img => (img.Source as FileImageSource)?.File,
            ImageButton ib => (ib.Source as FileImageSource)?.File,
            Picker p => p.Title,
            _ => null,
        };
    }
}
