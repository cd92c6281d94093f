/*
 * Bundles one HTTP request's name, URL and body with a callback for the response bytes and an
 * optional string error callback. A null body is stored as an empty array. Serialize encrypts the
 * body with XXTEA under HttpRequestTool.EncryptKeyBytes, and the static Deserialize decrypts
 * response bytes with the same key.
 */
using UnityEngine;
using System;

public class HttpPacket
{
    private string _requestName;
    private string _url;
    //包体数据
    private byte[] _body;
    //处理方法
    private Action<byte[]> _handler;
    //错误处理方法
    private Action<string> _errorHandler;
    private byte[] serializedData;


    public HttpPacket (string requestName, string url, byte[] body, Action<byte[]> handler, Action<string> errorHandler = null)
    {
        _requestName = requestName;
        _url = url;
        if (body != null)
        {
            _body = body;
        } else
        {
            _body = new byte[0];
        }
        _handler = handler;
        _errorHandler = errorHandler;
    }

    public string requestName
    {
        get
        {
            return _requestName;
        }
    }

    public string url
    {
        get
        {
            return _url;
        }
    }

    public byte[] body
    {
        get
        {
            return _body;
        }
    }

    public Action<byte[]> handler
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

    public byte[] Serialize
    {
        get
        {
            // The body is encrypted on the first read and cached, so later changes to the body
            // array are not reflected. An empty body comes back unencrypted as the same empty
            // array.
            if (serializedData == null)
            {
                serializedData = XXTEA.Encrypt(body, HttpRequestTool.EncryptKeyBytes);
            }
            return serializedData;
        }
    }
    public static byte[] Deserialize (byte[] bytes)
    {
        return XXTEA.Decrypt(bytes, HttpRequestTool.EncryptKeyBytes);
    }
}
