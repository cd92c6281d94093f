using System;

namespace WebSocketSharp
{
  /// <summary>
  /// Represents the event data for the <see cref="WebSocket.OnError"/> event.
  /// </summary>
  public class ErrorEventArgs : EventArgs
  {
    #region Private Fields

    private string _message;

    #endregion

    #region Internal Constructors

    /// <summary>
    /// Stores the message as given, with no null check, so Message can be null.
    /// </summary>
    internal ErrorEventArgs (string message)
    {
      _message = message;
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets the error message.
    /// </summary>
    /// <value>
    /// A <see cref="string"/> that represents the error message.
    /// </value>
    public string Message {
      get {
        return _message;
      }
    }
    #endregion
  }
}
