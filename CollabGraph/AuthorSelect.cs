/*
 * Lets the user choose which authors to include, from a checked list where every author starts
 * checked. All, None and Invert change the check marks without the database. Related uses the
 * stored connection to also check co-authors of the checked authors, so the connection must stay
 * open while the dialog is shown. After the dialog closes, GetSelectedAuthors returns the checked
 * authors in list order.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Data;

namespace CollabGraph
{
	/// <summary>
	/// This class represents a form that allows the user to select authors from a list.
	/// </summary>
	public partial class AuthorSelect : Form
	{
		/// <summary>
		/// Used only by the Related query; this form never opens or closes it.
		/// </summary>
		private SqlConnection conn;
		
		/// <summary>
		/// Initializes the form.
		/// </summary>
		/// <param name="avl">The list of authors to initially display in the listbox.</param>
		/// <param name="conn">A connection to our database.</param>
		public AuthorSelect(List<AuthorVertex> avl, SqlConnection conn)
		{
			InitializeComponent();

			foreach (AuthorVertex a in avl)
			{
				lstAuthors.Items.Add(a);
			}

			for (int i=0; i < lstAuthors.Items.Count; i++)
				lstAuthors.SetItemChecked(i, true);

			this.conn = conn;
		}

		/// <summary>
		/// Gets the selected authors.
		/// </summary>
		public List<AuthorVertex> GetSelectedAuthors()
		{
			List<AuthorVertex> avl = new List<AuthorVertex>();
			
			foreach (object o in lstAuthors.CheckedItems)
			{
				avl.Add((AuthorVertex)o);
			}
			
			return avl;
		}
		
		private void button1_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void btnAll_Click(object sender, EventArgs e)
		{
			for (int i=0; i < lstAuthors.Items.Count; i++)
				lstAuthors.SetItemChecked(i, true);
		}

		private void btnInvert_Click(object sender, EventArgs e)
		{
			for (int i=0; i < lstAuthors.Items.Count; i++)
				lstAuthors.SetItemChecked(i, !lstAuthors.GetItemChecked(i));
		}

		private void btnNone_Click(object sender, EventArgs e)
		{
			for (int i=0; i < lstAuthors.Items.Count; i++)
				lstAuthors.SetItemChecked(i, false);
		}

		private void btnRelated_Click(object sender, EventArgs e)
		{
			List<int> indices = new List<int>();

			foreach (object o in lstAuthors.CheckedItems)
			{
				AuthorVertex a = (AuthorVertex)o;
				
				// Get the related authors.
				SqlCommand cmd = conn.CreateCommand();
				cmd.CommandType = CommandType.Text;
				// Returns every author who shares at least one publication with @author, including
				// that author, because PA2 can match PA1's own row.
				cmd.CommandText = "SELECT * FROM Author WHERE EXISTS (SELECT * FROM PubAuthors AS PA1, PubAuthors AS PA2 WHERE PA1.author_id = @author AND PA1.pub_id=PA2.pub_id AND PA2.author_id=Author.author_id) ORDER BY author_name";

				cmd.Parameters.Add("@author", SqlDbType.Int).Value = a.AuthorId;
			
				SqlDataReader result = cmd.ExecuteReader();
			
				while (result.Read())
				{
					int id = (int)result["author_id"];
					for (int i=0; i < lstAuthors.Items.Count; i++)
					{
						if (((AuthorVertex)lstAuthors.Items[i]).AuthorId == id)
							indices.Add(i);
					}
				}
				
				// The reader is closed before the next author's query, because a connection
				// without multiple active result sets allows only one open reader.
				result.Close();
			}

			// Checks are applied after the loop so that CheckedItems is not changed while it is
			// being enumerated; a duplicate index simply checks the item again.
			foreach (int index in indices)
			{
				lstAuthors.SetItemChecked(index, true);
			}
		}
	}
}
