/*
 * Tests the library's static string, URL, time and Base64 helpers directly. No test context is
 * needed, so the class doesn't derive from LibraryTestContext.
 */
using BlazorWebApp.Core.Extensions;
using Xunit;

namespace BlazorWebApp.Core.Tests
{
    public class ExtensionsTests
    {
        /// <summary>
        /// Bands from the cases: under 35 is black, 35 to 54 red, 55 to 79 orange, and 80 and up
        /// green. Text that isn't a number gives an empty class.
        /// </summary>
        [Theory]
        [InlineData("34", "black")]
        [InlineData("35", "red")]
        [InlineData("54", "red")]
        [InlineData("55", "orange")]
        [InlineData("79", "orange")]
        [InlineData("80", "green")]
        [InlineData("n/a", "")]
        public void CssPercentageClass_FollowsTheThresholds(string percent, string expected)
        {
            Assert.Equal(expected, HTMLExtensions.GetCSSPercentageClass(percent));
        }

        /// <summary>
        /// The input is minutes ago, and the result uses the largest whole unit, rounded down. For
        /// example, 150 minutes gives 2 hours, 1.5 gives 1 minute, and anything under a minute
        /// gives just now; a count of 1 takes the singular.
        /// </summary>
        [Theory]
        [InlineData(50 * 60, "2 days ago")]
        [InlineData(24 * 60, "1 day ago")]
        [InlineData(150, "2 hours ago")]
        [InlineData(61, "1 hour ago")]
        [InlineData(5, "5 minutes ago")]
        [InlineData(1.5, "1 minute ago")]
        [InlineData(0.5, "just now")]
        public void ReadableTime_PicksTheLargestWholeUnit(double minutesAgo, string expected)
        {
            Assert.Equal(expected, DateTime.Now.AddMinutes(-minutesAgo).ToReadableTime());
        }

        /// <summary>
        /// The scheme and www are dropped, and in these cases the last three labels are kept
        /// together with any port. Empty input gives empty output.
        /// </summary>
        [Theory]
        [InlineData("https://www.example.com/path", "example.com")]
        [InlineData("ftp://a.b.c.example.com", "c.example.com")]
        [InlineData("shop.example.co.uk:8080/x", "example.co.uk:8080")]
        [InlineData("", "")]
        public void DomainName_DropsSchemeWwwAndLeftLabels(string url, string expected)
        {
            Assert.Equal(expected, InternetExtensions.ExtractDomainName(url));
        }

        [Fact]
        public void UrlsAndDomains_KeepDottedTokensNotEndingOrStartingWithADot()
        {
            var found = InternetExtensions.ExtractURLsAndDomains("see https://a.test/x and\twww.b.test\nor example.com. .hidden plain http://c");

            Assert.Equal(new[] { "https://a.test/x", "www.b.test", "http://c" }, found);
        }

        [Theory]
        [InlineData("192.0.2.1", "IPv4")]
        [InlineData("2001:db8::1", "IPv6")]
        [InlineData("999.1.1.1", "Invalid IP address")]
        public void IpAddressKind(string ip, string expected)
        {
            // An octet over 255 makes the address invalid.
            Assert.Equal(expected, InternetExtensions.CheckIPAddressV4or6(ip));
        }

        /// <summary>
        /// Phone stays null and Zip empty so the tests can check that both are skipped. Every Id is
        /// skipped as well, whether it is a property or a dictionary key.
        /// </summary>
        public class Contact
        {
            public string Id { get; set; } = "7";
            public string Name { get; set; } = "Asha";
            public string Phone { get; set; }
            public int Age { get; set; } = 30;
            public List<string> Tags { get; set; } = new List<string> { "a", "b" };
            public Dictionary<string, string> Extra { get; set; } = new Dictionary<string, string> { ["Id"] = "x", ["City"] = "Pune", ["Zip"] = "" };
        }

        [Fact]
        public void CommaSeparated_SkipsIdAndEmptyValues()
        {
            var details = new Contact();

            // The first form writes list and dictionary properties by their type names. _v2
            // expands list items and dictionary values, and with true it labels each one with its
            // property or key, putting a whole list under one label.
            Assert.Equal("Asha, 30, System.Collections.Generic.List`1[System.String], System.Collections.Generic.Dictionary`2[System.String,System.String]", StringExtensions.ConvertToCommaSeparated(details));
            Assert.Equal("Asha | 30 | a | b | Pune", StringExtensions.ConvertToCommaSeparated_v2(details, separateBy: " | "));
            Assert.Equal("Name: Asha, Age: 30, Tags: a, b, City: Pune", StringExtensions.ConvertToCommaSeparated_v2(details, true));

            details.Tags.Clear();
            Assert.Equal("Asha, 30, Pune", StringExtensions.ConvertToCommaSeparated_v2(details));
        }

        [Fact]
        public void StringCleaners()
        {
            Assert.Equal("Caf aulait 42\r\n", StringExtensions.RemoveSpecialCharacters("Café au-lait #42!\r\n"));
            // Each \r and each \n becomes a space, so \r\n gives two.
            Assert.Equal("a  b c", StringExtensions.RemoveLineBreaks("a\r\nb\nc"));
            var nl = Environment.NewLine;
            // A run of line breaks collapses to one Environment.NewLine, while a lone \n stays as
            // it is.
            Assert.Equal("a" + nl + "b\nc" + nl + "d", StringExtensions.ReplaceMultipleNewLines("a\n\n\nb\nc\r\n\r\nd"));
        }

        [Fact]
        public void Base64_RoundTrips_AndRejectsInvalidInput()
        {
            Assert.Equal("aMOpbGxv", CryptographyExtensions.EncodeText("héllo"));
            Assert.Equal("héllo", CryptographyExtensions.DecodeText("aMOpbGxv"));
            Assert.Throws<FormatException>(() => CryptographyExtensions.DecodeText("not base64!"));
        }
    }
}
