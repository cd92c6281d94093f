/*
 * Exception type for this socket client; the constructors pass message and inner exception to
 * Exception, and SendMessage catches it.
 */
using System;

namespace SocketIO
{
    public class SocketIOException : Exception
    {
        public SocketIOException() { }
        public SocketIOException(string message) : base(message) { }
        public SocketIOException(string message, Exception innerException) : base(message, innerException) { }
    }
}
