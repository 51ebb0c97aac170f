// default.js for a single-file item, run by the VS.NET 2003 wizard engine:
// renders the template that templates.inf names, adds it to the project and opens it.
function OnFinish(selProj, selObj)
{
	var fso = new ActiveXObject("Scripting.FileSystemObject");
	var templatesPath = wizard.FindSymbol("TEMPLATES_PATH");
	var inf = fso.OpenTextFile(templatesPath + "\\templates.inf");
	var template = inf.ReadLine();
	inf.Close();
	var itemName = wizard.FindSymbol("ITEM_NAME");
	var target = fso.GetSpecialFolder(2) + "\\" + itemName;
	wizard.RenderTemplate(templatesPath + "\\" + template, target);
	selObj.AddFromTemplate(target, itemName).Open().Visible = true;
	return 0;
}
