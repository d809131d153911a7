<%@ Page Language="C#" AutoEventWireup="true" CodeFile="Login.aspx.cs" Inherits="Common_Login" %>
<%-- Stand-in for the sign-in service: no password, no other check. --%>

<!DOCTYPE html>
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title>Login</title></head>
<body>
    <div id="msg" runat="server"></div>
    <form method="post" action="Login.aspx">
        <input type="text" name="userId" />
        <input type="text" name="sysType" />
        <input type="submit" value="Login" />
    </form>
</body>
</html>
