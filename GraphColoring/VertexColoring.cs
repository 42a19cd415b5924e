/*
 * Colors the vertices of an undirected graph greedily and reports how many colors it used. The
 * toolbar action hands a new VertexColoring to the application, which calls Apply. Apply sorts the
 * vertices by descending InDegree and gives each one the lowest color index that none of its
 * already-colored neighbors holds. It then shows the result one vertex at a time as hues or
 * numeric labels, and returns a report that holds the color count.
 */
using System;
using Flexivert;
using Flexivert.Plugins;
using Flexivert.UI;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace GraphColoring {
	public class VertexColoringAction : IToolbarAction {
		public string DisplayName {
			get { return "Vertex Coloring"; }
		}

		public Image DisplayImage {
			get { return Resources.vc; }
		}

		public ActionCategories Category {
			get { return ActionCategories.Algorithms; }
		}

		public void Perform(IFlexivertApplication app) {
			app.ApplyAlgorithm(new VertexColoring());
		}
	}


	public class VertexColoring : IGraphAlgorithm {
		public string DisplayName {
			get { return "Graph Coloring\\Vertex Coloring"; }
		}

		public GraphTypes Target {
			get { return GraphTypes.Undirected; }
		}

		/// <summary>
		/// Color index k is drawn with hues[k], so at most twelve distinct colors can be shown.
		/// </summary>
		static Color[] hues = { Color.Red, Color.LightGreen, Color.Blue, Color.Orange, Color.Black, Color.Cyan, Color.BlueViolet, Color.Brown, Color.DarkGoldenrod,
						Color.DeepSkyBlue, Color.HotPink, Color.SteelBlue};

		public IGraphReport Apply(Graph g, Flexivert.UI.IGraphContext context) {
			// assign uncolored vertices to int array
			short[] colors = new short[g.VertexCount];
			List<Vertex> nodes = new List<Vertex>();
			short chromaticNumber = 0;

			// -1 marks a vertex as uncolored, so it never matches any tried color, which starts at
			// 0.
			for (int i = 0; i < colors.Length; i++) {
				colors[i] = -1;
			}

			for (int i = 0; i < colors.Length; i++) {
				nodes.Add(g[i]);
			}

			// sort nodes based on node's degree
			nodes.Sort(DegreeComparison);


			// loop through the nodes
			for (int i = 0; i < nodes.Count; i++) {
				// Candidate colors are tried upward from 0 until no neighbor holds the candidate.
				short color = 0;
				while(true) {
					bool cantAssignColor = false;
					// check if current color is being used by the direct neigbors
					for (int j = 0; j < nodes.Count; j++) {
						// colors is indexed by sorted position, the same index as nodes, not by
						// the vertex's index in g.
						if (g[nodes[i], nodes[j]] != null && colors[j] == color) {
							cantAssignColor = true;
							break;
						}
					}
					// can assign color
					if (!cantAssignColor) {
						break;
					}
					// try to set a different color
					color++;
					// new color used, increment chromaticNumber
					if (color > chromaticNumber) {
						chromaticNumber = color;
					}
				}

				colors[i] = color;
			}

			// Converts the highest index into a count: if the highest index is 2, three colors
			// were used.
			chromaticNumber = (short)(chromaticNumber + 1);

			if (chromaticNumber <= hues.Length) {
				for (int i = 0; i < colors.Length; i++) {
					nodes[i].Color = hues[colors[i]];
					context.Redraw();
					context.Pause(1000, true);
				}
			}
			else {
				DialogResult useLabels = MessageBox.Show("Assigned colors are more than the predefined hues. Do you want to use labels instead?", "Graph Coloring", 
					MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				if (useLabels == DialogResult.Yes) {
					for (int i = 0; i < colors.Length; i++) {
						// Labels are 1-based, so color index 0 shows as "1".
						nodes[i].Label = (colors[i] + 1).ToString();
						context.Redraw();
						context.Pause(1000, true);
					}
				}
			}

			return new VertexColoringReport(g, chromaticNumber);
		}

		/// <summary>
		/// Ranks higher InDegree first, so Sort orders the vertices from highest to lowest
		/// InDegree.
		/// </summary>
		int DegreeComparison(Vertex v1, Vertex v2) {
			if (v1.InDegree < v2.InDegree)
				return 1;

			if (v1.InDegree > v2.InDegree)
				return -1;

			return 0;
		}
	}

	#region Reporting

	/// <summary>
	/// Exposes the color count as a read-only property in the Misc category.
	/// </summary>
	class VertexColoringReport : BasicGraphReport {
		int cn;

		public VertexColoringReport(Graph g, int c) 
			: base(g) {
			cn = c;
		}

		[Category("Misc"), Description("The minimum number of colors that can be assigned, so that adjacent vertices don't share colors")]
		public int ChromaticNumber {
			get { return cn; }
		}
	}

	#endregion
}
