/*
 * Checks the menu that Common/main.aspx sends to signed-in users: its tree, its order and its
 * text, that a user with no groups gets an empty menu, and that the init action adds setup
 * programs only for a root user. Each test reads the menu by running the page's source attribute
 * through Node, so node must be on the PATH.
 */
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

public class MenuTests
{
    const string InitLink = "<a href='/Common/main.aspx?action=init' target='_self'>Initialize</a>";

    // The menu's source attribute, read as the browser's script reads it: evaluated as JavaScript.
    static JsonElement Menu(string html)
    {
        var psi = new ProcessStartInfo("node") { RedirectStandardInput = true, RedirectStandardOutput = true };
        psi.ArgumentList.Add("-e");
        psi.ArgumentList.Add("process.stdout.write(JSON.stringify(eval(require('fs').readFileSync(0, 'utf8'))))");
        var node = Process.Start(psi);
        // The attribute is HTML-decoded and piped to Node on standard input. Node evaluates it as
        // JavaScript and prints the value back as JSON for JsonDocument to parse.
        node.StandardInput.Write(WebUtility.HtmlDecode(Regex.Match(html, "id=\"menu\" source=\"([^\"]*)\"").Groups[1].Value));
        node.StandardInput.Close();
        return JsonDocument.Parse(node.StandardOutput.ReadToEnd()).RootElement;
    }

    static string Ids(JsonElement menu) => string.Join(",", menu.EnumerateArray().Select(p => p.GetProperty("ID").GetString()));

    /// <summary>
    /// Single throws when the ID is missing or appears twice, which fails the test.
    /// </summary>
    static JsonElement Program(JsonElement menu, string id) => menu.EnumerateArray().Single(p => p.GetProperty("ID").GetString() == id);

    /// <summary>
    /// Signs in and fetches the page once; every test that only reads the tuser page shares the
    /// result.
    /// </summary>
    static readonly string TestUserPage = Site.SignedIn("tuser", "T").Page("Common/main.aspx");

    [Fact]
    public void Menu_ListsTheGrantedProgramsAsATree()
    {
        Assert.Contains("id=\"Main\" class=\"hidden\" logoutURL=\"/LogOut.aspx\" userInfo=\"Test User（tuser）@\" sysType=\"T\"", TestUserPage);
        var menu = Menu(TestUserPage);
        Assert.Equal("B,A,S,Q", Ids(menu));
        var a = Program(menu, "A");
        Assert.Equal("A2,A1", Ids(a.GetProperty("CHILDREN")));
        Assert.Equal("/a.aspx", a.GetProperty("URL").GetString());
        Assert.Equal("/map/a.aspx", a.GetProperty("SITEMAPURL").GetString());
        Assert.Equal("", Program(menu, "B").GetProperty("SITEMAPURL").GetString());
        Assert.Equal("self", Program(menu, "B").GetProperty("OPEN").GetString());
    }

    [Fact]
    public void Menu_SelfParentedProgram_IsNotItsOwnChild()
    {
        // Program S names itself as its parent, so its CHILDREN must come out empty rather than
        // holding itself.
        Assert.Equal("", Ids(Program(Menu(TestUserPage), "S").GetProperty("CHILDREN")));
    }

    [Fact]
    public void Menu_NameWithQuote_ComesOutAsALiteral()
    {
        Assert.Equal("Customer's orders", Program(Menu(TestUserPage), "Q").GetProperty("NAME").GetString());
    }

    [Fact]
    public void Menu_UserWithNoGroups_IsEmpty()
    {
        string page = Site.SignedIn("tnone", "T").Page("Common/main.aspx");
        Assert.Equal("", Ids(Menu(page)));
        Assert.DoesNotContain("Initialize", page);
    }

    [Fact]
    public void Init_RootUser_GrantsTheSetupPrograms()
    {
        // Before init the root user sees the Initialize link; after init the menu holds the three
        // setup programs and the link is gone.
        var site = Site.SignedIn("troot", "T9");
        Assert.Contains(InitLink, site.Page("Common/main.aspx"));
        string page = site.Page("Common/main.aspx?action=init");
        Assert.Equal("01-01-01,01-03-04,01-03-05", Ids(Menu(page)));
        Assert.DoesNotContain("Initialize", page);
    }

    [Fact]
    public void Init_NotRoot_ChangesNothing()
    {
        var site = Site.SignedIn("tnone", "T");
        Assert.Equal("", Ids(Menu(site.Page("Common/main.aspx?action=init"))));
    }
}
