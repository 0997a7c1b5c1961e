<%@ Page Language="C#" %>
<html>
<head><title>Error</title></head>
<body>
<h1>Error</h1>
<pre><%= HttpUtility.HtmlEncode(Convert.ToString(Context.Items["LastError"])) %></pre>
</body>
</html>
