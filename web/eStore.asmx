<%@ WebService Language="C#" Class="eStore.UI.eStoreService" %>
