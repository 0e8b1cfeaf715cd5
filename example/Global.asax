<%@ Application Inherits="Exemplo.Global" Language="C#" %>
