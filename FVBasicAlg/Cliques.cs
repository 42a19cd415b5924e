/*
 * Finds cliques in an undirected graph by brute force and highlights them. Apply first clears the
 * Marked flag on every UI vertex and edge and picks a clique size. GetCliques then uses IsComplete
 * to collect every vertex subset of that size whose members are all pairwise adjacent, and Apply
 * marks the edges inside each subset it finds. With Order at zero or below, the largest size that
 * yields any clique is used, so only maximum cliques are marked. Vertices are only ever unmarked
 * here.
 */
using System.Collections.Generic;
using Flexivert.UI;
using Flexivert.Plugins;
using Flexivert;
namespace FVBasicAlg
{
    public class Cliques : IGraphAlgorithm
    {
        /// <summary>
        /// Clique size to search for; it starts at zero, and zero or a negative value means "find
        /// the largest size present".
        /// </summary>
        int order;
        #region IFlexivertPlugin Members

        public string DisplayName
        {
            get { return "Find Clique(s)"; }
        }

        public int Order
        {
            get
            {
                return order;
            }
            set
            {
                order = value;
            }
        }
        public GraphTypes Target
        {
            get { return Flexivert.GraphTypes.Undirected; }
        }

        #endregion

        #region IGraphAlgorithm Members

        public IGraphReport Apply(Graph graph, IGraphContext context)
        {
            int i;
            for (i = 0; i < graph.VertexCount; i++)
            {
                if (graph[i] is UIVertex)
                    ((UIVertex)graph[i]).Marked = false;
            }
            foreach (Edge e in graph.GetAllEdges())
            {
                if (e is UIEdge)
                    ((UIEdge)e).Marked = false;
            }
            List<List<Vertex>> resl = new List<List<Vertex>>();
            if (order <= 0)
            {
                // Sizes are tried from n downward, so a triangle plus an isolated vertex tries 4,
                // then stops at 3; a graph with no vertices finds nothing.
                for (int size = graph.VertexCount; size > 0; size--)
                {
                    resl = GetCliques(graph, size);
                    if(resl.Count > 0)
                        break;
                }
            }
            else
            {
                resl = GetCliques(graph, order);
            }
            foreach (List<Vertex> lv in resl)
            {
                for (i = 0; i < lv.Count; i++)
                {
                    // Starting j at i reaches each unordered pair once; the is-check skips pairs
                    // that have no edge.
                    for (int j = i; j < lv.Count; j++)
                    {
                        Edge e = graph[lv[i], lv[j]];
                        if (e is UIEdge)
                            ((UIEdge)e).Marked = true;
                    }
                }
            }
            return new BasicGraphReport(graph);
        }
        /// <summary>
        /// Walks cs-element index subsets in lexicographic order and keeps each one that IsComplete
        /// accepts; it returns an empty list when cs exceeds the vertex count.
        /// </summary>
        private List<List<Vertex>> GetCliques(Graph g, int cs)
        {
            List<List<Vertex>> res = new List<List<Vertex>>();
            if (cs > g.VertexCount)
                return res;
            int[] arr = new int[cs];
            int i;
            for (i = 0; i < cs; i++)
            {
                arr[i] = i;
            }
            // When cs equals n, the starting subset is the only one, so it is checked once and the
            // loop stops.
            bool lastSubset = (cs == g.VertexCount);

            while (true)
            {
                List<Vertex> cv = new List<Vertex>();
                for (i = 0; i < cs; i++)
                {
                    cv.Add(g[arr[i]]);
                }

                if (IsComplete(g, cv))
                {
                    res.Add(cv);
                }
                if (lastSubset)
                    break;

                /*
                 *      Iterating through the vertex subsets:
                 *      
                 *      0, 1, 2, ...  cs-1
                 *      0, 1, 2, ...  cs
                 *      0, 1, 2  ...  cs+1
                  */
                int k = cs - 1;
                // Finds the rightmost index that can still grow and resets the indices after it to
                // consecutive values; for n=5 and cs=3, [0,1,4] becomes [0,2,3].
                while (arr[k] >= g.VertexCount - (cs - k))
                    k--;
                arr[k]++;
                int j = 1;
                for (int l = k + 1; l < cs; l++)
                {
                    arr[l] = arr[k] + j;
                    j++;
                }
                int v = 0;
                for (int l = 0; l < cs - 1; l++)
                {
                    if (arr[l] == (arr[l + 1] - 1))
                        v++;
                }
                // The last subset is the consecutive run that ends at n-1; it sets lastSubset so it
                // is still checked before the loop exits.
                if (v == (cs - 1))
                {
                    if (arr[cs - 1] == (g.VertexCount - 1))
                    {
                        lastSubset = true;
                    }
                }
            }
            return res;
        }
        /// <summary>
        /// Tests every ordered pair of distinct vertices and fails on the first missing edge; a
        /// list with one vertex counts as complete.
        /// </summary>
        private bool IsComplete(Graph g, List<Vertex> verts)
        {
            foreach (Vertex v in verts)
            {
                foreach (Vertex v2 in verts)
                {
                    if (v != v2)
                    {
                        if (g[v, v2] == null)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }
        #endregion
    }
}
