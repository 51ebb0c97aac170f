using System;

namespace [!output SAFE_NAMESPACE_NAME]
{
	/// <summary>
	/// Code file of the web form
	/// </summary>
	public class [!output SAFE_ITEM_NAME] : System.Web.UI.Page
	{
	}
}
