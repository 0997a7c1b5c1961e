<%@ Application Language="C#" Inherits="LogicBase.Framework.Loader.Global" %>
