/// <summary>
/// The legacy client that HttpPacket encrypts its packets for (HttpRequestTool2 replaced it); only its
/// key is left. Nothing sends an HttpPacket.
/// </summary>
public class HttpRequestTool
{
    public static readonly byte[] EncryptKeyBytes = System.Text.Encoding.UTF8.GetBytes(@"YOUR_HTTP_ENCRYPT_KEY");
}
