/*
 * Contract for script code that runs against a graph and application.
 */
using Flexivert.UI;

namespace Flexivert.Runtime
{
    public interface IGraphScript
    {
        void Execute(Graph graph, IFlexivertApplication app);
    }
}
