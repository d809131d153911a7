/*
 * Signs a user in by looking up the user's name, then the user's groups for the given system type.
 * The result is kept as one session object, which IsLogin and GetCurrent read back on later
 * requests.
 */
using System;
using System.Data;
using System.Web;
using BaseClass.Data;

/// <summary>
/// 登入者資訊，存於Session
/// </summary>
[Serializable]
public class UserInfo
{
    public string login_UserId;
    public string login_UserName;
    public string login_SysType;
    /// <summary>
    /// 使用者的群組，為加上引號並以逗號分隔的清單；沒有群組時為 ''
    /// </summary>
    public string login_Authority;

    public static bool IsLogin
    {
        get
        {
            return GetCurrent() != null;
        }
    }

    public static UserInfo GetCurrent()
    {
        // Needs a current request with session state; it gives null when nobody has signed in.
        return HttpContext.Current.Session["UserInfo"] as UserInfo;
    }

    public static bool UserLogin(string userId, string sysType)
    {
        DB yDB = DB.CreateDB(ProjSettings.GetOdbcConnSettings());
        DataTable dt = new DataTable();
        // An unknown user or a database error returns false before anything is written to the
        // session.
        if (!yDB.Query(ref dt, "select USER_NAME from SYS_USER where USER_ID = ?", new DBParam[] { new DBParam("@USER_ID", userId) })) return false;

        UserInfo user = new UserInfo();
        user.login_UserId = userId;
        user.login_UserName = dt.Rows[0][0].ToString();
        user.login_SysType = sysType;

        DataTable dtGroup = new DataTable();
        DBParams pars = new DBParams();
        pars.Add(new DBParam("@GU_USERID", userId));
        pars.Add(new DBParam("@GU_SYSTYPE", sysType));
        // The result is not checked: a failed group query leaves dtGroup empty, and the user gets
        // no groups.
        yDB.Query(ref dtGroup, "select GU_GRPID from SYS_GRPUSER where GU_USERID = ? and GU_SYSTYPE = ?", pars.ToArray());
        // Each group ID is quoted and its inner quotes are doubled, so groups A and B'x give
        // 'A','B''x'.
        user.login_Authority = dtGroup.Rows.Count == 0 ? "''" : string.Join(",", Array.ConvertAll<DataRow, string>(dtGroup.Select(), dr => "'" + dr[0].ToString().Replace("'", "''") + "'"));

        HttpContext.Current.Session["UserInfo"] = user;
        return true;
    }
}
