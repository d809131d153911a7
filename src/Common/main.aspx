<%@ Page Language="C#" AutoEventWireup="true" Inherits="Common_Main" %>

<!DOCTYPE html>
<html xmlns="http://www.w3.org/1999/xhtml" style="overflow: hidden;">
<head runat="server">
    <title></title>
</head>
<body>
    <div id="Main" runat="server" class="hidden">
        <div id="header" class="ui-widget-header ui-corner-all"></div>
        <div id="content">
            <div id="leftColumn" class="ui-widget-header">
                <div id="menu" runat="server">
                    
                </div>
            </div>
            <div id="tabs" class="ui-tabs-panel ui-widget-content ui-corner-bottom">
                
            </div>
        </div>
    </div>
</body>
</html>
