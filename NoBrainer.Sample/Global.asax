<%@ Application Language="C#" Inherits="WeldeVik.NoBrainer.Sample.Global" %>
