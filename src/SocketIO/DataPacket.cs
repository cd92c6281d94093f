/*
 * Represents one framed network message: a header with a total length and two command codes,
 * followed by a body encrypted with XXTEA under SocketIOComponent's key. Serialize builds the
 * framed bytes on first read and caches them. Deserialize copies the received bytes, reads the
 * header fields and decrypts the rest into a new packet.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

namespace SocketIO
{
    public class DataPacket
    {
        /// <summary>
        /// Construct a network data packet instance.
        /// </summary>
        public DataPacket(ushort mainCmd, ushort subCmd, byte[] body)
        {
            _mainCmd = mainCmd;
            _subCmd = subCmd;
            if (body != null)
            {
                _body = body;
            }
            else
            {
                // A null body becomes an empty array, so the body property and Serialize never see
                // null.
                _body = new System.Byte[0]; //Nothing.  
            }
        }

        public ushort mainCmd { get { return this._mainCmd; } }
        public ushort subCmd { get { return this._subCmd; } }
        public System.Byte[] body { get { return this._body; } }
        public System.Byte[] Serialize
        {
            get
            {
                // Built once and cached; changes made later to the body array's contents do not
                // reach the returned bytes.
                if (null == serializedData)
                {
                    Byte[] BodyBytes = XXTEA.Encrypt(this.body, SocketIOComponent.EncryptKeyBytes);
                    serializedData = new Byte[BodyBytes.Length + SocketIOComponent.HeadLength];
                    // Bytes 0 and 1 stay zero. The length goes at offset 2, the main command at 4
                    // and the sub command at 6, each as two bytes in the machine's byte order from
                    // BitConverter. The body starts at HeadLength.
                    serializedData[0] = 0;
                    serializedData[1] = 0;
                    // Counts the header plus the encrypted body; e.g. if HeadLength were 8 and the
                    // encrypted body 16 bytes, 24 is stored. The cast keeps only the low 16 bits.
                    UInt16 length = (UInt16)serializedData.Length;
                    BitConverter.GetBytes(length).CopyTo(serializedData, 2);
                    BitConverter.GetBytes(mainCmd).CopyTo(serializedData, 4);
                    BitConverter.GetBytes(subCmd).CopyTo(serializedData, 6);
                    BodyBytes.CopyTo(serializedData, SocketIOComponent.HeadLength);
                }
                return serializedData;
            }
            
        }
        /// <summary>
        /// Deserialize the packet from bytes received.
        /// </summary>
        public static DataPacket Deserialize(byte[] bytes, int length)
        {
            if (length > bytes.Length)
            {
                Debug.LogError(string.Empty);
            }
            // Only the first length bytes are used, so a larger receive buffer can be passed; the
            // copy needs length to be no more than bytes.Length.
            Byte[] DataBytes = new byte[length];
            Array.ConstrainedCopy(bytes, 0, DataBytes, 0, length);
            var data = DataBytes;
            var p_length = BitConverter.ToUInt16(data, 2);
            var packetMainCmd = BitConverter.ToUInt16(data, 4);
            var packetSubCmd = BitConverter.ToUInt16(data, 6);

            // The body is everything after the header; e.g. length 24 with HeadLength 8 leaves a
            // 16-byte body to decrypt.
            Byte[] BodyBytes = new Byte[data.Length - SocketIOComponent.HeadLength];
            Array.ConstrainedCopy(data, SocketIOComponent.HeadLength, BodyBytes, 0, BodyBytes.Length);
            Byte[] decryptedBytes = XXTEA.Decrypt(BodyBytes, SocketIOComponent.EncryptKeyBytes);
            return new DataPacket(packetMainCmd, packetSubCmd, decryptedBytes);
        } 
        ushort _mainCmd;
        ushort _subCmd;
        byte[] _body;
        byte[] serializedData;
    }
}
