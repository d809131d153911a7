/*
 * Sends guests to the sign-in page during OnInit unless a page overrides IsCheckLogin, and gives
 * derived pages helpers for the query string, error logging and the clock.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;

/// <summary>
/// 所有頁面的基底類別
/// </summary>
public class ProjBasePage : Page
{
    /// <summary>
    /// 是否檢查登入；未登入者導向登入頁
    /// </summary>
    protected virtual bool IsCheckLogin
    {
        get
        {
            return true;
        }
    }

    protected override void OnInit(EventArgs e)
    {
        // Response.Redirect ends the request here, so for a guest base.OnInit and the page's own
        // loading never run; the sign-in page shows "out" on its next GET.
        if (IsCheckLogin && !UserInfo.IsLogin)
        {
            Session["msg"] = "out";
            Response.Redirect(ProjSettings.ResoveURL(ProjSettings.LoginUrl));
        }
        base.OnInit(e);
    }

    public T GetQueryString<T>(string name, T defaultValue)
    {
        return GetQueryString<T>(name, defaultValue, false);
    }

    /// <summary>
    /// 取回QueryString的值
    /// </summary>
    /// <param name="urlDecode">再做一次URL解碼</param>
    public T GetQueryString<T>(string name, T defaultValue, bool urlDecode)
    {
        string sValue = Request.QueryString[name];
        if (string.IsNullOrEmpty(sValue)) return defaultValue;
        // Request.QueryString is already decoded once, so this decodes a second time: "%253F"
        // arrives as "%3F" and becomes "?".
        if (urlDecode) sValue = HttpUtility.UrlDecode(sValue);
        // Conversion uses the current culture and throws when the text does not fit T, e.g. "abc"
        // for int.
        return (T)System.Convert.ChangeType(sValue, typeof(T));
    }

    public string GetPageUrl()
    {
        return Request.Path;
    }

    public void WriteErrorLog(Exception ex)
    {
        string sDir = Server.MapPath("~/App_Data");
        Directory.CreateDirectory(sDir);
        // The exception's full ToString is written, including the stack trace, so one entry can
        // span several lines.
        File.AppendAllText(Path.Combine(sDir, "error.log"), GetSysDateTime().ToString("yyyy/MM/dd HH:mm:ss") + " " + ex + Environment.NewLine);
    }

    public DateTime GetSysDateTime()
    {
        return DateTime.Now;
    }
}
