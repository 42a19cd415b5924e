/*
 * Shows the compile errors of one script form in a dockable list and lets the user jump to each
 * one. SetErrors fills the rows and watches that form's FormClosed event, so closing the form
 * empties the list. The double-click handler reads line and column back from a row's text to place
 * the form's caret. The form field ties these steps together, and resizing stretches the
 * description column.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime;
using System.Windows.Forms;
using AIMS.Libraries.Forms.Docking;
using AIMS.Libraries.CodeEditor.Syntax;
using Flexivert.Runtime;

namespace Flexivert
{
    /// <summary>
    /// A dockable pane listing the compile errors of one ScriptForm at a time. Double-clicking a
    /// row moves that form's caret to the error.
    /// </summary>
    internal class ErrorList : DockableWindow
    {
        /// <summary>
        /// The form whose errors are listed. It is null before the first SetErrors call and after
        /// that form closes.
        /// </summary>
        private ScriptForm form;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListView lstErrors;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ImageList imglst;

        public ErrorList()
        {
            InitializeComponent();
        }

        public void SetErrors(List<ScriptError> value, ScriptForm document)
        {
            lstErrors.Items.Clear();

            // Unhook the previous form so that its closing no longer clears the list.
            if (form != null)
                form.FormClosed -= new FormClosedEventHandler(form_FormClosed);

            form = document;

            // document must not be null. Closing it empties the list and drops the reference.
            form.FormClosed += new FormClosedEventHandler(form_FormClosed);

            // With three errors the tab reads "Error List (3)", and ClearErrors later restores the
            // plain title.
            TabText = "Error List" + " (" + value.Count + ")";

            for (int i = 0; i < value.Count; i++)
            {
                // The item's own text, subitem 0, stays empty, so the first column shows only the
                // icon.
                ListViewItem item = new ListViewItem();
                // The key matches a name given to an image of imglst in InitializeComponent.
                item.ImageKey = "error";
                // Subitems are: 1 the 1-based index, 2 the message, 3 the line, 4 the column. The
                // double-click handler parses 3 and 4 back from their text, so this order must
                // stay in step with it.
                item.SubItems.Add((i + 1).ToString());
                item.SubItems.Add(value[i].Message);
                item.SubItems.Add(value[i].Line.ToString());
                item.SubItems.Add(value[i].Column.ToString());
                lstErrors.Items.Add(item);
            }
        }

        public void ClearErrors()
        {
            lstErrors.Items.Clear();
            // Text keeps the plain title, so this removes the count from the tab.
            TabText = Text;
        }

        private void lstErrors_DoubleClick(object sender, EventArgs e)
        {
            // A parse failure, or a click after the form has closed and form is null, is caught,
            // and the click then has no effect.
            try
            {
                if (lstErrors.SelectedItems.Count > 0)
                {
                    // TextPoint takes the column first and then the line, each made zero-based by
                    // subtracting one.
                    TextPoint tpoint = new TextPoint(int.Parse(lstErrors.SelectedItems[0].SubItems[4].Text) - 1,
                    int.Parse(lstErrors.SelectedItems[0].SubItems[3].Text) - 1);
                    // Scrolling first keeps the new caret position visible.
                    form.Editor.ScrollIntoView(tpoint);
                    form.Editor.Caret.SetPos(tpoint);
                    // Making the form its pane's active content brings its tab forward before it
                    // takes focus.
                    form.Pane.ActiveContent = form;
                    form.Activate();
                    form.Focus();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// After this runs, form is null, so a later double-click fails inside the try and does
        /// nothing.
        /// </summary>
        void form_FormClosed(object sender, EventArgs args)
        {
            this.ClearErrors();
            form = null;
        }

        /// <summary>
        /// With the designer widths 40 and 30 and widths of 60 for Line and Column, a 610-wide pane
        /// leaves 610 - 40 - 30 - 60 - 60 - 5 = 415.
        /// </summary>
        private void ErrorList_SizeChanged(object sender, EventArgs e)
        {
            // The description column (index 2) takes whatever width the other four columns leave.
            this.lstErrors.Columns[2].Width = this.Width - lstErrors.Columns[0].Width - lstErrors.Columns[1].Width -
                lstErrors.Columns[3].Width - lstErrors.Columns[4].Width - 5;
        }
        
        /// <summary>
        /// Disposing components also frees imglst, which was created inside that container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The order of the columns added here fixes the subitem indices that SetErrors and the
        /// double-click handler rely on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ErrorList));
            this.lstErrors = new System.Windows.Forms.ListView();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.imglst = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // lstErrors
            // 
            this.lstErrors.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lstErrors.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader6});
            this.lstErrors.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstErrors.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lstErrors.FullRowSelect = true;
            this.lstErrors.GridLines = true;
            this.lstErrors.Location = new System.Drawing.Point(0, 0);
            this.lstErrors.MultiSelect = false;
            this.lstErrors.Name = "lstErrors";
            this.lstErrors.ShowGroups = false;
            this.lstErrors.Size = new System.Drawing.Size(610, 394);
            this.lstErrors.SmallImageList = this.imglst;
            this.lstErrors.StateImageList = this.imglst;
            this.lstErrors.TabIndex = 0;
            this.lstErrors.UseCompatibleStateImageBehavior = false;
            this.lstErrors.View = System.Windows.Forms.View.Details;
            this.lstErrors.DoubleClick += new System.EventHandler(this.lstErrors_DoubleClick);
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "";
            this.columnHeader2.Width = 40;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "";
            this.columnHeader3.Width = 30;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Description";
            this.columnHeader4.Width = 407;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Line";
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "Column";
            // 
            // imglst
            // 
            this.imglst.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imglst.ImageStream")));
            this.imglst.TransparentColor = System.Drawing.Color.Magenta;
            this.imglst.Images.SetKeyName(0, "error");
            this.imglst.Images.SetKeyName(1, "warning");
            // 
            // ErrorList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(610, 394);
            this.Controls.Add(this.lstErrors);
            this.DockableAreas = ((AIMS.Libraries.Forms.Docking.DockAreas)(((((AIMS.Libraries.Forms.Docking.DockAreas.Float | AIMS.Libraries.Forms.Docking.DockAreas.DockLeft) 
            | AIMS.Libraries.Forms.Docking.DockAreas.DockRight) 
            | AIMS.Libraries.Forms.Docking.DockAreas.DockTop) 
            | AIMS.Libraries.Forms.Docking.DockAreas.DockBottom)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ErrorList";
            this.TabText = "Error List";
            this.Text = "Error List";
            this.SizeChanged += new System.EventHandler(this.ErrorList_SizeChanged);
            this.ResumeLayout(false);
        }
    }
}
