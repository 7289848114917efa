namespace CalreRio.GettHit.ResourceModel
{
    /// <summary>
    /// The ads service's answer to Ads/ShowGoogleAds: whether ads may be shown, and the visitor
    /// details that fill the cookies and the page header.
    /// </summary>
    public class AppResourseModel
    {
        public bool CanShowGoogleAds { get; set; }
        public string IPAddress { get; set; } = null!;
        public string HeaderMessage { get; set; } = null!;
        public string CountryCode { get; set; } = null!;
        public DateTime AppDateTime { get; set; }
    }
}
