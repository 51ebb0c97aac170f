using System;
using System.IO;
using Xunit;

namespace NewItemTemplateInstaller.Tests
{
	/// <summary>
	/// Runs the program through its entry point against a temp copy of stubs/vs2003.
	/// All tests that swap Console stay in this class, so they never run in parallel.
	/// </summary>
	public class CreateTemplateTests : IDisposable
	{
		/// <summary>
		/// Scratch folder holding the definition file and the templates
		/// </summary>
		string workDir;
		/// <summary>
		/// The copy of the stand-in install folder
		/// </summary>
		string installDir;
		/// <summary>
		/// The wizard folder of the test template
		/// </summary>
		string wizardDir;
		/// <summary>
		/// The CSharpProjectItems folder of the copy
		/// </summary>
		string itemsDir;

		/// <summary>
		/// Copies the stand-in's folders and writes the two template files
		/// </summary>
		public CreateTemplateTests()
		{
			workDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			installDir = Path.Combine(workDir, "vs2003");
			string stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/vs2003"));
			foreach (string dir in Directory.GetDirectories(stubs, "*", SearchOption.AllDirectories))
				Directory.CreateDirectory(installDir + dir.Substring(stubs.Length));
			itemsDir = Path.Combine(installDir, "VC#/CSharpProjectItems");
			wizardDir = Path.Combine(installDir, "VC#/VC#Wizards/TestItem");
			File.WriteAllText(Path.Combine(workDir, "Item.cs"), "code template");
			File.WriteAllText(Path.Combine(workDir, "Item.aspx"), "web form template");
		}

		/// <summary>
		/// Removes the scratch folder
		/// </summary>
		public void Dispose()
		{
			Directory.Delete(workDir, true);
		}

		/// <summary>
		/// Writes a definition file; a null newSubTypeName or webFormTemplate is left out
		/// </summary>
		string WriteDefinition(string projectType, string subType, string newSubTypeName, string defaultFileName, string webFormTemplate)
		{
			string path = Path.Combine(workDir, "definition.xml");
			File.WriteAllText(path, "<NewProjectItemDataSet><TemplateName><Name>TestItem</Name>"
				+ "<ProjectType>" + projectType + "</ProjectType><ProjectSubType>" + subType + "</ProjectSubType>"
				+ (newSubTypeName == null ? String.Empty : "<NewSubTypeName>" + newSubTypeName + "</NewSubTypeName>")
				+ "<ImageType>Class</ImageType></TemplateName><NewProjectItemTemplate>"
				+ "<DefaultFileName>" + defaultFileName + "</DefaultFileName>"
				+ "<ShortDescription>Short text</ShortDescription><LongDescription>Long text</LongDescription>"
				+ "<CodeFileTemplatePath>" + Path.Combine(workDir, "Item.cs") + "</CodeFileTemplatePath>"
				+ (webFormTemplate == null ? String.Empty : "<WebFormTemplatePath>" + Path.Combine(workDir, webFormTemplate) + "</WebFormTemplatePath>")
				+ "</NewProjectItemTemplate></NewProjectItemDataSet>");
			return path;
		}

		/// <summary>
		/// Starts the program as a user does and returns what it printed
		/// </summary>
		static string Run(string input, params string[] args)
		{
			TextWriter oldOut = Console.Out;
			TextReader oldIn = Console.In;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			Console.SetIn(new StringReader(input));
			try
			{
				typeof(CreateTemplate).Assembly.EntryPoint.Invoke(null, new object[] { args });
			}
			finally
			{
				Console.SetOut(oldOut);
				Console.SetIn(oldIn);
			}
			return output.ToString();
		}

		[Fact]
		public void HelpIsPrintedForNoArgumentsAndQuestionMark()
		{
			Assert.Contains("Usage: NewItemTemplateInstaller <definition file>", Run(String.Empty));
			Assert.Contains("Usage: NewItemTemplateInstaller <definition file>", Run(String.Empty, "/?"));
		}

		[Fact]
		public void SingleFileItemIsInstalledAndReplacedBySecondInstall()
		{
			string definition = WriteDefinition("LocalProjectItems", "Code", null, "Item.cs", null);
			Assert.Contains("successful", Run(String.Empty, definition, installDir, "/s"));

			Assert.Contains("WIZARD_NAME = TestItem", File.ReadAllText(Path.Combine(itemsDir, "TestItem.vsz")));
			string typeVsdir = File.ReadAllText(Path.Combine(itemsDir, "LocalProjectItems/TestItem.vsdir"));
			string subTypeVsdir = File.ReadAllText(Path.Combine(itemsDir, "LocalProjectItems/Code/TestItem.vsdir"));
			Assert.StartsWith("..\\TestItem.vsz|", typeVsdir);
			Assert.StartsWith("..\\..\\TestItem.vsz|", subTypeVsdir);
			Assert.Equal(typeVsdir, subTypeVsdir.Substring(3));
			Assert.Contains("|Short text|10|Long text|", typeVsdir);
			Assert.Contains("|4515|0|Item.cs", typeVsdir);
			Assert.False(File.Exists(Path.Combine(itemsDir, "WebProjectItems/Code/TestItem.vsdir")));
			string script = File.ReadAllText(Path.Combine(wizardDir, "Scripts/1033/default.js"));
			Assert.Contains("ITEM_NAME", script);
			Assert.DoesNotContain("$", script);
			Assert.Equal("Item.cs\n", File.ReadAllText(Path.Combine(wizardDir, "Templates/1033/templates.inf")).Replace("\r", String.Empty));

			// Without /s the program waits for Enter, and replaces the read-only copy it left.
			string copy = Path.Combine(wizardDir, "Templates/1033/Item.cs");
			File.SetAttributes(copy, FileAttributes.ReadOnly);
			File.WriteAllText(Path.Combine(workDir, "Item.cs"), "new code template");
			Assert.Contains("Press \"Enter\" to continue", Run("\n", definition, installDir));
			Assert.Equal("new code template", File.ReadAllText(copy));
		}

		[Theory]
		[InlineData("Foo.cs")]
		[InlineData("Foo.aspx")]
		[InlineData("Foo")]
		public void WebFormItemIsInstalledForBothTypesWithBothTemplates(string defaultFileName)
		{
			string definition = WriteDefinition("both", "new", null, defaultFileName, "Item.aspx");
			string output = Run(String.Empty, definition, installDir, "/s");

			Assert.Contains("no name was provided. Defaulting to \"Code\"", output);
			Assert.True(File.Exists(Path.Combine(itemsDir, "LocalProjectItems/Code/TestItem.vsdir")));
			Assert.True(File.Exists(Path.Combine(itemsDir, "WebProjectItems/Code/TestItem.vsdir")));
			string script = File.ReadAllText(Path.Combine(wizardDir, "Scripts/1033/default.js"));
			Assert.Contains("var webFormName = \"Foo.aspx\";", script);
			Assert.Equal("web form template", File.ReadAllText(Path.Combine(wizardDir, "Templates/1033/Item.aspx")));
			Assert.Equal("Item.cs\nItem.aspx\n", File.ReadAllText(Path.Combine(wizardDir, "Templates/1033/templates.inf")).Replace("\r", String.Empty));
		}

		[Fact]
		public void MissingDefinitionFileOrInstallFolderWritesNothing()
		{
			int entries = Directory.GetFileSystemEntries(installDir, "*", SearchOption.AllDirectories).Length;
			Assert.Contains("Unable to locate template file at: " + Path.Combine(workDir, "missing.xml"),
				Run(String.Empty, Path.Combine(workDir, "missing.xml"), installDir, "/s"));
			string definition = WriteDefinition("LocalProjectItems", "Code", null, "Item.cs", null);
			Assert.Contains("Unable to locate VS.NET 2003 install directory at: " + Path.Combine(workDir, "missing"),
				Run(String.Empty, definition, Path.Combine(workDir, "missing"), "/s"));
			Assert.Equal(entries, Directory.GetFileSystemEntries(installDir, "*", SearchOption.AllDirectories).Length);
		}
	}
}
