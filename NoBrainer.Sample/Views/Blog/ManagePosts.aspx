<%@ Page Language="C#" Inherits="WeldeVik.NoBrainer.Sample.Views.BlogManagePosts" %>
<%@ Import Namespace="WeldeVik.NoBrainer.Sample.DataAccess" %>
<html>
<head><title><%# Cms["Title"].Content %></title></head>
<body>
  <h1><%# Cms["Title"].Content %></h1>
  <asp:GridView ID="PostList" runat="server" ModelList="PostList" AutoGenerateColumns="false" EmptyDataText='<%# Cms["NoPosts"].Content %>'>
    <Columns>
      <asp:HyperLinkField DataTextField="Title" DataNavigateUrlFields="ID" DataNavigateUrlFormatString="../Post/View.aspx?id={0}" HeaderText="Title" />
      <asp:TemplateField HeaderText="Status"><ItemTemplate><%# (ePostStatus)Eval("Status") %></ItemTemplate></asp:TemplateField>
    </Columns>
  </asp:GridView>
  <p><a href='../Post/Create.aspx?blog=<%# Model.ID %>'><%# Cms["NewPost"].Content %></a></p>
</body>
</html>
