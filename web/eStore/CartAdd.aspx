<%@ Page Language="C#" AutoEventWireup="false" Inherits="eStore.UI.CartAddPage" %>
