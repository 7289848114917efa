/*
 * Stateless helpers that pull URL-like tokens out of free text, reduce a URL to its host name, and
 * classify an IP address string by address family. Each method works only on the string passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;

namespace BlazorWebApp.Core.Extensions
{
    public static class InternetExtensions
    {       
        public static List<string> ExtractURLsAndDomains(string data)
        {
            return data.Split("\t\n ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries)
            .Where(s => s.StartsWith("http://") || s.StartsWith("www.") || s.StartsWith("https://") || s.Contains("."))
            .Where(s => !s.EndsWith(".") && !s.StartsWith(".")).ToList();
        }

        public static string ExtractDomainName(string Url)
        {
            var regex = new Regex(@"^((https?|ftp)://)?(www\.)?(?<domain>[^/]+)(/|$)");
            var match = regex.Match(Url);
            if (match.Success)
            {
                string domain = match.Groups["domain"].Value;

                int dotCount = domain.Where(x => x == '.').Count();
                // Strips leading labels until at most two dots remain: "a.b.c.example.com" loses
                // "a", then "b", and stops at "c.example.com". Any port stays in the domain group.
                while (dotCount > 2)
                {
                    domain = domain.Split('.', 2)[1];
                    dotCount = domain.Where(x => x == '.').Count();
                }
                return domain;
            }
            return string.Empty;
        }

        public static string CheckIPAddressV4or6(string ipAddress)
        {
            try
            {
                IPAddress address;
                if (IPAddress.TryParse(ipAddress, out address))
                {
                    switch (address.AddressFamily)
                    {
                        case AddressFamily.InterNetwork:
                            return "IPv4";
                        case AddressFamily.InterNetworkV6:
                            return "IPv6";
                        default:
                            return "Unknown";
                    }
                }
                return "Invalid IP address";
            }
            catch (Exception)
            {
                return "Invalid IP address";
            }
        }
    }
}
