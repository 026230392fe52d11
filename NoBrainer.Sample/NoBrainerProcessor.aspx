<%@ Page Language="C#" Inherits="WeldeVik.NoBrainer.NoBrainerProcessor" %>
