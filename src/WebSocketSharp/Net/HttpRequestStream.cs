/*
 * Declares parser states for request line and headers, line-ending progress, and chunked body
 * stages.
 */
namespace WebSocketSharp.Net
{
    enum InputState
    {
        RequestLine,
        Headers,
    }

    enum LineState
    {
        None,
        CR,
        LF
    }

    enum InputChunkState
    {
        None,
        Body,
        BodyFinished,
        Trailer
    }
}
