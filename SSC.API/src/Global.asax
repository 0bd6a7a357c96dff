<%@ Application Codebehind="Global.asax.cs" Inherits="SSC.API.WebApiApplication" Language="C#" %>
