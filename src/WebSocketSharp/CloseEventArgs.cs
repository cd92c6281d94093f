using System;
using System.Text;

namespace WebSocketSharp
{
    /// <summary>
    /// Represents the event data for the <see cref="WebSocket.OnClose"/> event.
    /// </summary>
    public class CloseEventArgs : EventArgs
    {
        #region Private Fields

        private bool       _clean;
        private ushort     _code;
        private string     _reason;

        #endregion

        #region Internal Constructors

        /// <summary>
        /// The payload is a two-byte big-endian status code followed by a UTF-8 reason, for example
        /// 03 E8 62 79 65 gives code 1000 and reason "bye".
        /// </summary>
        internal CloseEventArgs(PayloadData payload)
        {
            var data = payload.ApplicationData;
            var len = data.Length;
            // With fewer than two bytes no code is present, so 1005 is reported.
            _code = len > 1
                    ? data.SubArray(0, 2).ToUInt16(ByteOrder.Big)
                    : (ushort) 1005;

            _reason = len > 2
                      ? Encoding.UTF8.GetString(data.SubArray(2, len - 2))
                      : String.Empty;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the status code indicating the reason for closure.
        /// </summary>
        /// <value>
        /// A <see cref="UInt16"/> that represents the status code.
        /// </value>
        public ushort Code {
            get { return _code; }
        }

        /// <summary>
        /// Gets the reason for closure.
        /// </summary>
        /// <value>
        /// A <see cref="string"/> that represents the reason for closure.
        /// </value>
        public string Reason {
            get { return _reason; }
        }

        /// <summary>
        /// Gets a value indicating whether the connection has been closed cleanly.
        /// </summary>
        /// <value>
        /// <c>true</c> if the connection has been closed cleanly; otherwise, <c>false</c>.
        /// </value>
        public bool WasClean {
            get { return _clean; }

            // Set only within the library; false until then.
            internal set {
                _clean = value;
            }
        }

        #endregion
    }
}
