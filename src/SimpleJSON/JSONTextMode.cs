/*
 * Declares the two JSON text output modes, Compact and Indent.
 */
namespace SimpleJSON
{
    public enum JSONTextMode { Compact, Indent };
}
