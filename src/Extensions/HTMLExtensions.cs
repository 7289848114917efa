/*
 * Maps a numeric score string to a CSS colour class: below 35 black, then red up to 54, orange up
 * to 79, otherwise green. Unparseable text gives "".
 */
using System.Net.Sockets;

namespace BlazorWebApp.Core.Extensions
{
    public static class HTMLExtensions
    {
        public static string GetCSSPercentageClass(string percent)
        {
            int score;
            if (!int.TryParse(percent, out score))
            {
                return "";
            }

            return score switch
            {
                < 35 => "black",
                < 55 => "red",
                < 80 => "orange",
                _ => "green"
            };
        }
    }
}
