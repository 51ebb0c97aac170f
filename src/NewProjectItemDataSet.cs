using System;
using System.Data;

namespace NewItemTemplateInstaller
{
	/// <summary>
	/// Typed DataSet for a template definition file: one TemplateName and one
	/// NewProjectItemTemplate element under the NewProjectItemDataSet root
	/// </summary>
	public class NewProjectItemDataSet : DataSet
	{
		/// <summary>
		/// The TemplateName table
		/// </summary>
		private TemplateNameDataTable tableTemplateName;
		/// <summary>
		/// The NewProjectItemTemplate table
		/// </summary>
		private NewProjectItemTemplateDataTable tableNewProjectItemTemplate;

		/// <summary>
		/// Creates the DataSet with both of its tables
		/// </summary>
		public NewProjectItemDataSet()
		{
			DataSetName = "NewProjectItemDataSet";
			tableTemplateName = new TemplateNameDataTable();
			Tables.Add(tableTemplateName);
			tableNewProjectItemTemplate = new NewProjectItemTemplateDataTable();
			Tables.Add(tableNewProjectItemTemplate);
		}

		/// <summary>
		/// Name, project type, sub type and image of the template
		/// </summary>
		public TemplateNameDataTable TemplateName
		{
			get
			{
				return tableTemplateName;
			}
		}

		/// <summary>
		/// Default file name, descriptions and template file paths
		/// </summary>
		public NewProjectItemTemplateDataTable NewProjectItemTemplate
		{
			get
			{
				return tableNewProjectItemTemplate;
			}
		}

		/// <summary>
		/// The TemplateName table, with string columns only
		/// </summary>
		public class TemplateNameDataTable : DataTable
		{
			/// <summary>
			/// Creates the table and its columns
			/// </summary>
			public TemplateNameDataTable() : base("TemplateName")
			{
				Columns.Add("Name", typeof(string));
				Columns.Add("ProjectType", typeof(string));
				Columns.Add("ProjectSubType", typeof(string));
				Columns.Add("NewSubTypeName", typeof(string));
				Columns.Add("ImageType", typeof(string));
			}

			/// <summary>
			/// The row at the given index
			/// </summary>
			public TemplateNameRow this[int index]
			{
				get
				{
					return (TemplateNameRow)Rows[index];
				}
			}

			/// <summary>
			/// Makes the rows of this table typed rows
			/// </summary>
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new TemplateNameRow(builder);
			}

			/// <summary>
			/// The type of the rows of this table
			/// </summary>
			protected override Type GetRowType()
			{
				return typeof(TemplateNameRow);
			}
		}

		/// <summary>
		/// A row of the TemplateName table
		/// </summary>
		public class TemplateNameRow : DataRow
		{
			/// <summary>
			/// Creates the row for its table
			/// </summary>
			internal TemplateNameRow(DataRowBuilder builder) : base(builder)
			{
			}

			/// <summary>
			/// Template name: the .vsz, .vsdir and wizard folder names
			/// </summary>
			public string Name
			{
				get
				{
					return (string)this["Name"];
				}
			}

			/// <summary>
			/// LocalProjectItems, WebProjectItems or both
			/// </summary>
			public string ProjectType
			{
				get
				{
					return (string)this["ProjectType"];
				}
			}

			/// <summary>
			/// An existing sub type folder, or "new"
			/// </summary>
			public string ProjectSubType
			{
				get
				{
					return (string)this["ProjectSubType"];
				}
			}

			/// <summary>
			/// Name of a new sub type folder; null when the definition leaves it out
			/// </summary>
			public string NewSubTypeName
			{
				get
				{
					return this["NewSubTypeName"] as string;
				}
			}

			/// <summary>
			/// Name of the image shown for the item
			/// </summary>
			public string ImageType
			{
				get
				{
					return (string)this["ImageType"];
				}
			}
		}

		/// <summary>
		/// The NewProjectItemTemplate table, with string columns only
		/// </summary>
		public class NewProjectItemTemplateDataTable : DataTable
		{
			/// <summary>
			/// Creates the table and its columns
			/// </summary>
			public NewProjectItemTemplateDataTable() : base("NewProjectItemTemplate")
			{
				Columns.Add("DefaultFileName", typeof(string));
				Columns.Add("ShortDescription", typeof(string));
				Columns.Add("LongDescription", typeof(string));
				Columns.Add("CodeFileTemplatePath", typeof(string));
				Columns.Add("WebFormTemplatePath", typeof(string));
			}

			/// <summary>
			/// The row at the given index
			/// </summary>
			public NewProjectItemTemplateRow this[int index]
			{
				get
				{
					return (NewProjectItemTemplateRow)Rows[index];
				}
			}

			/// <summary>
			/// Makes the rows of this table typed rows
			/// </summary>
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new NewProjectItemTemplateRow(builder);
			}

			/// <summary>
			/// The type of the rows of this table
			/// </summary>
			protected override Type GetRowType()
			{
				return typeof(NewProjectItemTemplateRow);
			}
		}

		/// <summary>
		/// A row of the NewProjectItemTemplate table
		/// </summary>
		public class NewProjectItemTemplateRow : DataRow
		{
			/// <summary>
			/// Creates the row for its table
			/// </summary>
			internal NewProjectItemTemplateRow(DataRowBuilder builder) : base(builder)
			{
			}

			/// <summary>
			/// File name the new item gets by default
			/// </summary>
			public string DefaultFileName
			{
				get
				{
					return (string)this["DefaultFileName"];
				}
			}

			/// <summary>
			/// Short description shown in the Add New Item dialog
			/// </summary>
			public string ShortDescription
			{
				get
				{
					return (string)this["ShortDescription"];
				}
			}

			/// <summary>
			/// Long description shown in the Add New Item dialog
			/// </summary>
			public string LongDescription
			{
				get
				{
					return (string)this["LongDescription"];
				}
			}

			/// <summary>
			/// Path of the code template file
			/// </summary>
			public string CodeFileTemplatePath
			{
				get
				{
					return (string)this["CodeFileTemplatePath"];
				}
			}

			/// <summary>
			/// Path of the web form template file, for a web form item
			/// </summary>
			public string WebFormTemplatePath
			{
				get
				{
					return (string)this["WebFormTemplatePath"];
				}
			}

			/// <summary>
			/// True when the definition has no WebFormTemplatePath
			/// </summary>
			public bool IsWebFormTemplatePathNull()
			{
				return IsNull("WebFormTemplatePath");
			}
		}
	}
}
