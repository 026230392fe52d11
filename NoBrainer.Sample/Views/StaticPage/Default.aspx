<%@ Page Language="C#" Inherits="WeldeVik.NoBrainer.Sample.Views.StaticPageDefault" %>
<html>
<head><title><%# Cms["Title"].Content %></title></head>
<body>
  <h1><%# Cms["Title"].Content %></h1>
  <p><%# Cms["Welcome"].Content %></p>
</body>
</html>
