/*
 * Checks how the sign-out page handles each msg value it accepts, how the framed page sets its
 * source, and that guests and unknown users end on the sign-in page showing "out".
 */
using System.Net;
using Xunit;

public class PageTests
{
    [Theory]
    [InlineData("auto")]
    [InlineData("self")]
    public void LogOut_WithMessage_EndsOnSignInPageShowingIt(string msg)
    {
        // The client follows redirects, so the body is the sign-in page, which shows the message.
        Assert.Contains("<div id=\"msg\">" + msg + "</div>", new Site().Page("LogOut.aspx?msg=" + msg));
    }

    [Fact]
    public void LogOut_LastMinute_GivesLogoutUrl()
    {
        Assert.Contains("logoutURL=\"/LogOut.aspx\"", new Site().Page("LogOut.aspx?msg=lastminute"));
    }

    [Fact]
    public void LogOut_TestBlock_HidesTheBlock()
    {
        Assert.DoesNotContain("id=\"LogOut\"", new Site().Page("LogOut.aspx?msg=testblock"));
    }

    [Fact]
    public void LogOut_OtherwiseRedirectsToSignIn()
    {
        // Redirects are not followed here, so the test can read the 302 status and its Location
        // header.
        var response = new Site(false).Get("LogOut.aspx?msg=other");
        Assert.Equal(HttpStatusCode.Found, response.StatusCode);
        Assert.Equal("/Login.aspx", response.Headers.Location.OriginalString);
    }

    [Fact]
    public void ShowInIframe_SiteUrlBecomesFrameSource()
    {
        // The url carries two layers of encoding; the frame source must come out fully decoded,
        // with "%253F" ending as "?".
        Assert.Contains("src=\"LogOut.aspx?msg=lastminute\"", new Site().Page("ShowInIframe.aspx?url=LogOut.aspx%253Fmsg%253Dlastminute"));
    }

    [Theory]
    [InlineData("ShowInIframe.aspx")]
    [InlineData("ShowInIframe.aspx?url=http%253A%252F%252Fexample.com%252Fa%253Fb%253D1")]
    public void ShowInIframe_WithoutUrlOfThisSite_LeavesSourceUnset(string url)
    {
        // Covers both a missing url and an address on another site.
        Assert.DoesNotContain("src=", new Site().Page(url));
    }

    [Fact]
    public void Main_Guest_EndsOnSignInPageShowingOut()
    {
        Assert.Contains("<div id=\"msg\">out</div>", new Site().Page("Common/main.aspx"));
    }

    [Fact]
    public void LogOut_SignsTheUserOut()
    {
        var site = Site.SignedIn("demo", "web");
        Assert.Contains("userInfo=\"Demo User（demo）@\" sysType=\"web\"", site.Page("Common/main.aspx"));
        site.Page("LogOut.aspx?msg=self");
        Assert.Contains("<div id=\"msg\">out</div>", site.Page("Common/main.aspx"));
    }

    [Fact]
    public void SignIn_UnknownUser_SignsNobodyIn()
    {
        // The failed sign-in leaves the client a guest, so main.aspx redirects it with the "out"
        // message.
        var site = Site.SignedIn("nobody", "web");
        Assert.Contains("<div id=\"msg\">out</div>", site.Page("Common/main.aspx"));
    }
}
