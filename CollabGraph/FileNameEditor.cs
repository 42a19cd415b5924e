/*
 * Property-grid editor that opens a modal dialog to pick an .mdf file and turns the choice into a
 * SQL Server connection string. Cancelling returns the previous value unchanged.
 */
using System;

using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;

namespace CollabGraph
{
	class FileNameEditor : UITypeEditor
	{
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			OpenFileDialog dlg = new OpenFileDialog();

			dlg.Title = "Open Sql Data File";
			dlg.Filter = "Sql Data Files|*.mdf";
		
    		DialogResult result = dlg.ShowDialog();

		    if ( result == DialogResult.OK )
		    {
				// The path is quoted and attached to the local SQLEXPRESS user instance with
				// Windows authentication.
				return "Data Source=.\\SQLEXPRESS;AttachDbFilename=\"" + dlg.FileName + "\";Integrated Security=True;User Instance=True";
		    }
		    
		    return value;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal; 
		}

		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return false; 
		}
	}
}
