/*
 * Converts text to and from Base64 over its UTF-8 bytes, so DecodeText reverses EncodeText.
 * Convert.FromBase64String throws FormatException when the input is not valid Base64.
 */
namespace BlazorWebApp.Core.Extensions
{
    public static class CryptographyExtensions
    {
        public static string EncodeText(string serverName)
        {
            byte[] serverNameBytes = System.Text.Encoding.UTF8.GetBytes(serverName);
            return Convert.ToBase64String(serverNameBytes);
        }

        public static string DecodeText(string encodedServername)
        {
            byte[] serverNameBytes = Convert.FromBase64String(encodedServername);
            return System.Text.Encoding.UTF8.GetString(serverNameBytes);
        }
    }
}
