/*
 * Contract for a script-language plugin: it supplies default graph code and a syntax stream, runs
 * scripts against a graph, reports errors, and builds graph runtimes from code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Flexivert.Runtime;
using Flexivert.UI;

namespace Flexivert.Plugins
{
    public interface IScriptLanguage : IFlexivertPlugin
    {
        String DefaultGraphCode { get;}
        List<ScriptError> GetLastErrors();
        Stream GetSyntaxStream();
        bool Execute(String script, Graph graph, IFlexivertApplication app);
        IGraphRuntime CreateGraphRuntime(String code);
    }
}
