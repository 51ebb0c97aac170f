// default.js for a web form with a code file, run by the VS.NET 2003 wizard engine:
// renders both templates that templates.inf lists (code file, then web form), adds
// the web form and the code file under it, and opens both.
function OnFinish(selProj, selObj)
{
	var fso = new ActiveXObject("Scripting.FileSystemObject");
	var templatesPath = wizard.FindSymbol("TEMPLATES_PATH");
	var inf = fso.OpenTextFile(templatesPath + "\\templates.inf");
	var codeTemplate = inf.ReadLine();
	var webFormTemplate = inf.ReadLine();
	inf.Close();
	var webFormName = "$DefaultWebFormName$";
	var codeName = webFormName + ".cs";
	var tempPath = fso.GetSpecialFolder(2) + "\\";
	wizard.RenderTemplate(templatesPath + "\\" + webFormTemplate, tempPath + webFormName);
	wizard.RenderTemplate(templatesPath + "\\" + codeTemplate, tempPath + codeName);
	var webFormItem = selObj.AddFromTemplate(tempPath + webFormName, webFormName);
	var codeItem = webFormItem.ProjectItems.AddFromTemplate(tempPath + codeName, codeName);
	webFormItem.Open().Visible = true;
	codeItem.Open().Visible = true;
	return 0;
}
