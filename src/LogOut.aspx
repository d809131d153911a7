<%@ Page Language="C#" AutoEventWireup="true" CodeFile="LogOut.aspx.cs" Inherits="Common_LogOut" %>

<!DOCTYPE html>
<html xmlns="http://www.w3.org/1999/xhtml" style="overflow: hidden;">
<head runat="server"><title></title></head>
<body>
    <div id="LogOut" runat="server" class="hidden inlineblock">
        <div></div>
        <div id="msg"></div>
        <hr />
        <div class="buttonArea">
            <input type="button" id="btnOK" l10n="{l10n_Common.ok}" />
        </div>
    </div>
</body>
</html>
