<%@ Page Language="C#" Inherits="WeldeVik.NoBrainer.Sample.Views.PostCreate" %>
<html>
<head><title><%# Cms["Title"].Content %></title></head>
<body>
  <h1><%# Cms["Title"].Content %></h1>
  <form runat="server">
    <p><asp:Label ID="ErrorMessage" runat="server" Model="ErrorMessage" /></p>
    <p>Title: <asp:TextBox ID="Title" runat="server" Model="Title" />
      <asp:Label ID="TitleError" runat="server" Visible="false" Cms_Error="Title" Text='<%# Cms["TitleRequired"].Content %>' /></p>
    <p>Body: <asp:TextBox ID="Body" runat="server" TextMode="MultiLine" Model="Body" />
      <asp:Label ID="BodyError" runat="server" Visible="false" Cms_Error="Body" Text='<%# Cms["BodyRequired"].Content %>' /></p>
    <p>Tags: <asp:TextBox ID="TagList" runat="server" Model="TagList" />
      <asp:Label ID="TagListError" runat="server" Visible="false" Cms_Error="TagList" Text='<%# Cms["TagListRequired"].Content %>' /></p>
    <p>Status: <asp:DropDownList ID="Status" runat="server" Model="Status" /></p>
    <p><asp:Button ID="Save" runat="server" Text='<%# Cms["Save"].Content %>' /></p>
  </form>
</body>
</html>
