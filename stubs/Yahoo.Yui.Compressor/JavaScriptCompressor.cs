// Stand-in for the Yahoo.Yui.Compressor library (YUI Compressor for .NET), which no package
// registry reachable here serves. It holds only the members that ConfToCode calls and
// hands the work to NUglify; a script error throws, as the callers expect.
using System;
using System.Linq;
using NUglify;

namespace Yahoo.Yui.Compressor
{
    public class JavaScriptCompressor
    {
        private readonly string javaScript;

        public JavaScriptCompressor(string javaScript)
        {
            this.javaScript = javaScript;
        }

        public string Compress()
        {
            UglifyResult result = Uglify.Js(javaScript);
            if (result.HasErrors)
            {
                throw new InvalidOperationException(string.Join(Environment.NewLine, result.Errors.Where(e => e.IsError)));
            }
            return result.Code;
        }
    }
}
