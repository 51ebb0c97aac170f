using System;
using System.IO;
using System.Data;
using System.Xml;
using System.Reflection;

namespace NewItemTemplateInstaller
{
	/// <summary>
	/// New Project Item Template Installer - This program installs New Project Item Templates
	/// into the Visual Studio.NET environment
	/// </summary>
	public class CreateTemplate
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		/// 
		[STAThread]
		static void Main(string[] args)
		{
			bool  ExitSilently = false;
			string VSInstallPath = String.Empty;
			string DefinitionFile = String.Empty;
			// Running with no arguments, or with "/?" first, only prints the help text and
			// installs nothing.
			if (args.Length == 0 || args.Length > 0 && args[0] == "/?")
				Console.WriteLine(GetFromResources("NewItemTemplateInstaller.help.txt"));
			else
			{
				VSInstallPath = "C:\\Program Files\\Microsoft Visual Studio .NET 2003\\";
				DefinitionFile = args[0];
				if (!File.Exists(DefinitionFile))
				{
					Console.WriteLine("\r\n\r\nUnable to locate template file at: " + Path.GetFullPath(DefinitionFile));
				}
				else
				{
					// The second argument is either "/s" or an install folder. Only the third
					// argument can be "/s" when a folder is given.
					if (args.Length > 1)
					{
						if (args[1] == "/s")
							ExitSilently = true;
						else
						{
							VSInstallPath = args[1];
							if (!Directory.Exists(VSInstallPath))
							{
								Console.WriteLine("\r\n\r\nUnable to locate VS.NET 2003 install directory at: " + VSInstallPath);
								// The program returns here without installing anything.
								VSInstallPath = String.Empty;
								return;
							}
							// Later paths are built as vsInstallPath + "VC#\\...", with no
							// separator of their own. They depend on this trailing backslash, and
							// on the default path at the top of Main ending in one.
							VSInstallPath += "\\";
						}
					}
					if (args.Length > 2)
						if (args[2] == "/s")
							ExitSilently = true;
					// Both values are always set at this point, so in practice the help text below
					// is not reached.
					if ((VSInstallPath != String.Empty && DefinitionFile != String.Empty))
					{
						NewProjectItemDataSet definitionDs = new NewProjectItemDataSet();
						// ReadXml fills the typed tables. The steps that follow assume at least
						// one row in both TemplateName and NewProjectItemTemplate.
						definitionDs.ReadXml(DefinitionFile);
						new CreateTemplate(VSInstallPath, definitionDs);
						// "/s" skips the pause, so the tool can run unattended.
						if (!ExitSilently)
						{
							Console.WriteLine("Press \"Enter\" to continue");
							Console.ReadLine();
						}
						// If we've passed the console command, we've succeeded
					}
					else
						// Otherwise, we failed, but show the help screen, anyway.
						Console.WriteLine(GetFromResources("NewItemTemplateInstaller.help.txt"));
				}
			}
		}
		#region Declarations

		/// <summary>
		/// Base folder for the template wizard
		/// </summary>
		string pathWizardBaseDir;
		/// <summary>
		/// definition for default.js folder
		/// </summary>
		string pathWizardScriptsDir;
		/// <summary>
		/// definition for template folder
		/// </summary>
		string pathWizardTemplatesDir;
		/// <summary>
		/// Project item directory under installation folder
		/// </summary>
		string pathProjectItemsDir;
		/// <summary>
		/// Path for project type items - a sub directory to the "CSharpProjectItems" folder
		/// </summary>
		string[] pathProjectTypeItemsDir;
		/// <summary>
		/// Path for project sub-type items - a sub directory of project type items
		/// </summary>
		string[] pathProjectTypeItemsSubDir;

		/// <summary>
		/// Default name for the template file
		/// </summary>
		string defaultCodeFileName;
		/// <summary>
		/// Default name for the Web Form file
		/// </summary>
		string defaultWebFormName;
		#endregion

		#region Constructor
		/// <summary>
		/// Installer Constructor
		/// </summary>
		/// <param name="vsInstallPath">
		/// The .NET Visual Studio Installation path
		/// </param>
		/// <param name="definitionDs">
		/// A populated DataSet containing the NewProjectItemTemplate
		/// </param>
		public CreateTemplate(string vsInstallPath, NewProjectItemDataSet definitionDs)
		{
			// The order matters. SetDefaultNames fills defaultWebFormName, which AddScriptFile
			// reads. CreateDirectoryStructure sets every path field that the later steps write
			// into, so it must run before them.
			SetDefaultNames(definitionDs.NewProjectItemTemplate);
			CreateDirectoryStructure(vsInstallPath, definitionDs);
			CreateVSZFile(definitionDs.TemplateName);
			CreateVSDIRFiles(definitionDs);
			AddScriptFile(definitionDs.NewProjectItemTemplate); 
			CreateTemplateFile(definitionDs.NewProjectItemTemplate);
			Console.WriteLine("Installation of \"New Item Template\" was successful");
		}
		#endregion

		#region Private functions
		private bool SetDefaultNames(NewProjectItemDataSet.NewProjectItemTemplateDataTable definition)
		{
			// Only the first row of the table is read. An empty table throws here, before anything
			// is written to disk.
			if (definition[0].DefaultFileName.ToLower().EndsWith(".cs"))
			{
				// the code file was named default...so
				defaultCodeFileName = definition[0].DefaultFileName;
				// The ".cs" suffix is swapped for ".aspx", e.g. "Foo.cs" gives "Foo.aspx".
				defaultWebFormName = definition[0].DefaultFileName.Substring(0,
					definition[0].DefaultFileName.Length - 3)
					+ ".aspx";
			}
			else if (definition[0].DefaultFileName.ToLower().EndsWith("aspx"))
			{
				// the web form was named default
				defaultWebFormName = definition[0].DefaultFileName;
				// Five characters are dropped, then ".cs" is added, e.g. "Foo.aspx" gives
				// "Foo.cs".
				defaultCodeFileName = definition[0].DefaultFileName.Substring(0,
					definition[0].DefaultFileName.Length - 5)
					+ ".cs";
			}
			else if (definition[0].DefaultFileName.ToLower().EndsWith("xml"))
			{
				// Only the code file name is set here, so defaultWebFormName stays null for XML
				// items.
				defaultCodeFileName = definition[0].DefaultFileName;
				// in an xml file there is no web form, so do nothing
			}
			else
			{
				// both names weren't defined, so add the necessary extension
				defaultWebFormName = definition[0].DefaultFileName + ".aspx";
				// A bare name gets both extensions, e.g. "Foo" gives "Foo.aspx" and "Foo.cs".
				defaultCodeFileName = definition[0].DefaultFileName + ".cs";
			}
			return true;
		}
		/// <summary>
		/// Create the VSZ file
		/// </summary>
		/// <param name="definition">
		/// A TemplateName entity from the project set
		/// </param>
		private bool CreateVSZFile(NewProjectItemDataSet.TemplateNameDataTable definition)
		{
			string vszContents = GetFromResources("NewItemTemplateInstaller.vszTemplate.txt");
			vszContents = vszContents.Replace("$WizardName$", definition[0].Name);
			// The .vsz file sits directly in CSharpProjectItems and is named after the template,
			// e.g. "MyItem.vsz".
			string vszFileName = pathProjectItemsDir + "\\" + definition[0].Name + ".vsz";
			FileInfo fi = new FileInfo(vszFileName);
			if (fi.Exists)
			{
				// If a file already exists, just delete it and write a new one
				Console.WriteLine("Removing previous version of VSZ file");
				// The file is deleted and written fresh, so a reinstall never leaves stale
				// contents.
				fi.Delete();
			}
			Console.WriteLine("Creating VSZ file: " + Path.GetFileName(vszFileName));
			using (StreamWriter sw = new StreamWriter(vszFileName, false))
			{
				sw.Write(vszContents);
				sw.Flush();
				sw.Close();
			}
			return true;
		}

		/// <summary>
		/// Create the folder structure for the project
		/// </summary>
		/// <param name="vsInstallPath">
		/// Visual Studio installation path
		/// </param>
		/// <param name="definitionDs">
		/// A NewProjectItem data set
		/// </param>
		private bool CreateDirectoryStructure(string vsInstallPath, NewProjectItemDataSet definitionDs)
		{
			// Wizard directories are easy
			pathWizardBaseDir = vsInstallPath + "\\VC#\\VC#Wizards\\" + definitionDs.TemplateName[0].Name;
			pathWizardScriptsDir = pathWizardBaseDir + "\\Scripts\\1033";
			pathWizardTemplatesDir = pathWizardBaseDir + "\\Templates\\1033";

			// Project type directories are a bit more complicated (which makes it a bit more fun)
			pathProjectItemsDir = vsInstallPath + "\\VC#\\CSharpProjectItems";
			if (definitionDs.TemplateName[0].ProjectType.ToLower() == "both")
			{
				pathProjectTypeItemsDir = new string[2];
				// With "both", the item is listed under both the local and the web project item
				// folders. Each later per-type step then runs twice, once for each entry.
				pathProjectTypeItemsDir[0] = vsInstallPath + "VC#\\CSharpProjectItems\\LocalProjectItems";
				pathProjectTypeItemsDir[1] = vsInstallPath + "VC#\\CSharpProjectItems\\WebProjectItems";
			}
			else
			{
				pathProjectTypeItemsDir = new string[1];
				pathProjectTypeItemsDir[0] = vsInstallPath + "VC#\\CSharpProjectItems\\" + definitionDs.TemplateName[0].ProjectType;
			}
			// Sized to match pathProjectTypeItemsDir. Index i in both arrays refers to the same
			// project type, and CreateVSDIRFiles relies on that pairing.
			pathProjectTypeItemsSubDir = new string[pathProjectTypeItemsDir.Length];
			if (definitionDs.TemplateName[0].ProjectSubType.ToLower() == "new")
				// Create a new subtype folder
				if (definitionDs.TemplateName[0].NewSubTypeName != null && definitionDs.TemplateName[0].NewSubTypeName != String.Empty)
				{
					for (int i = 0; i < pathProjectTypeItemsDir.Length; i++)
					{
						pathProjectTypeItemsSubDir[i] = pathProjectTypeItemsDir[i] + "\\" + definitionDs.TemplateName[0].NewSubTypeName;
						// Only the folder for a newly named sub type is created here, and only
						// when it is missing. The "Code" fallback and existing sub types are used
						// as they are, so those folders must already exist before a VSDIR file can
						// be written into them.
						if (!Directory.Exists(pathProjectTypeItemsSubDir[i]))
						{
							Console.WriteLine("Creating New Project Sub Type Directory for sub type: " + definitionDs.TemplateName[0].NewSubTypeName);
							Directory.CreateDirectory(pathProjectTypeItemsSubDir[i]);
						}
					}
				}
				// No sub type name given...create the Code subtype
				else
				{
					Console.WriteLine("A new Sub type was requested, but no name was provided. Defaulting to \"Code\" sub type");
					for (int j = 0; j < pathProjectTypeItemsDir.Length; j++)
						pathProjectTypeItemsSubDir[j] = pathProjectTypeItemsDir[j] + "\\Code";
				}
			else
				// Use Existing subtype
			{
				for (int z = 0; z < pathProjectTypeItemsDir.Length; z++)
					pathProjectTypeItemsSubDir[z] = pathProjectTypeItemsDir[z] + "\\" + definitionDs.TemplateName[0].ProjectSubType;
			}

			Console.WriteLine("Creating Wizard Directory");
			// CreateDirectory also creates any missing parent folders and does nothing if the
			// folder already exists, so a reinstall does not fail here.
			Directory.CreateDirectory(pathWizardBaseDir);
			Console.WriteLine("Creating Wizard Scripts Directory");
			Directory.CreateDirectory(pathWizardScriptsDir);
			Console.WriteLine("Creating Wizard Templates Directory");
			Directory.CreateDirectory(pathWizardTemplatesDir);
			return true;
		}

		/// <summary>
		/// Create the necessary VSDIR files for the Project Type and Project Subtype
		/// </summary>
		/// <param name="definitionDs">
		/// A populated data set of type NewProjectItem, containing templatename
		/// and newprojectitem template
		/// </param>
		private bool CreateVSDIRFiles(NewProjectItemDataSet definitionDs)
		{
			string vsdirContents = GetFromResources("NewItemTemplateInstaller.vsdirTemplate.txt");
			vsdirContents = vsdirContents.Replace("$VSZFileName$", definitionDs.TemplateName[0].Name + ".vsz");
			vsdirContents = vsdirContents.Replace("$ShortDescription$", definitionDs.NewProjectItemTemplate[0].ShortDescription);
			vsdirContents = vsdirContents.Replace("$LongDescription$", definitionDs.NewProjectItemTemplate[0].LongDescription);
			vsdirContents = vsdirContents.Replace("$DefaultFileName$", definitionDs.NewProjectItemTemplate[0].DefaultFileName);
			// The comparison ignores case. Any unrecognised image type falls through to the
			// default code.
			switch (definitionDs.TemplateName[0].ImageType.ToLower())
			{
					// Xml file image..heh, this is huge surprise, its a FILE image :-O
				case "xmlfile":
					vsdirContents = vsdirContents.Replace("$ImageCode$", "4524");
					break;
				case "webform":
					vsdirContents = vsdirContents.Replace("$ImageCode$", "4534");
					break;
				case "class":
					vsdirContents = vsdirContents.Replace("$ImageCode$", "4515");
					break;
				case "component":
					vsdirContents = vsdirContents.Replace("$ImageCode$", "4517");
					break;
				case "webservice":
					vsdirContents = vsdirContents.Replace("$ImageCode$", "4521");
					break;
				case "webusercontrol":
					vsdirContents = vsdirContents.Replace("$ImageCode$", "4558");
					break;
				case "windowsservice":
					vsdirContents = vsdirContents.Replace("$ImageCode$", "4520");
					break;
				case "windowsform":
					vsdirContents = vsdirContents.Replace("$ImageCode$", "4535");
					break;
				case "windowsusercontrol":
					vsdirContents = vsdirContents.Replace("$ImageCode$", "4532");
					break;
				case "windowscustomcontrol":
					vsdirContents = vsdirContents.Replace("$ImageCode$", "4527");
					break;
				default:
					vsdirContents = vsdirContents.Replace("$ImageCode$", "4558");
					break;
			}
			// One pair of VSDIR files is written per project type: one in the type folder and one
			// in its sub type folder, both named after the template.
			for (int i = 0; i < pathProjectTypeItemsSubDir.Length; i++)
			{
				string typeVsdirPath = pathProjectTypeItemsDir[i] + "\\" + definitionDs.TemplateName[0].Name + ".vsdir";
				string subTypeVsdirPath = pathProjectTypeItemsSubDir[i] + "\\" + definitionDs.TemplateName[0].Name + ".vsdir";

				// Old VSDIR files are removed first so a reinstall replaces them.
				FileInfo fi = new FileInfo(typeVsdirPath);
				if (fi.Exists)
					fi.Delete();
				fi = new FileInfo(subTypeVsdirPath);
				if (fi.Exists)
					fi.Delete();

				Console.WriteLine("Creating VSDIR file for Project Type");
				using (StreamWriter sw = new StreamWriter(typeVsdirPath, false))
				{
					// This strips off the first three characters in the template
					sw.Write(vsdirContents.Substring(3));
					sw.Flush();
					sw.Close();
				}
				Console.WriteLine("Creating VSDIR file for Project Sub Type");
				using (StreamWriter sw = new StreamWriter(subTypeVsdirPath, false))
				{
					sw.Write(vsdirContents);
					sw.Flush();
					sw.Close();
				}
			}
			return true;
		}

		/// <summary>
		/// Add a default.js script file to the install, if required
		/// </summary>
		/// <param name="definition">
		/// A NewProjectItem dataset containing the WebFormTemplatePath
		/// </param>
		private bool AddScriptFile(NewProjectItemDataSet.NewProjectItemTemplateDataTable definition)
		{
			string defaultScript;
			// A web form item needs the script that opens both the form and its code behind file.
			// Any other item gets the single file script.
			if (!definition[0].IsWebFormTemplatePathNull()
				&& definition[0].WebFormTemplatePath != String.Empty)
			{
				// This is a web form and codebehind file set
				// This is necessary to ensure that both files open upon wizard completion
				Console.WriteLine("Adding default.js script file for Web Form creation");
				defaultScript = GetFromResources("NewItemTemplateInstaller.default-webForm.js");
				// Uses the name worked out in SetDefaultNames, e.g. "Foo.aspx".
				defaultScript = defaultScript.Replace("$DefaultWebFormName$", defaultWebFormName);
			}
			else
			{
				Console.WriteLine("Adding default.js script file");
				defaultScript = GetFromResources("NewItemTemplateInstaller.default-singleFile.js");
			}
			// The default StreamWriter constructor overwrites any existing default.js.
			using (StreamWriter sw = new StreamWriter(pathWizardScriptsDir + "\\default.js"))
			{
				sw.WriteLine(defaultScript);
				sw.Flush();
				sw.Close();
			}
			return true;
		}

		/// <summary>
		/// Take the new file and place it in the templates folder, as well as the default
		/// template SetAttributes stuff
		/// </summary>
		/// <param name="definition">
		/// A NewProjectItem dataset containing the NewProjectItemTemplate folders
		/// </param>
		private bool CreateTemplateFile(NewProjectItemDataSet.NewProjectItemTemplateDataTable definition)
		{
			string templatePath = definition[0].CodeFileTemplatePath;
			string newTemplatePath = pathWizardTemplatesDir + "\\" + Path.GetFileName(templatePath);
			Console.WriteLine("Copying Code Template File");
			if (File.Exists(newTemplatePath))
			{
				Console.WriteLine("Removing previous version of code template file");
				// The attribute is cleared first so that a read-only copy from an earlier install
				// can still be deleted.
				File.SetAttributes(newTemplatePath, FileAttributes.Normal);
				File.Delete(newTemplatePath);
			}
			File.Copy(templatePath, newTemplatePath);
			// The copy keeps the source attributes, so it is reset to Normal. That lets the next
			// install remove it.
			File.SetAttributes(newTemplatePath, FileAttributes.Normal);

			// Create the templates.inf file
			Console.WriteLine("Creating templates.inf file");
			using (StreamWriter sw = new StreamWriter(pathWizardTemplatesDir + "\\templates.inf"))
			{
				sw.WriteLine(Path.GetFileName(templatePath));
				sw.Flush();
				sw.Close();
			}
			// The web form part runs only when WebFormTemplatePath is present and not empty, the
			// same test AddScriptFile uses to pick the web form script.
			if (!definition[0].IsWebFormTemplatePathNull() && definition[0].WebFormTemplatePath != String.Empty)
			{
				templatePath = definition[0].WebFormTemplatePath;
				newTemplatePath = pathWizardTemplatesDir + "\\" + Path.GetFileName(templatePath);
				Console.WriteLine("Copying Web Form Template File");
				if (File.Exists(newTemplatePath))
				{
					Console.WriteLine("Removing previous version of web form template file");
					File.SetAttributes(newTemplatePath, FileAttributes.Normal);
					File.Delete(newTemplatePath);
				}
				File.Copy(templatePath, newTemplatePath);
				File.SetAttributes(newTemplatePath, FileAttributes.Normal);

				// Add the web form template to templates.inf, after the code template
				Console.WriteLine("Creating templates.inf file");
				using (StreamWriter sw = new StreamWriter(pathWizardTemplatesDir + "\\templates.inf", true))
				{
					sw.WriteLine(Path.GetFileName(templatePath));
					sw.Flush();
					sw.Close();
				}
			}
			return true;
		}

		/// <summary>
		/// Get the template from the assembly resources
		/// </summary>
		/// <param name="ResourceName">
		/// Name of the template in the form: AssemblyName.Namespace.ResourceName
		/// </param>
		/// <returns>
		/// A string representation of the resource
		/// </returns>
		internal static string GetFromResources(string ResourceName)
		{
			string tmpString;
			Assembly assembly = Assembly.GetExecutingAssembly();
			// GetManifestResourceStream returns null when the name is not embedded. The
			// StreamReader then throws, and the catch below wraps that error with the resource
			// name that was tried.
			using (Stream strm = assembly.GetManifestResourceStream(ResourceName))
			{
				try
				{
					using (StreamReader sr = new StreamReader(strm))
					{
						tmpString = sr.ReadToEnd();
					}
				}
				catch (Exception ex)
				{
					throw new Exception("Error retrieveing from Resources. Tried '" + ResourceName + "'\r\n" + ex.ToString());
				}
			}
			return tmpString;
		}
		#endregion
	}
}
