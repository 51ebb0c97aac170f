<%@ Page language="c#" Codebehind="[!output SAFE_ITEM_NAME].aspx.cs" AutoEventWireup="false" Inherits="[!output SAFE_NAMESPACE_NAME].[!output SAFE_ITEM_NAME]" %>
<html>
	<body>
		<form id="Form1" method="post" runat="server">
		</form>
	</body>
</html>
