// Drives the pages over HTTP as a browser does: gets a page, posts its form back with the
// control that posted, opens the windows that a page opens, and when a window closes posts the
// window that it calls back.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Web;

namespace Welririx.Billing.Tests
{
    /// <summary>
    /// Plays one browser session: every window shares one HttpClient, and each window's page, once
    /// shown, is scanned for wx.open and wx.close commands that add or remove windows in Windows.
    /// </summary>
    public class Browser
    {
        private readonly HttpClient client;
        private readonly string baseUrl;

        public Browser(WebServer server)
        {
            baseUrl = server.BaseUrl;
            // The cookie container keeps cookies across every get and post of every window, so the
            // server sees one session for all of them.
            client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });
            Windows = new List<BrowserWindow>();
        }

        /// <summary>The open windows, oldest first.</summary>
        public List<BrowserWindow> Windows { get; private set; }

        public BrowserWindow Last
        {
            // Enumerable.Last throws InvalidOperationException when no window is open.
            get { return Windows.Last(); }
        }

        public BrowserWindow Open(string path)
        {
            var window = new BrowserWindow(this, path);
            // The window joins the list before its page is shown, because Show runs RunCommands,
            // which may open further windows after it or remove this one when the page closes it.
            Windows.Add(window);
            window.Show(Get(path));
            return window;
        }

        public BrowserWindow Find(string wid)
        {
            return Windows.FirstOrDefault(w => w.Wid == wid);
        }

        internal string Get(string path)
        {
            // Waiting on Result blocks the test thread; a failed request surfaces as an
            // AggregateException.
            return client.GetStringAsync(baseUrl + path).Result;
        }

        internal string Post(string path, IEnumerable<KeyValuePair<string, string>> fields)
        {
            // Unlike Get, the body of a failed answer is read first and put in the exception, so
            // the server's error page shows in the test failure.
            HttpResponseMessage response = client.PostAsync(baseUrl + path, new FormUrlEncodedContent(fields)).Result;
            string html = response.Content.ReadAsStringAsync().Result;
            if (!response.IsSuccessStatusCode) throw new InvalidOperationException(path + " answered " + response.StatusCode + ": " + html);
            return html;
        }

        /// <summary>Carries out what a page asked the browser to do.</summary>
        internal void RunCommands(BrowserWindow window, string html)
        {
            // All opens in an answer run before any close, in page order; the url comes from a
            // script string literal, so its escape sequences are undone with Regex.Unescape.
            foreach (Match open in Regex.Matches(html, "wx\\.open\\(\"([^\"]*)\""))
            {
                Open(Regex.Unescape(open.Groups[1].Value));
            }
            // Matches wx.close([ids], callId, targetWid), where each of the last two arguments is
            // null or a quoted string; the listed windows leave the list, and if there is a call,
            // its target window posts it back with no argument.
            foreach (Match close in Regex.Matches(html, "wx\\.close\\(\\[([^\\]]*)\\], (null|\"[^\"]*\"), (null|\"[^\"]*\")\\)"))
            {
                var ids = Regex.Matches(close.Groups[1].Value, "\"([^\"]*)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
                Windows.RemoveAll(w => ids.Contains(w.Wid));
                // Trimming quotes from a literal null leaves the text "null", which is what the
                // check below compares against.
                string callId = close.Groups[2].Value.Trim('"');
                BrowserWindow target = Find(close.Groups[3].Value.Trim('"'));
                // The target is looked up only after the closed windows are removed, so a call
                // aimed at a window that the same command closes is dropped rather than posted.
                if (callId != "null" && target != null) target.Callback(callId, null);
            }
        }
    }

    /// <summary>
    /// One window's page and the form state parsed from it: fields maps form names to values, names
    /// maps element ids to form names, and ticks holds checked boxes, radios and grid rows as a
    /// list because one name can repeat; Set, Choose, Check and Tick change this state, and Click,
    /// Zoom and Press post it and show the answer.
    /// </summary>
    public class BrowserWindow
    {
        private readonly Browser browser;
        private readonly Dictionary<string, string> fields = new Dictionary<string, string>();
        private readonly Dictionary<string, string> names = new Dictionary<string, string>();
        private readonly List<KeyValuePair<string, string>> ticks = new List<KeyValuePair<string, string>>();

        internal BrowserWindow(Browser browser, string path)
        {
            this.browser = browser;
            Path = path;
            Match wid = Regex.Match(path, "wid=(\\w+)");
            // A path with no wid value is taken to be the start window, with the id "start".
            Wid = wid.Success ? wid.Groups[1].Value : "start";
        }

        public string Path { get; private set; }
        public string Wid { get; private set; }
        public string Html { get; private set; }

        /// <summary>The page's text without markup or script.</summary>
        public string Text
        {
            get
            {
                // Singleline lets script and style bodies span lines before the remaining tags are
                // stripped; entities are then decoded and whitespace runs collapse to one space.
                string text = Regex.Replace(Html, "<script.*?</script>|<style.*?</style>", " ", RegexOptions.Singleline);
                text = Regex.Replace(text, "<[^>]+>", " ");
                return Regex.Replace(HttpUtility.HtmlDecode(text), "\\s+", " ");
            }
        }

        /// <summary>The texts of the message boxes on the page.</summary>
        public List<string> Messages
        {
            get
            {
                // Each message is the text up to the first closing div after the opening one, with
                // entities decoded.
                return Regex.Matches(Html, "<div class=\"wx-msgbox-text\">(.*?)</div>", RegexOptions.Singleline).Cast<Match>()
                    .Select(m => HttpUtility.HtmlDecode(m.Groups[1].Value)).ToList();
            }
        }

        public List<string> Errors
        {
            get
            {
                return Regex.Matches(Html, "<div class=\"wx-error\">(.*?)</div>", RegexOptions.Singleline).Cast<Match>()
                    .Select(m => HttpUtility.HtmlDecode(m.Groups[1].Value)).ToList();
            }
        }

        /// <summary>
        /// Every form value is rebuilt from the new page, so values set before a post survive only
        /// where the server renders them back.
        /// </summary>
        internal void Show(string html)
        {
            Html = html;
            fields.Clear();
            names.Clear();
            ticks.Clear();
            foreach (Match input in Regex.Matches(html, "<input\\s([^>]*)>"))
            {
                // Only double-quoted attributes are read; names are lower-cased, and where one
                // repeats, its first value wins.
                var attributes = Regex.Matches(input.Groups[1].Value, "(\\w+)=\"([^\"]*)\"").Cast<Match>()
                    .GroupBy(m => m.Groups[1].Value.ToLowerInvariant())
                    .ToDictionary(g => g.Key, g => HttpUtility.HtmlDecode(g.First().Groups[2].Value));
                string name, id, type;
                attributes.TryGetValue("name", out name);
                attributes.TryGetValue("id", out id);
                attributes.TryGetValue("type", out type);
                if (id != null && name != null) names[id] = name;
                // Inputs with no name are not posted, and buttons are left out because the posting
                // control goes in __WXSOURCE instead.
                if (name == null || type == "button") continue;
                string value = attributes.ContainsKey("value") ? attributes["value"] : string.Empty;
                if (type == "checkbox" || type == "radio")
                {
                    // Unchecked boxes and radios are not posted; a checked one with no value
                    // attribute posts an empty value.
                    if (Regex.IsMatch(input.Groups[1].Value, "\\bchecked\\b")) ticks.Add(new KeyValuePair<string, string>(name, value));
                }
                else if (!Regex.IsMatch(input.Groups[1].Value, "\\bdisabled\\b"))
                {
                    // Disabled inputs are left out of the form, as a browser leaves them out.
                    fields[name] = value;
                }
            }
            // The pattern needs id and then name right after "<select "; the value posted is the
            // first option marked selected, else the first option, else an empty string, since a
            // failed match's group is empty.
            foreach (Match select in Regex.Matches(html, "<select id=\"([^\"]*)\" name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
            {
                names[select.Groups[1].Value] = select.Groups[2].Value;
                Match chosen = Regex.Match(select.Groups[3].Value, "<option value=\"([^\"]*)\" selected");
                if (!chosen.Success) chosen = Regex.Match(select.Groups[3].Value, "<option value=\"([^\"]*)\"");
                fields[select.Groups[2].Value] = HttpUtility.HtmlDecode(chosen.Groups[1].Value);
            }
            browser.RunCommands(this, html);
        }

        /// <summary>The element whose id is the control's id, or ends in "_" and the id.</summary>
        private string ElementId(string id)
        {
            // An exact id wins; otherwise the first id ending in "_" and the id, so "Name" finds
            // "ctl00_Main_Name". With neither, the exception carries the page text so a failing
            // test shows where it was.
            MatchCollection ids = Regex.Matches(Html, "id=\"([^\"]*)\"");
            var all = ids.Cast<Match>().Select(m => m.Groups[1].Value).ToList();
            string found = all.FirstOrDefault(i => i == id) ?? all.FirstOrDefault(i => i.EndsWith("_" + id, StringComparison.Ordinal));
            if (found == null) throw new InvalidOperationException("No control " + id + " on " + Path + ": " + Text);
            return found;
        }

        public BrowserWindow Set(string id, string value)
        {
            // An element with no name in names throws KeyNotFoundException; a disabled input set
            // here is added to fields and so gets posted.
            fields[names[ElementId(id)]] = value;
            return this;
        }

        public string Value(string id)
        {
            string value;
            return fields.TryGetValue(names[ElementId(id)], out value) ? value : null;
        }

        /// <summary>The number (from 0) of the grid's row that holds the text; -1 when none does.</summary>
        public int RowOf(string gridId, string text)
        {
            // With no such table, grid.Value is empty and the result is -1; the first row is
            // skipped as the header, and only rows written as a bare "<tr>" count.
            Match grid = Regex.Match(Html, "<table id=\"" + Regex.Escape(ElementId(gridId)) + "\".*?</table>", RegexOptions.Singleline);
            var rows = Regex.Matches(grid.Value, "<tr>(.*?)</tr>", RegexOptions.Singleline).Cast<Match>().Skip(1).ToList();
            return rows.FindIndex(r => r.Value.Contains(text));
        }

        /// <summary>Chooses a radio button: the others of its group are no longer chosen.</summary>
        public BrowserWindow Choose(string id)
        {
            string element = ElementId(id);
            Match input = Regex.Match(Html, "<input[^>]*id=\"" + Regex.Escape(element) + "\"[^>]*>");
            string name = names[element];
            string value = HttpUtility.HtmlDecode(Regex.Match(input.Value, "value=\"([^\"]*)\"").Groups[1].Value);
            // Removing every tick of the group first leaves exactly one radio of that name chosen.
            ticks.RemoveAll(t => t.Key == name);
            ticks.Add(new KeyValuePair<string, string>(name, value));
            return this;
        }

        /// <summary>Ticks or clears a tick box.</summary>
        public BrowserWindow Check(string id, bool on)
        {
            string name = names[ElementId(id)];
            ticks.RemoveAll(t => t.Key == name);
            // A ticked box always posts "on", whatever its value attribute says.
            if (on) ticks.Add(new KeyValuePair<string, string>(name, "on"));
            return this;
        }

        /// <summary>The messages of the controls that failed validation.</summary>
        public List<string> Validations
        {
            get
            {
                return Regex.Matches(Html, "<div class=\"wx-validation\">(.*?)</div>", RegexOptions.Singleline).Cast<Match>()
                    .Select(m => HttpUtility.HtmlDecode(m.Groups[1].Value)).ToList();
            }
        }

        /// <summary>Ticks the row of a grid (counting from 0).</summary>
        public BrowserWindow Tick(string gridId, int row)
        {
            // Ticks add up: ticking rows 0 and 2 posts the grid's name twice, with "0" and "2",
            // until the next page clears them.
            ticks.Add(new KeyValuePair<string, string>(UniqueIdOf(gridId), row.ToString()));
            return this;
        }

        private string UniqueIdOf(string id)
        {
            string element = ElementId(id);
            // Prefers the target named in the element's wx.post call (its quotes are HTML-encoded
            // as &#39;), then the element's form name, and otherwise turns underscores into
            // dollars, so "Main_Save" gives "Main$Save".
            Match post = Regex.Match(Html, "id=\"" + Regex.Escape(element) + "\"[^>]*?wx\\.post\\(&#39;([^&]*)&#39;");
            if (post.Success) return post.Groups[1].Value;
            string name;
            return names.TryGetValue(element, out name) ? name : element.Replace('_', '$');
        }

        /// <summary>Clicks a button or link: the form posts back with the control that posted.</summary>
        public BrowserWindow Click(string id, string argument = null)
        {
            return Submit("__WXSOURCE", UniqueIdOf(id), argument);
        }

        /// <summary>Clicks a grid's cell link (a zoom or the column's rule).</summary>
        public BrowserWindow Zoom(string gridId, int row, string columnId)
        {
            // The argument is the row and the column id, so row 2 of column "Zoom" gives "2:Zoom";
            // a link whose target ends in the grid id and carries that argument supplies the
            // target, else the grid's own id is used.
            string argument = row + ":" + columnId;
            Match link = Regex.Match(Html, "wx\\.post\\(&#39;([^&]*" + Regex.Escape(gridId) + ")&#39;, &quot;" + Regex.Escape(argument) + "&quot;");
            return Submit("__WXSOURCE", link.Success ? link.Groups[1].Value : UniqueIdOf(gridId), argument);
        }

        /// <summary>Presses a message box button.</summary>
        public BrowserWindow Press(string button)
        {
            // Finds the button showing that text whose onclick calls wx.callback, and posts its
            // call id with the button text as the argument.
            Match box = Regex.Match(Html, "value=\"" + button + "\" onclick=\"wx\\.callback\\(&quot;([^&]*)&quot;");
            if (!box.Success) throw new InvalidOperationException("No message box button " + button + " on " + Path);
            return Callback(box.Groups[1].Value, button);
        }

        internal BrowserWindow Callback(string callId, string argument)
        {
            return Submit("__WXCALLBACK", callId, argument);
        }

        private BrowserWindow Submit(string field, string value, string argument)
        {
            // Stale control fields from the page are filtered out so each of them is posted once;
            // __WXARG is always sent, empty when there is no argument.
            var posted = fields.Where(f => f.Key != "__WXSOURCE" && f.Key != "__WXCALLBACK" && f.Key != "__WXARG").ToList();
            posted.AddRange(ticks);
            posted.Add(new KeyValuePair<string, string>(field, value));
            posted.Add(new KeyValuePair<string, string>("__WXARG", argument ?? string.Empty));
            Match action = Regex.Match(Html, "<form [^>]*action=\"([^\"]*)\"");
            // The action is resolved against the folder of the window's path, with leading dots
            // and slashes trimmed: "/Billing/Move.aspx?wid=w2" with action "./Move.aspx?wid=w2"
            // posts to "/Billing/Move.aspx?wid=w2".
            string path = Path.Substring(0, Path.LastIndexOf('/') + 1) + HttpUtility.HtmlDecode(action.Groups[1].Value).TrimStart('.', '/');
            // The answer replaces this window's page and runs its commands; this window is
            // returned for chaining even when the answer closed it and took it out of Windows.
            Show(browser.Post(path, posted));
            return this;
        }
    }
}
