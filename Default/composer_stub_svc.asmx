<%@ WebService Language="C#" Class="Default.composer_stub_svc" %>
