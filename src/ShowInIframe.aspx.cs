using System;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class ShowInIframe : ProjBasePage
{
    protected override bool IsCheckLogin { get { return false; } }

    protected void Page_Load(object sender, EventArgs e)
    {
        string sShowPage = GetQueryString<string>("url", "", true);
        // Only pages of this site are framed: read as a browser reads it (outer spaces and control
        // characters, tabs and line breaks dropped, "\" as "/"), the URL keeps this page's scheme, host and port.
        Uri target;
        // Relative URLs resolve against this request, so they always pass the authority match.
        if (sShowPage != "" && Uri.TryCreate(Request.Url, Regex.Replace(sShowPage, @"^[\x00-\x20]+|[\x00-\x20]+$|[\t\r\n]", "").Replace('\\', '/'), out target)
            && target.GetLeftPart(UriPartial.Authority) == Request.Url.GetLeftPart(UriPartial.Authority)) {
            // The raw value is used, since the check read it the same way a browser will.
            IframePage.Attributes["src"] = sShowPage;
        }
    }
}
