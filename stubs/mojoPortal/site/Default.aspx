<%@ Page Language="C#" MasterPageFile="~/App_MasterPages/layout.Master" Inherits="mojoPortal.Web.UI.Pages.CmsPage" %>
