/// <summary>
/// The legacy client that HttpPacket encrypts its packets for (HttpRequestTool2 replaced it); only its
/// key is left. Nothing sends an HttpPacket.
/// </summary>
public class HttpRequestTool
{
    public static readonly string EncryptKey = @"YOUR_HTTP_ENCRYPT_KEY";
    private static byte[] _EncryptKeyBytes = null;
    public static byte[] EncryptKeyBytes
    {
        get
        {
            if (_EncryptKeyBytes == null)
            {
                _EncryptKeyBytes = System.Text.Encoding.UTF8.GetBytes(HttpRequestTool.EncryptKey);
            }
            return _EncryptKeyBytes;
        }
    }
}
