/*
 * Contract for attaching a runtime to a graph and detaching it.
 */
namespace Flexivert.Runtime
{
    public interface IGraphRuntime
    {
        void Attach(Graph graph);
        void Detach();
    }
}
