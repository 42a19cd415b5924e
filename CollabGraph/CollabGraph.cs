using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;
using Flexivert;
using Flexivert.UI;
using Flexivert.Plugins;
using Flexivert.Utils;

namespace CollabGraph
{
	/// <summary>
	/// This class creates a graph representing the collaborations between the authors who wrote the publication stored in our database.
	/// </summary>
	public class CollabGraph : IGraphGenerator, IFlexivertPlugin
	{
		[Browsable(false)]
		public string DisplayName { get { return "Publication Graphs\\Collaboration Graph"; } }
		
		[Editor(typeof(FileNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Description("The connection string for the database containing publication and author information.")]
		public string ConnectionString { get { return connectionString; } set { connectionString = value; } }
		
		[Browsable(false)]
		public GraphTypes Target { get { return GraphTypes.All; } }
		
		private string connectionString = "";

		public bool InsertInto(Graph g, System.Drawing.RectangleF rect)
		{
			// With no database chosen nothing is added and false is returned.
			if (connectionString == "")
			{
				return false;
			}

			// Get a connection to the database.
			SqlConnection conn = new SqlConnection(connectionString);
			// This one connection serves the dialog's Related queries and every query below; each
			// reader must be closed before the next command runs on it.
			conn.Open();

			// Get the authors and let the user select the ones they want to display.
			List<AuthorVertex> avls = GetAuthorVertices(conn);
			AuthorSelect avForm = new AuthorSelect(avls, conn);
			avForm.ShowDialog();

			avls = avForm.GetSelectedAuthors();
			avForm.Dispose();
			
			// Place all of our vertices somewhere.
			float radius = Math.Min(rect.Width, rect.Height) / 2;
			// With 4 authors theta is pi/2, giving points at 0, 90, 180 and 270 degrees. With none
			// the loop never runs.
			float theta = (float)(Math.PI*2) / avls.Count;

			for (int i=0; i < avls.Count; i++)
			{
				// The circle's centre is offset by radius plus 10. For a 400x300 rect at 0,0 the
				// radius is 150 and the first vertex lands at (310, 160).
				avls[i].X = 10 + rect.Left + (radius + radius * FVMath.Cos(i*theta));
				avls[i].Y = 10 + rect.Top + (radius + radius * FVMath.Sin(i*theta));

				g.AddVertex(avls[i]);
			}
			
			// Build the collaboration relationships.
			foreach (AuthorVertex a1 in avls)
			{
				// Each pair of two different authors is queried once, with the later one second.
				for (int j = avls.IndexOf(a1) + 1; j < avls.Count; j++)
				{
					AuthorVertex a2 = avls[j];
					SqlCommand cmd = conn.CreateCommand();
					cmd.CommandType = CommandType.StoredProcedure;
					cmd.CommandText = "GetCollaborations";
					
					cmd.Parameters.Add("@author1", SqlDbType.Int).Value = a1.AuthorId;
					cmd.Parameters.Add("@author2", SqlDbType.Int).Value = a2.AuthorId;
	
					SqlDataReader result = cmd.ExecuteReader();
	
					// The edge label is the number of rows the procedure returns.
					int n = 0;
					while (result.Read())
						n++;
					
					if (n > 0)
					{
						UIEdge edge = new UIEdge(a1, a2);
						edge.Label = n.ToString();
						g.AddEdge(edge);
					}
					
					result.Close();
				}
			}

			conn.Close();
			
			return true;
		}
		
		private List<AuthorVertex> GetAuthorVertices(SqlConnection conn)
		{
			List<AuthorVertex> avl = new List<AuthorVertex>();
			
			SqlCommand cmd = conn.CreateCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "GetAllAuthors";
			
			// Rows must supply an int author_id and a string author_name; the casts fail
			// otherwise.
			SqlDataReader result = cmd.ExecuteReader();
			
			while (result.Read())
			{
				AuthorVertex v = new AuthorVertex();
			
				v.AuthorId = (int)result["author_id"];
				v.AuthorName = (string)result["author_name"];
				
				avl.Add(v);
			}
			
			result.Close();
			
			return avl;
		}
	}
}
