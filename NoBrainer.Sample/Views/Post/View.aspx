<%@ Page Language="C#" Inherits="WeldeVik.NoBrainer.Sample.Views.PostView" %>
<html>
<head><title><%# Cms["Title"].Content %></title></head>
<body>
  <p><asp:Label ID="ErrorMessage" runat="server" Model="ErrorMessage" /></p>
  <h1><asp:Label ID="Title" runat="server" Model="Title" /></h1>
  <p><asp:Label ID="Body" runat="server" Model="Body" /></p>
  <p><asp:Label ID="TagList" runat="server" Model="TagList" FormatWith="Tags: {0}" /></p>
  <p><asp:Label ID="UserName" runat="server" Model="UserName" FormatWith="Posted by {0}" /></p>
</body>
</html>
