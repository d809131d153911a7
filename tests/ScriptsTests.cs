/*
 * Checks ScriptsManager.aspx: its checkbox list of scripts, combining the ticked files into
 * script.js after the jQuery files, and refusing a file outside the scripts folder or a request
 * from a guest. The tests read and delete files at the paths the page reports, so they must run on
 * the machine that serves the site.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

public class ScriptsTests
{
    readonly Site site = Site.SignedIn("demo", "web");
    readonly string page;
    readonly string[] files;
    readonly string scripts;

    /// <summary>
    /// xUnit builds a new instance for each test, so every test signs in again and reads a fresh
    /// list. The checkbox values are server file paths, and the first one gives the scripts folder.
    /// </summary>
    public ScriptsTests()
    {
        page = site.Page("ScriptsManager.aspx");
        files = Regex.Matches(page, "value='([^']*)'").Select(m => m.Groups[1].Value).ToArray();
        scripts = Path.GetDirectoryName(files[0]);
    }

    JsonElement Combine(string files, string option)
    {
        // Files are joined with "|||" and escaped, so the separators and path characters survive
        // the query string.
        return JsonDocument.Parse(site.Page("ScriptsManager.aspx?action=doCombine&files=" + Uri.EscapeDataString(files) + "&option=" + option)).RootElement;
    }

    [Fact]
    public void List_ShowsTheScriptsWithTheDefaultGroupTicked()
    {
        var items = Regex.Matches(page, "<input type='checkbox' ([^>]*)/><label[^>]*>([^<]*)</label>").Select(m => (m.Groups[2].Value, m.Groups[1].Value.StartsWith("checked"))).ToArray();
        Assert.Equal(new[] { ("jquery.cookie.js", true), ("jquery.validate.js", true) }, items.OrderBy(i => i.Item1));
    }

    [Fact]
    public void Combine_PacksTheFilesBehindJQuery()
    {
        var answer = Combine(string.Join("|||", files), "4");
        string combined = File.ReadAllText(Path.Combine(scripts, "script.js"));
        string core = File.ReadAllText(Path.Combine(scripts, "jquery-core.min.js")) + "\n";
        string ui = File.ReadAllText(Path.Combine(scripts, "jquery-ui.min.js")) + "\n";
        Assert.Equal("Information", answer.GetProperty("kind").GetString());
        // The expected size text is built the way ConvSize builds it: one decimal, in KB.
        Assert.EndsWith(Math.Round(new FileInfo(Path.Combine(scripts, "script.js")).Length / 1024.0, 1) + " KB", answer.GetProperty("msg").GetString());
        Assert.StartsWith(core + ui, combined);
        string packed = combined.Substring(core.Length + ui.Length);
        // The packed part must be non-empty and shorter than all the source files together.
        Assert.InRange(packed.Trim().Length, 1, files.Sum(f => File.ReadAllText(f).Length) - 1);
    }

    [Fact]
    public void Combine_FileOutsideScripts_IsRefused()
    {
        // Deleting script.js first lets the last check show that no output was written.
        File.Delete(Path.Combine(scripts, "script.js"));
        var answer = Combine(files[0] + "|||" + Path.Combine(scripts, "..", "web.config"), "1");
        Assert.Equal("Error", answer.GetProperty("kind").GetString());
        Assert.Contains("Invalid file", answer.GetProperty("msg").GetString());
        Assert.False(File.Exists(Path.Combine(scripts, "script.js")));
    }

    [Fact]
    public void Guest_IsSentToSignIn()
    {
        File.Delete(Path.Combine(scripts, "script.js"));
        var response = new Site(false).Get("ScriptsManager.aspx?action=doCombine&files=" + Uri.EscapeDataString(files[0]) + "&option=1");
        Assert.Equal(HttpStatusCode.Found, response.StatusCode);
        Assert.Equal("/Login.aspx", response.Headers.Location.OriginalString);
        Assert.False(File.Exists(Path.Combine(scripts, "script.js")));
    }
}
