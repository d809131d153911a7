/*
 * Holds fixed page names and values read from the configuration file, and builds site URLs and
 * JSON messages for the browser.
 */
using System.Configuration;
using System.Web;

/// <summary>
/// 專案設定
/// </summary>
public static class ProjSettings
{
    public enum MsgKinds { Information, Error }

    public static string LoginUrl
    {
        get
        {
            return "Login.aspx";
        }
    }

    public static string LogoutUrl
    {
        get
        {
            return "LogOut.aspx";
        }
    }

    public static bool ClientDebugMode
    {
        get
        {
            // Only the exact lowercase text "true" turns it on; a missing key gives false.
            return ConfigurationManager.AppSettings["ClientDebugMode"] == "true";
        }
    }

    public static string GetOdbcConnSettings()
    {
        // Throws when no "OdbcConn" connection string is configured.
        return ConfigurationManager.ConnectionStrings["OdbcConn"].ConnectionString;
    }

    /// <summary>
    /// 將網站相對路徑轉為絕對路徑
    /// </summary>
    public static string ResoveURL(string url)
    {
        if (string.IsNullOrEmpty(url)) return "";
        // At the site root the virtual path "/" trims to "", giving "/Login.aspx"; under "/app"
        // the result is "/app/Login.aspx".
        return HttpRuntime.AppDomainAppVirtualPath.TrimEnd('/') + "/" + url;
    }

    /// <summary>
    /// 產生給前端的訊息物件：{"kind":"...","msg":"..."}
    /// </summary>
    public static string GenMsgObj(MsgKinds kind, string msg)
    {
        // E.g. (Error, "Invalid file") gives {"kind":"Error","msg":"Invalid file"}; the encoding
        // keeps quotes inside msg from ending the string.
        return "{\"kind\":\"" + kind + "\",\"msg\":\"" + HttpUtility.JavaScriptStringEncode(msg) + "\"}";
    }
}
