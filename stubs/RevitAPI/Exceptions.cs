// Stand-in of the host's Revit API (RevitAPI.dll): Autodesk.Revit.Exceptions, the exceptions the API throws.
// Plain replacement written for this suite's callers; Revit itself is not rebuilt.
using System;

namespace Autodesk.Revit.Exceptions
{
    /// <summary>Where in the host an exception was raised (file, line, function).</summary>
    public partial class FunctionId
    {
        public FunctionId(string file, int line, string function) { File = file; Line = line; Function = function; }
        public string File { get; }
        public int Line { get; }
        public string Function { get; }
        public override string ToString() => Function;
    }

    public partial class ApplicationException : System.ApplicationException
    {
        public ApplicationException() { }
        public ApplicationException(string message) : base(message) { }
        public ApplicationException(string message, Exception inner) : base(message, inner) { }
        public ApplicationException(FunctionId id, string message) : base(message) { FunctionId = id; }
        public FunctionId FunctionId { get; }
    }

    public partial class ArgumentException : ApplicationException
    {
        public ArgumentException() { }
        public ArgumentException(string message) : base(message) { }
        public ArgumentException(string message, string paramName) : base(message) { ParamName = paramName; }
        public ArgumentException(FunctionId id, string message, string paramName) : base(id, message) { ParamName = paramName; }
        public string ParamName { get; }
    }

    public partial class ArgumentNullException : ArgumentException
    {
        public ArgumentNullException(string paramName) : base("The input argument \"" + paramName + "\" of function is null.", paramName) { }
        public ArgumentNullException(string paramName, string message) : base(message, paramName) { }
        public ArgumentNullException(FunctionId id, string paramName) : base(id, "The input argument \"" + paramName + "\" of function is null.", paramName) { }
    }

    public partial class ArgumentOutOfRangeException : ArgumentException
    {
        public ArgumentOutOfRangeException(string paramName) : base("The input argument \"" + paramName + "\" is out of range.", paramName) { }
        public ArgumentOutOfRangeException(string paramName, string message) : base(message, paramName) { }
        public ArgumentOutOfRangeException(FunctionId id, string message, string paramName) : base(id, message, paramName) { }
    }

    public partial class ArgumentsInconsistentException : ArgumentException
    {
        public ArgumentsInconsistentException(string message) : base(message) { }
    }

    public partial class InvalidOperationException : ApplicationException
    {
        public InvalidOperationException() { }
        public InvalidOperationException(string message) : base(message) { }
        public InvalidOperationException(FunctionId id, string message) : base(id, message) { }
    }

    public partial class ModificationOutsideTransactionException : InvalidOperationException
    {
        public ModificationOutsideTransactionException() : base("Attempt to modify the model outside of transaction.") { }
    }

    public partial class ModificationForbiddenException : InvalidOperationException
    {
        public ModificationForbiddenException(string message) : base(message) { }
    }

    public partial class InvalidObjectException : InvalidOperationException
    {
        public InvalidObjectException(string message) : base(message) { }
    }

    public partial class OperationCanceledException : ApplicationException
    {
        public OperationCanceledException() : base("The user aborted the pick operation.") { }
        public OperationCanceledException(string message) : base(message) { }
        public OperationCanceledException(FunctionId id, string message) : base(id, message) { }
    }

    public partial class InternalException : ApplicationException
    {
        public InternalException(string message) : base(message) { }
        public InternalException(FunctionId id, string message) : base(id, message) { }
    }

    public partial class IOException : ApplicationException
    {
        public IOException(string message) : base(message) { }
        public IOException(FunctionId id, string message) : base(id, message) { }
    }

    public partial class FileAccessException : IOException
    {
        public FileAccessException(string message) : base(message) { }
    }

    public partial class FileNotFoundException : IOException
    {
        public FileNotFoundException(string message) : base(message) { }
        public FileNotFoundException(FunctionId id, string message) : base(id, message) { }
    }
}
