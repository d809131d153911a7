// Stand-in for the sign-in service: a GET shows Session["msg"] and signs the user out; a POST signs
// in the user ID for the system type with no password and no other check.
using System;

public partial class Common_Login : ProjBasePage
{
    protected override bool IsCheckLogin { get { return false; } }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request.HttpMethod == "POST") {
            if (UserInfo.UserLogin(Request.Form["userId"], Request.Form["sysType"])) {
                Response.Redirect(ProjSettings.ResoveURL("Common/main.aspx"));
            }
            msg.InnerText = "failed";
        } else {
            msg.InnerText = Convert.ToString(Session["msg"]);
            Session.Clear();
        }
    }
}
