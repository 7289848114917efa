namespace CalreRio.GettHit.ResourceModel.Ads
{
    /// <summary>
    /// A house ad's image and page URLs for each device size, read by DisplayAppRespAds.
    /// </summary>
    public class AdsURLsResourceModel
    {
        public bool CanShowAds { get; set; }
        public string ImageURLMobile { get; set; } = null!;
        public string ImageURLTablet { get; set; } = null!;
        public string ImageURLDesktop { get; set; } = null!;
        public string PageURLMobile { get; set; } = null!;
        public string PageURLTablet { get; set; } = null!;
        public string PageURLDesktop { get; set; } = null!;
        public string PageURLMobileGUID { get; set; } = null!;
        public string PageURLTabletGUID { get; set; } = null!;
        public string PageURLDesktopGUID { get; set; } = null!;
    }
}
