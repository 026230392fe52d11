<%@ Page Language="C#" Inherits="WeldeVik.NoBrainer.Sample.Views.AccountLogin" %>
<html>
<head><title><%# Cms["Title"].Content %></title></head>
<body>
  <h1><%# Cms["Title"].Content %></h1>
  <form runat="server">
    <p><asp:Label ID="ErrorMessage" runat="server" Model="ErrorMessage" /></p>
    <p>User name: <asp:TextBox ID="UserName" runat="server" Model="UserName" />
      <asp:Label ID="UserNameError" runat="server" Model_Error="UserName" /></p>
    <p>Password: <asp:TextBox ID="Password" runat="server" TextMode="Password" Model="Password" />
      <asp:Label ID="PasswordError" runat="server" Visible="false" Cms_Error="Password" Text='<%# Cms["PasswordRequired"].Content %>' /></p>
    <p><asp:CheckBox ID="PersistentCookieEnabled" runat="server" Model="PersistentCookieEnabled" Text='<%# Cms["RememberMe"].Content %>' /></p>
    <p><asp:Button ID="LogIn" runat="server" Text='<%# Cms["LogIn"].Content %>' /></p>
  </form>
</body>
</html>
