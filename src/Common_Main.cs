/*
 * Builds the signed-in user's navigation menu and header data for the main page. Page_Load sends
 * users who are not logged in to the login page and lets a member of the 'root' group run a setup
 * through action=init. On first load it renders the menu tree into an attribute. GetMenuTable
 * fetches one level of programs that the user's groups may see, and RanderNode turns those rows
 * into nested array text by calling GetMenuTable again for each row. isRoot checks membership of
 * the 'root' group, and doInit inserts that group, its program grants and the user's membership in
 * one batch.
 */
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System;
using BaseClass.Data;

public class Common_Main : ProjBasePage
{
    protected HtmlGenericControl menu;
    protected HtmlGenericControl Main;
    /// <summary>
    /// Returns false, so the login test is done in Page_Load itself, which sets Session["msg"] to
    /// "out" before redirecting.
    /// </summary>
    protected override bool IsCheckLogin
    {
        get
        {
            return false;
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!UserInfo.IsLogin)
        {
            Session["msg"] = "out";
            // The one-argument Response.Redirect ends the response, so nothing below runs for a
            // user who is not logged in.
            this.Response.Redirect(ProjSettings.ResoveURL(ProjSettings.LoginUrl));
        }

        // 初始化系統設定
        if (GetQueryString<string>("action", "") == "init" && isRoot())
        {
            // doInit rethrows on failure, so the sign-in and redirect below run only after the
            // batch has gone through.
            doInit();

            // Signs the same user in again with their current ID and system type, then redirects
            // to the page without the action parameter, so reloading it does not start the setup
            // again.
            UserInfo.UserLogin(UserInfo.GetCurrent().login_UserId, UserInfo.GetCurrent().login_SysType);
            this.Response.Redirect(ProjSettings.ResoveURL("Common/main.aspx"));
        }

        // The menu and header attributes are built only on the first request, not on postbacks.
        if (!this.IsPostBack)
        {
            string result = "";
            try
            {
                result = RanderNode(GetMenuTable("root"));

                // "[]" means no program is visible to this user; root members get a link to the
                // init action, while the source attribute still receives "[]".
                if (result == "[]" && isRoot()) menu.InnerHtml = "<a href='" + ProjSettings.ResoveURL("Common/main.aspx?action=init") + "' target='_self'>Initialize</a>";
            }
            catch (Exception ex)
            {
                // On a query failure the exception message takes the place of the menu text and
                // goes through the same filter below.
                result = ex.Message;
            }

            BuildControl build = new BuildControl();

            this.menu.Attributes["source"] = build.ArrayObjectFilter(result);
            this.Main.Attributes["logoutURL"] = ProjSettings.ResoveURL(ProjSettings.LogoutUrl);
            // Displays as name（ID）@, with full-width parentheses around the user ID.
            this.Main.Attributes["userInfo"] = UserInfo.GetCurrent().login_UserName + "（" + UserInfo.GetCurrent().login_UserId + "）@";
            this.Main.Attributes["sysType"] = UserInfo.GetCurrent().login_SysType;
        }
    }

    /// <summary>
    /// Returns one level of menu rows, or null when the query fails without an exception;
    /// RanderNode treats null as no children.
    /// </summary>
    private DataTable GetMenuTable(string sRoot)
    {
        DataTable dt = new DataTable();
        DBParams pars = new DBParams();
        DB yDB = DB.CreateDB(ProjSettings.GetOdbcConnSettings());

        StringBuilder sbSql = new StringBuilder();
        sbSql.Append(" select ");
        sbSql.Append(" PGM_ID, PGM_NAME, PGM_URL, PGM_SITEMAPURL, PGM_OPEN, PGM_ORDER ");
        sbSql.Append(" from SYS_PGM A");

        if (sRoot.ToLower() == "root")
        {
            // Top-level programs are those with no parent or whose parent is themselves; the
            // child query below leaves the self-parented rows out, so they are not their own children.
            sbSql.Append(" where (PGM_PARENT='' or PGM_PARENT is null or PGM_PARENT is NULL or PGM_ID=PGM_PARENT)");
        }
        else
        {
            sbSql.Append(" where PGM_PARENT=? and PGM_ID<>PGM_PARENT");
            pars.Add(new DBParam("@PGM_PARENT", sRoot));
        }
        sbSql.Append(" and PGM_INMENU='y'");
        sbSql.Append(" and PGM_ENABLED='y'");
        // In client debug mode programs still under test are listed too.
        sbSql.Append(ProjSettings.ClientDebugMode ? "" : " and PGM_TESTING='0'");
        // login_Authority is spliced into the SQL text rather than bound, so it must already be a
        // comma-separated list of quoted group IDs; UserInfo gives '' for a user with no groups,
        // so the list is never empty.
        sbSql.Append(" and PGM_ID in (select PG_PGMID from SYS_PGMGRP where PG_SYSTYPE = ? and PG_GRPID in (" + UserInfo.GetCurrent().login_Authority + "))");
        sbSql.Append(" order by PGM_ORDER");

        // The placeholders are positional, so this must be added after the parent ID: a child
        // query binds PGM_PARENT first and PG_SYSTYPE second, while the root query binds
        // PG_SYSTYPE alone.
        pars.Add(new DBParam("@PG_SYSTYPE", UserInfo.GetCurrent().login_SysType));

        if (!yDB.Query(ref dt, sbSql.ToString(), pars.Count > 0 ? pars.ToArray() : null))
        {
            if (yDB.Exception != null)
            {
                throw new Exception(yDB.Exception.Message);
            }
            return null;
        }

        return dt;
    }

    /// <summary>
    /// Recurses until a query yields no rows, since an empty table joins to "[]". For program A
    /// with one child B that has no children, the output is
    /// [{'ID':'A',…,'CHILDREN':[{'ID':'B',…,'CHILDREN':[]}]}].
    /// </summary>
    private string RanderNode(DataTable dt)
    {
        StringBuilder sb = new StringBuilder();
        if (dt != null)
        {
            sb.Append("[");
            // Values are wrapped in single quotes and escaped as JavaScript string literals, so the
            // output is not strict JSON.
            sb.Append(string.Join(",", Array.ConvertAll<DataRow, string>(dt.Select("", "PGM_ORDER"), dr =>
            {
                StringBuilder sbc = new StringBuilder();

                sbc.Append("{");
                sbc.Append("'ID':'" + HttpUtility.JavaScriptStringEncode(dr["PGM_ID"].ToString()) + "',");
                sbc.Append("'NAME':'" + HttpUtility.JavaScriptStringEncode(dr["PGM_NAME"].ToString()) + "',");
                // Both URLs are resolved through ProjSettings before encoding, so the client gets
                // resolved paths.
                sbc.Append("'URL':'" + HttpUtility.JavaScriptStringEncode(ProjSettings.ResoveURL(dr["PGM_URL"].ToString())) + "',");
                sbc.Append("'SITEMAPURL':'" + HttpUtility.JavaScriptStringEncode(ProjSettings.ResoveURL(dr["PGM_SITEMAPURL"].ToString())) + "',");
                sbc.Append("'OPEN':'" + HttpUtility.JavaScriptStringEncode(dr["PGM_OPEN"].ToString()) + "',");

                // Each menu row issues its own query for its children, so a menu of n programs
                // costs n+1 queries.
                DataTable dc = GetMenuTable(dr["PGM_ID"].ToString());
                sbc.Append("'CHILDREN':" + RanderNode(dc));

                sbc.Append("}");

                return sbc.ToString();
            })));
            sb.Append("]");
        }
        else
        {
            sb.Append("[]");
        }

        return sb.ToString();
    }

    /// <summary>
    /// Looks up the current user in the group with ID 'root' and returns the query call's result as
    /// the answer; each call opens its own DB object.
    /// </summary>
    private bool isRoot()
    {
        DB yDB = DB.CreateDB(ProjSettings.GetOdbcConnSettings());
        StringBuilder sbSql = new StringBuilder();
        DBParams pars = new DBParams();

        sbSql.Append(@"
        select GU_USERID from SYS_GRPUSER where GU_USERID = ? and GU_GRPID='root'
        ");
        pars.Add(new DBParam("@GU_USERID", UserInfo.GetCurrent().login_UserId));

        return yDB.Query(sbSql.ToString(), pars.ToArray());
    }

    /// <summary>
    /// All inserts go into one SQL text with one parameter list, so the parameters must follow the
    /// order of the ? marks across every statement. That is 9 for SYS_GRP, 5 for each program and 5
    /// for SYS_GRPUSER, which makes 29 for the three IDs below.
    /// </summary>
    private void doInit()
    {
        DB yDB = DB.CreateDB(ProjSettings.GetOdbcConnSettings());
        StringBuilder sbSql = new StringBuilder();
        DBParams pars = new DBParams();

        try
        {
            sbSql.Append(@"
            insert into SYS_GRP (  
            GRP_SYSTYPE, GRP_ID, GRP_NAME, GRP_TYPE, GRP_BC,
            GRP_SC, GRP_ORDER, GRP_UPDDATE, GRP_UPDUSER 
            ) values ( 
            ? , ? , ? , ? , ? ,
            ? , ? , ? , ?  
            ) ;
            ");
    
            pars.Add(new DBParam("@GRP_SYSTYPE", UserInfo.GetCurrent().login_SysType));
            pars.Add(new DBParam("@GRP_ID", "root"));
            pars.Add(new DBParam("@GRP_NAME", "Root"));
            pars.Add(new DBParam("@GRP_TYPE", "role"));
            pars.Add(new DBParam("@GRP_BC", ""));
            pars.Add(new DBParam("@GRP_SC", ""));
            pars.Add(new DBParam("@GRP_ORDER", 0));
            pars.Add(new DBParam("@GRP_UPDDATE", GetSysDateTime()));
            pars.Add(new DBParam("@GRP_UPDUSER", UserInfo.GetCurrent().login_UserId));

            // These program IDs are granted to the root group, and the empty-string test skips any
            // blank part the split may yield.
            foreach (string sPGMID in "01-01-01|01-03-04|01-03-05".Split('|'))
            {
                if (sPGMID != "")
                {
                    sbSql.Append(@"
                    insert into SYS_PGMGRP (
                    PG_SYSTYPE, PG_PGMID, PG_GRPID, PG_UPDDATE, PG_UPDUSER
                    ) values (
                    ?,?,?,?,?
                    ) ;
                    ");
        
                    pars.Add(new DBParam("@PG_SYSTYPE", UserInfo.GetCurrent().login_SysType));
                    pars.Add(new DBParam("@PG_PGMID", sPGMID));
                    pars.Add(new DBParam("@PG_GRPID", "root"));
                    pars.Add(new DBParam("@PG_UPDDATE", GetSysDateTime()));
                    pars.Add(new DBParam("@PG_UPDUSER", UserInfo.GetCurrent().login_UserId));
                }
            }

            // Adds the current user to the new root group, which makes isRoot true for this user
            // afterwards.
            sbSql.Append(@"
            insert into SYS_GRPUSER ( 
            GU_SYSTYPE, GU_GRPID, GU_USERID, GU_UPDDATE, GU_UPDUSER 
            ) values (
            ?,?,?,?,?
            ) ;
            ");
    
            pars.Add(new DBParam("@GU_SYSTYPE", UserInfo.GetCurrent().login_SysType));
            pars.Add(new DBParam("@GU_GRPID", "root"));
            pars.Add(new DBParam("@GU_USERID", UserInfo.GetCurrent().login_UserId));
            pars.Add(new DBParam("@GU_UPDDATE", GetSysDateTime()));
            pars.Add(new DBParam("@GU_UPDUSER", UserInfo.GetCurrent().login_UserId));

        // A false result with no exception is treated as success; a failure is logged and passed on,
        // so the page neither signs the user in again nor redirects as if the setup had run.
        if (!yDB.ExecuteSQL(sbSql.ToString(), pars.ToArray()) && yDB.Exception != null) throw new Exception(yDB.Exception.Message);

        }
        catch (Exception ex)
        {
            // The bare throw keeps the original stack trace after the error has been logged.
            WriteErrorLog(ex);
            throw;
        }
    }
}
