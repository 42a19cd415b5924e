/*
 * Defines toolbar actions that the host can list and run. Each one supplies a display name, an
 * icon from Images and a category, and its Perform passes the work to the IFlexivertApplication it
 * receives. PrintCurrentDocument is in the Basic category and asks the application to print. The
 * other five are View actions, and each opens one window through ShowWindow.
 */
using System.Collections.Generic;
using Flexivert.Plugins;
using System.Drawing;
using Flexivert;

namespace Flexivert.UI
{
	/// <summary>
	/// Toolbar action in the Basic category that prints the current document.
	/// </summary>
	public class PrintCurrentDocument : IToolbarAction
	{
		#region IToolbarAction Members

		public string DisplayName
		{
			get { return "Print"; }
		}

		public Image DisplayImage
		{
			get
			{
				return Images.Print;
			}
		}

		public ActionCategories Category
		{
			get { return ActionCategories.Basic; }
		}

		/// <summary>
		/// Holds no state; each call goes straight to the application.
		/// </summary>
		public void Perform(IFlexivertApplication app)
		{
			app.PrintDocument();
		}

		#endregion
	}

	public class ViewProperties : IToolbarAction
	{
		#region IToolbarAction Members

		public string DisplayName
		{
			get { return "Properties"; }
		}

		public Image DisplayImage
		{
			get
			{
				return Images.Properties;
			}
		}

		public ActionCategories Category
		{
			get { return ActionCategories.View; }
		}

		/// <summary>
		/// The View actions differ only in their name, their image and the FlexivertWindows value
		/// they pass to ShowWindow, so a new window action follows this same pattern with a new
		/// value.
		/// </summary>
		public void Perform(IFlexivertApplication app)
		{
			app.ShowWindow(FlexivertWindows.PropertyGrid);
		}

		#endregion
	}

	public class ViewErrorList : IToolbarAction
	{
		#region IToolbarAction Members

		public string DisplayName
		{
			get { return "Error List"; }
		}

		public Image DisplayImage
		{
			get
			{
				return Images.ErrorList;
			}
		}

		public ActionCategories Category
		{
			get { return ActionCategories.View; }
		}

		public void Perform(IFlexivertApplication app)
		{
			app.ShowWindow(FlexivertWindows.ErrorList);
		}

		#endregion
	}

	public class ViewQuickScript : IToolbarAction
	{
		#region IToolbarAction Members

		public string DisplayName
		{
			get { return "Quick Script"; }
		}

		public Image DisplayImage
		{
			get
			{
				return Images.Script;
			}
		}

		public ActionCategories Category
		{
			get { return ActionCategories.View; }
		}

		public void Perform(IFlexivertApplication app)
		{
			app.ShowWindow(FlexivertWindows.Scripting);
		}

		#endregion
	}

	/// <summary>
	/// The action labelled "Code" opens FlexivertWindows.Document.
	/// </summary>
	public class ViewGraphCode : IToolbarAction
	{
		#region IToolbarAction Members

		public string DisplayName
		{
			get { return "Code"; }
		}

		public Image DisplayImage
		{
			get
			{
				return Images.CodeWindow;
			}
		}

		public ActionCategories Category
		{
			get { return ActionCategories.View; }
		}

		public void Perform(IFlexivertApplication app)
		{
			app.ShowWindow(FlexivertWindows.Document);
		}

		#endregion
	}

	public class ViewOutput : IToolbarAction
	{
		#region IToolbarAction Members

		public string DisplayName
		{
			get { return "Output"; }
		}

		public Image DisplayImage
		{
			get
			{
				return Images.Output;
			}
		}

		public ActionCategories Category
		{
			get { return ActionCategories.View; }
		}

		public void Perform(IFlexivertApplication app)
		{
			app.ShowWindow(FlexivertWindows.Output);
		}

		#endregion
	}
}
