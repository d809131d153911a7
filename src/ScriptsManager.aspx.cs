/*
 * Runs a page that bundles script files. On first load it lists the .js files in the application's
 * Scripts folder as checkboxes and supplies the packer encoding choices. A request with
 * action=doCombine returns only a message: doCombine reads the chosen files, packs their joined
 * text, puts the two minified jQuery files in front, and writes Scripts\script.js. Page_Load calls
 * GetRequestValue first because the action, file list and option reach the rest of the class
 * through the shared fields.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Text;
using System.Data.OleDb;
using Dean.Edwards.ECMAScriptPacker;
using BaseClass;

[ProgramAttribute("01-03-00")]
public partial class Common_ScriptsManager : ProjBasePage
{
    //自定義內部變數與屬性
    string m_Action, m_Files, m_Option;

    //自定義內部函式
    /// <summary>
    /// 取回Request相關值
    /// </summary>
    void GetRequestValue()
    {
        // With "" passed as the default, an absent action matches no case in Page_Load and the
        // normal page is built.
        m_Action = GetQueryString<string>("action", "");
        m_Files = GetQueryString<string>("files", "");
        m_Option = GetQueryString<string>("option", "");
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        GetRequestValue();
        switch (m_Action) {
        case "doCombine":
            // Clear drops any buffered markup and End stops the page, so only the message is sent
            // and the IsPostBack block is skipped.
            Response.Clear();
            Response.Write(doCombine(m_Files, m_Option));
            Response.End();
            break;
        }

        if (!IsPostBack) {
            //預備work用的參數
            ScriptsManager.Attributes["url"] = GetPageUrl();

            //完成檔案列表
            ScriptFieldset.InnerHtml = htmlFileList();

            //產生壓縮選項
            BuildControl bc = new BuildControl();
            // The values 1 to 4 are the option strings that doCombine maps to the None, Numeric,
            // Mid and Normal encodings.
            divOption.Attributes["source"] = bc.ArrayObjectFilter(@"[
            {'None':'1'},
            {'Numeric':'2'},
            {'Mid':'3'},
            {'Normal':'4'}
            ]");
        }
    }

    /// <summary>
    /// 建置檔案列表
    /// </summary>
    /// <returns>完成的HTML</returns>
    private string htmlFileList()
    {
        string sHtml = "";
        // Files whose exact name is in this group start checked.
        string[] sGroup = new string[] {
            "jquery-core.min.js"
            ,"jquery-ui.min.js"
            ,"jquery.history.js"
            ,"jquery.cookie.js"
            ,"jquery.noty.js"
            ,"jquery.ui.custom.js"
            ,"jquery.ui.datepicker.l10n.js"
            ,"jquery.ui.pagination.js"
            ,"jquery.ui.timepicker.js"
            ,"jquery.ui.timepicker.l10n.js"
            ,"jquery.validate.js"
            ,"json2.js"
        };

        string[] fileList = Directory.GetFiles(Request.PhysicalApplicationPath + "Scripts");
        int iCount = 1;

        sHtml += "<fieldset style='padding:5px;margin:0'>";
        sHtml += "<legend><a onclick='$(this).parents(\"fieldset\").find(\"input:checkbox\").prop(\"checked\", true);return false;' href='javascript:void(0);'>全選</a>&nbsp;&nbsp;<a onclick='$(this).parents(\"fieldset\").find(\"input:checkbox\").prop(\"checked\", false);return false;' href='javascript:void(0);'>取消</a></legend>";
        sHtml += "<table style='width:100%;table-layout:fixed'><tr>";
        sHtml += "<td style='vertical-align:top'>";
        for (int i = 0; i < fileList.Length; i++) {
            // Because .min files are left out, the first two names in sGroup never appear as
            // checkboxes; doCombine prepends those two files itself. Leaving out script.js keeps
            // the output file from being fed back in.
            if (fileList[i].Contains(".js") && !fileList[i].Contains("script.js") && !fileList[i].Contains(".min")) {
                // Each value is the full physical path, and iCount only counts listed files, so
                // the ids run 1, 2, 3 with no gaps.
                sHtml += "<div><input type='checkbox' " + (sGroup.Contains(Path.GetFileName(fileList[i])) ? "checked='checked'" : "") + " class='chkFileList' name='chkFileList" + iCount + "' id='chkFileList" + iCount + "' value='" + fileList[i] + "' /><label for='chkFileList" + iCount + "'>" + Path.GetFileName(fileList[i]) + "</label></div>";
                iCount++;
            }
        }
        sHtml += "</td>";
        sHtml += "</tr></table>";
        sHtml += "</fieldset>";

        return sHtml;
    }

    /// <summary>
    /// 建立JavaScript合併壓縮檔
    /// </summary>
    /// <param name="sFiles">檔案列表</param>
    /// <param name="sOption">參數</param>
    /// <returns>執行結果Message</returns>
    private string doCombine(string sFiles, string sOption)
    {
        string sMessage = "";
        try {
            StringBuilder sBuilderText = new StringBuilder();
            // The directory always ends in one separator. With a folder of C:\app\Scripts\, a path
            // like C:\app\ScriptsOld\a.js fails the prefix check below.
            string sScriptsDir = Path.GetFullPath(Request.PhysicalApplicationPath + "Scripts").TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // An empty file list splits into one empty entry, and GetFullPath throws on it, which
            // ends in the error message.
            foreach (string sFile in sFiles.Split(new string[] { "|||" }, StringSplitOptions.None)) {
                string sFullPath = Path.GetFullPath(sFile);
                if (!sFullPath.StartsWith(sScriptsDir, StringComparison.OrdinalIgnoreCase)) {
                    throw new ArgumentException("Invalid file: " + sFile);
                }
                StreamReader sr = new StreamReader(sFullPath, Encoding.UTF8);
                // File contents are joined with no separator between them.
                sBuilderText.Append(sr.ReadToEnd());
                sr.Dispose();
                sr.Close();
            }

            // Any option other than "1" to "4" keeps None.
            PackerEncoding encoding = PackerEncoding.None;
            switch (sOption) {
            case "1":
                encoding = PackerEncoding.None;
                break;
            case "2":
                encoding = PackerEncoding.Numeric;
                break;
            case "3":
                encoding = PackerEncoding.Mid;
                break;
            case "4":
                encoding = PackerEncoding.Normal;
                break;
            }

            string sScriptText = new ECMAScriptPacker(encoding, true, false).Pack(sBuilderText.ToString());

            sBuilderText = new StringBuilder();

            // Order matters: the two jQuery files come first, then the packed text, each followed
            // by a line break.
            StreamReader srMinify = new StreamReader(Request.PhysicalApplicationPath + "Scripts\\jquery-core.min.js", Encoding.UTF8);
            sBuilderText.AppendLine(srMinify.ReadToEnd());
            srMinify.Dispose();
            srMinify.Close();

            srMinify = new StreamReader(Request.PhysicalApplicationPath + "Scripts\\jquery-ui.min.js", Encoding.UTF8);
            sBuilderText.AppendLine(srMinify.ReadToEnd());
            srMinify.Dispose();
            srMinify.Close();

            sBuilderText.AppendLine(sScriptText);
            sScriptText = sBuilderText.ToString();

            // The file is overwritten each time. Its reported size is the UTF-8 byte length just
            // written.
            File.WriteAllBytes(Request.PhysicalApplicationPath + "Scripts\\script.js", Encoding.UTF8.GetBytes(sScriptText));
            FileInfo newFile = new FileInfo(Request.PhysicalApplicationPath + "Scripts\\script.js");
            long lSize = newFile.Length;

            sMessage = ProjSettings.GenMsgObj(ProjSettings.MsgKinds.Information, "@l10n_Common.excuteSuccess@&nbsp;壓縮後大小：" + BaseClass.Convert.ConvSize(lSize));
        } catch (Exception ex) {
            // Every failure, including a rejected path, is logged and returned as an error
            // message, so the caller always gets a message string.
            WriteErrorLog(ex);
            sMessage = ProjSettings.GenMsgObj(ProjSettings.MsgKinds.Error, "@l10n_Common.excuteFailed@<br/>" + ex.Message);
        }

        return sMessage;
    }
}
