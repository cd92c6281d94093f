/*
 * Holds a request Body with a string success callback and an optional string error callback, all
 * read-only; unlike HttpPacket it keeps no name or URL and does no encryption.
 */
using UnityEngine;
using System;

public class HttpPacket2
{
    private Body _body;
    private Action<string> _handler;
    private Action<string> _errorHandler;

    public HttpPacket2 (Body body, Action<string> handler, Action<string> errorHandler = null)
    {
        _body = body;
        _handler = handler;
        _errorHandler = errorHandler;
    }

    public Body body
    {
        get
        {
            return _body;
        }
    }

    public Action<string> handler
    {
        get
        {
            return _handler;
        }
    }

    public Action<string> errorHandler
    {
        get
        {
            return _errorHandler;
        }
    }
}
