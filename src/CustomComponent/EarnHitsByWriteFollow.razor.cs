/*
 * Renders two fixed promotional card sections, each given as a raw HTML string: one about writing
 * an article on the site and one about following its social accounts. The component has no
 * parameters, injected services or state, so every render emits the same markup in the same order.
 * Each section is a full nest of grid and card divs that opens with col-12 col-lg-6. With the
 * page's Bootstrap-style CSS, the two cards stack at small widths and sit side by side from the lg
 * breakpoint.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace BlazorWebApp.Core.CustomComponent
{
    public class EarnHitsByWriteFollow : ComponentBase
    {
        /// <summary>
        /// This is a verbatim string, so each doubled quote becomes one double quote in the output,
        /// and attribute values written with single quotes, such as the href values, need no
        /// escaping. The card holds a heading, paragraphs that state the article and backlink
        /// conditions and the hit reward, a mailto link, and a list of platforms. It also holds a
        /// link to an external writing tool that opens in a new tab, and a block of suggested
        /// prompt texts separated by br tags. The line breaks and indentation inside the string are
        /// emitted as whitespace text.
        /// </summary>
        private const string WriteAboutUsSection = @"<div class=""col-12 col-lg-6""><div class=""card mt-5""><div class=""row""><div class=""col-12""><div class=""card order-1 order-lg-2 mt-2 mt-lg-4""><div class=""card-header pb-0""><div class=""d-lg-flex""><div><h3 class=""text-gradient text-info""> Write About Us & Earn</h3></div></div></div>
                    <div class=""card-body border-bottom""><p class=""text-dark mb-1 pt-2"">
                            Submit us any <strong> good and unique article </strong> with more than
                            <strong> 300 words </strong> about us on social platform listed below
                            along with a backlink link to our website.
                        </p>
                        <p class=""text-dark mb-1 pt-2"">
                            Or any good(Ahref Domain Authority) backlink for us also accepted.
                        </p>

                        <p class=""text-dark mb-1 pt-2"">
                            Backlink should have good Title and Keywords
                        </p>

                        <p class=""text-dark mb-1 pt-2"">
                            Send the URL of your article to
                            <a class=""anchor-hover"" href='mailto:support@site.example'>
                                support@site.example
                            </a>
                            and receive 30,000 hits.
                        </p>

                        <p class=""mb-1 pt-2 ps-4""><strong>
                                Quora.com <br> Reddit.com <br> HubPages.com <br> Medium.com <br>
                                Linkedin.com <br> Goodreads.com <br> Twitter.com <br> Facebook.com <br> Instagram.com <br> Discord.com <br> Tumblr.com
                            </strong></p>

                        <p class=""mb-1 pt-5 ps-4 text-dark""><strong>
                                Create AI article with in a seconds here ->
                                <a class=""anchor-hover text-sm mb-1 pt-1"" target=""_blank"" href='https://www.bing.com/search?q=Bing+AI&showconv=1&FORM=hpcodx'> AI Article Writer </a></strong></p>
                        <p class=""text-dark mb-1 pt-2 ps-4"">
                           Then click on Chat option in the top menu.
                        </p>
                        <p class=""text-dark mb-1 pt-2 ps-4"">
                            Enter any one of the term given below, you will get an free article quickly.
                        </p>
                        <p class=""mb-1 pt-2 ps-4 text-info"">
                            create an unique artilce with 2000 words about jalritor.com website traffic exchange service <br>create an unique artilce with 2000 words about increase website traffic jalritor.com <br>create an unique artilce with 2000 words about jalritor.com website traffic generator <br>create an unique artilce with 2000 words about generate website traffic jalritor.com <br>create an unique artilce with 2000 words about jalritor.com free website traffic generator <br>create an unique artilce with 2000 words about organic website traffic jalritor.com <br>create an unique artilce with 2000 words about jalritor.com free website traffic <br>create an unique artilce with 2000 words about free traffic generator jalritor.com <br>create an unique artilce with 2000 words about jalritor.com boost website traffic <br>create an unique artilce with 2000 words about increase blog traffic jalritor.com <br>create an unique artilce with 2000 words about jalritor.com free traffic website <br></p></div></div></div></div></div></div>

";

        /// <summary>
        /// This has the same card structure as the section above, with a success-coloured heading,
        /// one paragraph stating the follow reward and one paragraph for each outbound profile
        /// link. Each link has target _blank, so it opens in a new tab. Every div opened at the
        /// start is closed at the end of the string, so the section is self-contained.
        /// </summary>
        private const string FollowUsSection = @"<div class=""col-12 col-lg-6""><div class=""card mt-5""><div class=""row""><div class=""col-12""><div class=""card order-1 order-lg-2 mt-2 mt-lg-4""><div class=""card-header pb-0""><div class=""d-lg-flex""><div><h3 class=""text-gradient text-success""> Follow Us & Earn</h3></div></div></div>
                    <div class=""card-body border-bottom""><p class=""text-dark mb-1 pt-2"">
                            Send us the screenshots by following us on YouTube, Twitter, Facebook, Instagram, Pinterest, Quora pages and get 5,000 hits for each account on each platforms.
                        </p>
                        <p class=""text-sm mb-1 pt-2 ps-4""><a class=""anchor-hover text-sm mb-1 pt-1"" target=""_blank"" href='https://www.youtube.com/c/jalritors'> https://www.youtube.com/c/jalritors </a></p>
                        <p class=""text-sm mb-1 pt-1 ps-4""><a class=""anchor-hover text-sm mb-1 pt-1"" target=""_blank"" href='https://twitter.com/jalritor_com'> https://twitter.com/jalritor_com </a></p>
                        <p class=""text-sm mb-1 pt-1 ps-4""><a class=""anchor-hover text-sm mb-1 pt-1"" target=""_blank"" href='https://www.instagram.com/jalritor/'> https://www.instagram.com/jalritor/ </a></p>
                        <p class=""text-sm mb-1 pt-1 ps-4""><a class=""anchor-hover text-sm mb-1 pt-1"" target=""_blank"" href='https://www.pinterest.de/jalritor/'> https://www.pinterest.de/jalritor/ </a></p>
                        <p class=""text-sm mb-1 pt-1 ps-4""><a class=""anchor-hover text-sm mb-1 pt-1"" target=""_blank"" href='https://www.linkedin.com/company/jalritor'> https://www.linkedin.com/company/jalritor </a></p>
                        <p class=""text-sm mb-1 pt-1 ps-4""><a class=""anchor-hover text-sm mb-1 pt-1"" target=""_blank"" href='https://www.reddit.com/r/jalritor_com'> https://www.reddit.com/r/jalritor_com </a></p>
                        <p class=""text-sm mb-1 pt-1 ps-4""><a class=""anchor-hover text-sm mb-1 pt-1"" target=""_blank"" href='https://jalritor.tumblr.com/'> https://jalritor.tumblr.com/ </a></p>
                        <p class=""text-sm mb-1 pt-1 ps-4""><a class=""anchor-hover text-sm mb-1 pt-1"" target=""_blank"" href='https://jalritor.quora.com/'> https://jalritor.quora.com/ </a></p>
                        <p class=""text-sm mb-1 pt-1 ps-4""><a class=""anchor-hover text-sm mb-1 pt-1"" target=""_blank"" href='https://www.webtalk.co/jalritor'> https://www.webtalk.co/jalritor </a></p>
                        <p class=""text-sm mb-1 pt-1 ps-4""><a class=""anchor-hover text-sm mb-1 pt-1"" target=""_blank"" href='https://jalritor.medium.com/'> https://jalritor.medium.com/ </a></p></div></div></div></div></div></div>";

        /// <summary>
        /// AddMarkupContent inserts each string as raw HTML without encoding, so both strings must
        /// stay well-formed. The sequence numbers 0 and 1 can be fixed because nothing here is
        /// conditional and the order never changes.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, WriteAboutUsSection);
            builder.AddMarkupContent(1, FollowUsSection);
        }
    }
}
