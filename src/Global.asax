<%@ Application Codebehind="Global.asax.cs" Inherits="CYUnifiedPosService.WebApiApplication" Language="C#" %>
