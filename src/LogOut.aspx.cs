/*
 * Chooses what the logout page does from the msg query value. "auto" and "self" store that value
 * in Session["msg"] and redirect to the login URL, "lastminute" gives the LogOut control the
 * logout URL as an attribute, "testblock" hides that control, and any other or missing value
 * redirects to login.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Common_LogOut : ProjBasePage
{
    protected override bool IsCheckLogin { get { return false; } }

    protected void Page_Load(object sender, EventArgs e)
    {
        switch (GetQueryString<string>("msg", "")) {
        case "auto":
            Session["msg"] = "auto";
            // Redirect with no second argument ends the response, so the break below is not
            // reached.
            Response.Redirect(ProjSettings.ResoveURL(ProjSettings.LoginUrl));
            break;

        case "self":
            Session["msg"] = "self";
            Response.Redirect(ProjSettings.ResoveURL(ProjSettings.LoginUrl));
            break;

        case "lastminute":
            LogOut.Attributes["logoutURL"] = ProjSettings.ResoveURL(ProjSettings.LogoutUrl);
            break;

        case "testblock":
            LogOut.Visible = false;
            break;

        default:
            Response.Redirect(ProjSettings.ResoveURL(ProjSettings.LoginUrl));
            break;
        }
    }
}
