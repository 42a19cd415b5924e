/*
 * Reads and writes graphs as GraphML XML with GraphLab-style key declarations, so a Flexivert
 * graph can be saved to that format and loaded back. Save builds the whole document as one string:
 * VertexString and EdgeString produce the node and edge elements, and GetKeyString and
 * GetDataString produce the key and data elements. That string is parsed into an XmlDocument and
 * then written to disk. Load walks the children of the first graph element in document order,
 * creating the graph from the g_directed data and then adding vertices and edges. Edges refer to
 * vertices by position, which Save records through a map from vertex UniqueId to index.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Xml;

using Flexivert;
using Flexivert.Plugins;
using Flexivert.UI;
using Flexivert.Utils;

namespace GraphLab
{
	/// <summary>
	/// The plugin manager must be set before Load runs, because Load asks it for the graph factory.
	/// </summary>
	public class GraphLabGML : IGraphStorageManager, IFlexivertPlugin
	{
private byte[] fvpSignature = {(byte)'F', (byte)'V', (byte)'G', 0x00, 0x03, 0x00};

private IFVPluginManager pluginManager;
public IFVPluginManager PluginManager
{
	set { pluginManager = value; }
}


public string DisplayName
{
	get { return "GraphLab GML"; }
}

public string Extension
{
	get { return "xml"; }
}


/// <summary>
/// Importer and Exporter both return true, so the format is offered for both reading and writing.
/// </summary>
public bool Importer
{
	get { return true; }
}

public bool Exporter
{
	get { return true; }
}


/// <summary>
/// Returns true whenever it finishes; malformed XML or file errors surface as exceptions from
/// XmlDocument instead.
/// </summary>
public bool Save(Graph graph, string fileName)
{
	XmlDocument doc = new XmlDocument();
	
	// Save the nodes and edges. 
	string nodeData = "";
	string edgeData="";
	
	// Maps each vertex UniqueId to its loop index, which is also the node id written out.
	// EdgeString uses it to name endpoints by index, and Load relies on nodes appearing in this
	// same order.
	Dictionary<uint, int> indexMap = new Dictionary<uint, int>();

	for (int i=0; i < graph.VertexCount; i++) {
		Vertex vert = graph[i];
		nodeData += VertexString(i, vert);
		indexMap[vert.UniqueId] = i;
	}
			
	// Edge ids count from 0 in the order GetAllEdges returns.
	int edgeIx = 0;
	foreach (Edge edge in graph.GetAllEdges()) {
		edgeData += EdgeString(edgeIx, edge, indexMap);
		edgeIx++;
	}
	
	// Passing the concatenated text through LoadXml checks that it is well-formed before anything
	// is written. The graph id and g_label both use gctr, so the first save in a run yields FVG0
	// and the next FVG1.
	doc.LoadXml(@"<?xml version=""1.0"" encoding=""UTF-8""?>
<!DOCTYPE graphml SYSTEM ""graphml.dtd"">
<graphml xmlns=""http://graphml.graphdrawing.org/xmlns""
    xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance""
    xsi:schemaLocation=""http://graphml.graphdrawing.org/xmlns http://graphml.graphdrawing.org/xmlns/1.0/graphml.xsd"">
" +
GetKeyString("g_Font", "Font", "java.awt.Font") +
GetKeyString("g_directed", "directed", "java.lang.String") +
GetKeyString("g_Zoom", "Zoom", "graphlab.platform.lang.ArrayX") +
GetKeyString("g_Is Edges Curved", "Is Edges Curved", "java.lang.Boolean") +
GetKeyString("g_label", "label", "java.lang.String") +
GetKeyString("g_Show Vertex Labels", "Show Vertex Labels", "java.lang.Boolean") +
GetKeyString("g_Show Edge Labels", "Show Edge Labels", "java.lang.Boolean") +

GetKeyString("n_Shape", "Shape", "graphlab.graph.old.GShape") +
GetKeyString("n_Mark", "Mark", "java.lang.Boolean") +
GetKeyString("n_Border", "Border", "graphlab.graph.old.GStroke") +
GetKeyString("n_Label Location", "Label Location", "graphlab.graph.graph.GraphPoint") +
GetKeyString("n_Location", "Location", "graphlab.graph.graph.GraphPoint") +
GetKeyString("n_Selected", "Selected", "java.lang.Boolean") +
GetKeyString("n_Label", "Label", "java.lang.String") +
GetKeyString("n_Color", "Color", "java.lang.Integer") +
GetKeyString("n_Size", "Size", "graphlab.graph.graph.GraphPoint") +

GetKeyString("e_Show Weight", "Show Weight", "java.lang.Boolean") +
GetKeyString("e_Mark", "Mark", "java.lang.Boolean") +
GetKeyString("e_Weight", "Weight", "java.lang.Integer") +
GetKeyString("e_Stroke", "Stroke", "graphlab.graph.old.GStroke") +
GetKeyString("e_Arrow", "Arrow", "graphlab.graph.old.PolygonArrow") +
GetKeyString("e_Label Location", "Label Location", "graphlab.graph.graph.GraphPoint") +
GetKeyString("e_Label", "Label", "java.lang.String") +
GetKeyString("e_Curve Control Point", "Curve Control Point", "graphlab.graph.graph.GraphPoint") +
GetKeyString("e_Color", "Color", "java.lang.Integer") +

@"<graph id=""FVG" + gctr + @""" edgedefault=""" + 
(graph.Type == GraphTypes.Directed ? "directed" : "undirected") + @""" >
" +
GetDataString("g_Font", "java.awt.Font[family=Arial,name=Arial,style=plain,size=11]") +
GetDataString("g_directed", (graph.Type == GraphTypes.Directed).ToString().ToLower()) +
GetDataString("g_Zoom", "java.lang.String #$%# 75% #$%# java.lang.String #$%# 50% #$%# java.lang.String #$%# 200% #$%# java.lang.String #$%# 400% #$%# java.lang.String #$%# 100% #$%# java.lang.String #$%# 10% #$%# java.lang.String #$%# 150% #$%# java.lang.String #$%# 25% #$%# java.lang.String #$%# 100%") +
GetDataString("g_Is Edges Curved", "true") +
GetDataString("g_label", "FVG" + gctr) +
GetDataString("g_Show Vertex Labels", graph.VertexLabels.ToString().ToLower()) +
GetDataString("g_Show Edge Labels", graph.EdgeLabels.ToString().ToLower()) +
nodeData + edgeData +
@"</graph>
</graphml>");

	doc.Save(fileName);

	// The counter is only incremented after doc.Save returns, so a save that throws does not use
	// up a number.
	gctr++;
	
	return true;
}

/// <summary>
/// Shared by all instances for the life of the process; Load never reads it back.
/// </summary>
static int gctr;

public Graph Load(string fileName)
{
	// Stays null until the g_directed data element is reached, so that element must come before
	// g_label, the label flags, and every node and edge.
	Graph graph = null;
		
	XmlDocument doc = new XmlDocument();
	// With no resolver set, external resources referenced by the document are not fetched.
	doc.XmlResolver = null;
	System.IO.StreamReader sr = new System.IO.StreamReader(fileName);
	string data = sr.ReadToEnd();
	sr.Close();
	
	// Only these two exact DOCTYPE spellings are removed; any other DOCTYPE text is left for
	// LoadXml.
	data = data.Replace("<!DOCTYPE graphml SYSTEM \"graphml.dtd\"[]>", "");
	data = data.Replace("<!DOCTYPE graphml SYSTEM \"graphml.dtd\">", "");
	
	doc.LoadXml(data);
	
	XmlElement graphml = doc.DocumentElement;
	
	// Only the first graph element is read.
	XmlNode gnode = graphml.GetElementsByTagName("graph")[0];
	
	foreach (XmlNode n in gnode.ChildNodes) {
		// Element names are lower-cased before comparing, but key values must match exactly;
		// unrecognised keys are skipped.
		if (n.Name.ToLower() == "data") {
			string key = n.Attributes["key"].Value;
			
			if (key == "g_directed") {
				IGraphFactory gf = pluginManager.CreateGraphFactory();
				// Any text other than true, in any letter case, yields an undirected graph.
				graph = (n.FirstChild.Value.ToLower() == "true" ? 
					(Graph) new DirectedGraph(gf) : 
					(Graph) new UndirectedGraph(gf));
			} else
			if (key == "g_label") {
				graph.Description = n.FirstChild.Value;
			} else
			if (key == "g_Show Vertex Labels") {
				graph.VertexLabels = Boolean.Parse(n.FirstChild.Value);
			} else
			if (key == "g_Show Edge Labels") {
				graph.EdgeLabels = Boolean.Parse(n.FirstChild.Value);
			}
		} else
		if (n.Name.ToLower() == "node") {
			// Starts at (0,0), so a node without n_Location stays at the origin.
			UIVertex vrt = new UIVertex(0, 0);
			foreach (XmlNode nn in n.ChildNodes) {
				string key = nn.Attributes["key"].Value;
				if (key == "n_Mark") {
					vrt.Marked = Boolean.Parse(nn.FirstChild.Value);
				} else if (key == "n_Label Location") {
					// Values are stored as "x, y"; the invariant culture keeps the dot as the
					// decimal separator whatever the machine locale.
					string[] loc = nn.FirstChild.Value.Split(',');
					vrt.LabelOffsetX = Single.Parse(loc[0].Trim(), CultureInfo.InvariantCulture);
					vrt.LabelOffsetY = Single.Parse(loc[1].Trim(), CultureInfo.InvariantCulture);
				} else if (key == "n_Location") {
					string[] loc = nn.FirstChild.Value.Split(',');
					vrt.X = Single.Parse(loc[0].Trim(), CultureInfo.InvariantCulture);
					vrt.Y = Single.Parse(loc[1].Trim(), CultureInfo.InvariantCulture);
				} else if (key == "n_Label") {
					// An empty n_Label element has no text child, so the label keeps its default.
					if (nn.FirstChild != null) vrt.Label = nn.FirstChild.Value;
				} else if (key == "n_Color") {
					// A nonzero value goes to GetColor, the same lookup Save uses when it writes
					// palette indices.
					int colval = Int32.Parse(nn.FirstChild.Value.Trim());
					// Java color 0 means the default vertex color
					if (colval == 0) 
						vrt.Color = GraphLabUtils.DefaultVertexColor;
					else
						vrt.Color = GraphLabUtils.GetColor(colval);
				} else if (key == "n_Size") {
					// Only the first of the two size components is read and then halved, mirroring
					// Save, which writes Size*2 twice; "16, 16" gives a size of 8.
					vrt.Size = Single.Parse(nn.FirstChild.Value.Split(',')[0], CultureInfo.InvariantCulture) / 2;
				}
			}
			// The vertex's position in the graph becomes the index that later edge source and
			// target attributes refer to.
			graph.AddVertex(vrt);
		} else if (n.Name.ToLower() == "edge") {
			// source and target are vertex indices, so every node must be loaded before any edge
			// that uses it.
			UIEdge edge = new UIEdge(graph[Int32.Parse(n.Attributes["source"].Value)],
				graph[Int32.Parse(n.Attributes["target"].Value)]);
			bool showWeight=false;
			float weight=0;
			// These values are gathered across all child elements and combined afterwards, because
			// e_Show Weight may come after e_Label or e_Weight.
			string label="";
			
			foreach (XmlNode nn in n.ChildNodes) {
				string key = nn.Attributes["key"].Value;
				if (key == "e_Mark") {
					edge.Marked = Boolean.Parse(nn.FirstChild.Value);
				} else if (key == "e_Label Location") {
					string[] loc = nn.FirstChild.Value.Split(',');
					edge.LabelOffsetX = Single.Parse(loc[0].Trim(), CultureInfo.InvariantCulture);
					edge.LabelOffsetY = Single.Parse(loc[1].Trim(), CultureInfo.InvariantCulture);
				} else 	
				if (key == "e_Label") {
					if (nn.FirstChild != null) label = nn.FirstChild.Value;
				} else if (key == "e_Weight") {
					weight = Single.Parse(nn.FirstChild.Value, CultureInfo.InvariantCulture);
				} else if (key == "e_Show Weight") {
					showWeight = Boolean.Parse(nn.FirstChild.Value);
				} else if (key == "e_Curve Control Point") {
					string[] loc = nn.FirstChild.Value.Split(',');
					PointF pt = new PointF(Single.Parse(loc[0].Trim(), CultureInfo.InvariantCulture),
						Single.Parse(loc[1].Trim(), CultureInfo.InvariantCulture));
					// The file stores the control point relative to the midpoint of the endpoints,
					// and adding the midpoint makes it absolute. For example, source (0,0), target
					// (10,0) and a stored value of (0,5) give (5,5).
					pt.X = (edge.first.X+edge.second.X)/2+pt.X;
					pt.Y = (edge.first.Y+edge.second.Y)/2+pt.Y;
					UIVertex src = (UIVertex) edge.first, targ = (UIVertex) edge.second;
					// CurveControlPoint becomes the distance from the target to the point, as a
					// fraction of the edge length; in the example, 7.07/10 gives about 0.707.
					float d1 = (float)Math.Sqrt(Math.Pow(targ.X-pt.X, 2)+Math.Pow(targ.Y-pt.Y, 2));
					float d2 = (float)Math.Sqrt(Math.Pow(src.X-targ.X, 2) + Math.Pow(src.Y-targ.Y, 2));
					edge.CurveControlPoint = d1/d2;
					// CurveAngle is the difference between the angle FVMath.Angle gives from the
					// target to the control point and the angle from the target to the source.
					float a1 = FVMath.Angle(targ.X, targ.Y, src.X, src.Y);
					float a2 = FVMath.Angle(targ.X, targ.Y, pt.X, pt.Y);
					edge.CurveAngle = a2-a1;
				}
			}
			// When the weight is shown, its text replaces the label; this ToString uses the
			// current culture.
			if (showWeight) edge.Label = weight.ToString();
			else edge.Label = label;
			graph.AddEdge(edge);			
		}
	}
	
	return graph;
}

/// <summary>
/// The first letter of the id picks what the key applies to: n gives node, e gives edge, and
/// anything else gives graph, so "g_Font" yields for="graph".
/// </summary>
private string GetKeyString(string id, string name, string type)
{
	string fr = "graph";
	
	switch (id[0]) {
	case 'n':
		fr = "node";
		break;
	case 'e':
		fr = "edge";
		break;
	}
	
	return "<key id=\"" + id + "\" for=\"" + fr + "\" attr.name=\"" + name + 
		"\" attr.type=\"" + type + "\" />\r\n";
}

/// <summary>
/// value is inserted without escaping, so callers escape free text first, as the label fields do.
/// </summary>
private string GetDataString(string key, string value)
{
	return "<data key=\"" + key + "\">" + 
		value + "</data>\r\n";
}

private string VertexString(int ix, Vertex vert)
{
	UIVertex vrt = (UIVertex) vert;
	// col starts as the Java RGB form of the default color and is replaced below by a palette
	// index or a raw ARGB value.
	int col = GraphLabUtils.ToJavaRGB(GraphLabUtils.DefaultVertexColor);
	string s = "<node id=\"" + ix + "\">\r\n";

	bool metColor = false;
	// Indices 1 to 19 are tried in order and the first one whose GetColor equals the vertex color
	// is written, so Load can map it back through GetColor.
	for (int i=1; i < 20; i++) {
		if (vert.Color.Equals(GraphLabUtils.GetColor(i))) {
			metColor = true;
			col = i;
			break;
		}
	}
	
	// Only a color that is neither in that palette nor the default is written as ARGB.
	if (!vert.Color.Equals(GraphLabUtils.DefaultVertexColor) && !metColor) {
		col = vert.Color.ToArgb();
	}
	
	s += GetDataString("n_Shape", "Oval");
	s += "<data key=\"n_Mark\">" + vrt.Marked.ToString().ToLower() + "</data>";
	s += "<data key=\"n_Border\">simple</data>";
	s += "<data key=\"n_Label Location\">" + vrt.LabelOffsetX.ToString(CultureInfo.InvariantCulture) + ", " + vrt.LabelOffsetY.ToString(CultureInfo.InvariantCulture) + "</data>";
	s += "<data key=\"n_Location\">" + vrt.X.ToString(CultureInfo.InvariantCulture) + ", " + vrt.Y.ToString(CultureInfo.InvariantCulture) + "</data>";
	s += "<data key=\"n_Selected\">" + vrt.Selected.ToString().ToLower() + "</data>";
	// Escape stops characters such as < and & in the label from breaking the parse in Save.
	s += "<data key=\"n_Label\">" + System.Security.SecurityElement.Escape(vrt.Label) + "</data>";
	s += "<data key=\"n_Color\">" + col + "</data>";
	s += "<data key=\"n_Size\">" + (vrt.Size*2).ToString(CultureInfo.InvariantCulture) + ", " + (vrt.Size*2).ToString(CultureInfo.InvariantCulture) + "</data>";
	
	return s + "</node>\r\n";
}

private string EdgeString(int ix, Edge edge, Dictionary<uint, int> indexMap)
{
	UIEdge ed = (UIEdge) edge;
	
	// Endpoints are written as node indices from indexMap, which must contain both vertices of
	// every edge.
	string s = "<edge source=\"" + indexMap[ed.first.UniqueId] + "\" target=\"" + indexMap[ed.second.UniqueId]
		+ "\" id=\"" + ix + "\">\r\n";
		
	// The absolute control point, rebuilt from the stored ratio and angle, is turned into an
	// offset from the edge midpoint, the inverse of what Load does.
	PointF pt = FVMath.CalcControlPoint(ed, ed.CurveAngle, ed.CurveControlPoint);
	pt.X -= (ed.first.X+ed.second.X) / 2;
	pt.Y -= (ed.first.Y+ed.second.Y) / 2;
	
	// Show Weight is written as false, so for files produced here Load takes the edge label from
	// e_Label.
	s += GetDataString("e_Show Weight", "false");
	s += GetDataString("e_Mark", ed.Marked.ToString().ToLower());
	s += GetDataString("e_Weight", "0");
	s += GetDataString("e_Stroke", "solid");
	s += GetDataString("e_Arrow", "Default");
	s += GetDataString("e_Label Location", ed.LabelOffsetX.ToString(CultureInfo.InvariantCulture) + ", " + 
		ed.LabelOffsetY.ToString(CultureInfo.InvariantCulture));
	s += GetDataString("e_Label", System.Security.SecurityElement.Escape(ed.Label));
	s += GetDataString("e_Curve Control Point", pt.X.ToString(CultureInfo.InvariantCulture) + ", " + pt.Y.ToString(CultureInfo.InvariantCulture));
	// Edge color is written as 0 for every edge, and Load does not read e_Color.
	s += GetDataString("e_Color", "0");
	
	return s + "</edge>\r\n";
}

/// <summary>
/// Holds whatever string is assigned through Code; nothing else in this class reads it.
/// </summary>
private string macro;
public string Code { 
	get {
		return macro;
	} 
	set { 
		macro = value;
	}
}

}
}
