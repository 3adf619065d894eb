/*
 * Renders a static about page: a top bar with a home link back to the root route, followed by
 * fixed markup of titles and paragraphs describing the UIArt series and its first work,
 * "Dimension", ending with a web link.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;

namespace UIArt01.Components.Pages
{
    [Route("/info")]
    public class Info : ComponentBase
    {
        /// <summary>
        /// Scoped-CSS attribute; it must match the attribute written inside the markup strings
        /// below.
        /// </summary>
        private const string Scope = "b-x21r9akhen";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", "content");
            builder.AddAttribute(2, Scope);

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "id", "topbar");
            builder.AddAttribute(5, Scope);
            builder.OpenComponent<NavLink>(6);
            // An empty href resolves to the base URI, which is the "/" route of the home page.
            builder.AddComponentParameter(7, "href", "");
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(content =>
            {
                content.AddMarkupContent(9, "<img id=\"homeimg\" src=\"./images/home.svg\" b-x21r9akhen>");
            }));
            builder.CloseComponent();
            builder.CloseElement();

            builder.AddMarkupContent(10, "\r\n    ");
            // Markup content is emitted as raw HTML without encoding, so every element in it
            // carries the scope attribute by hand.
            builder.AddMarkupContent(11, "<div id=\"sentences\" b-x21r9akhen><p class=\"title\" b-x21r9akhen>UIArt</p>\r\n        <p class=\"honbun\" b-x21r9akhen>私たちのスマートフォンは高機能なアプリケーションで溢れている。実用性の低いアプリケーションは消去され、アプリケーションの純度は高まっていく。\r\n            そしてそれらのUser Interfaceは合理的で均一なものとなっている。</p>\r\n        <p class=\"honbun\" b-x21r9akhen>しかし、そのようなアプリケーションばかりで単調ではないだろうか。例えば、椅子には実用性の高いダイニングチェアやオフィスチェアがあるのに対し、アート作品として独創性の高い椅子もある。\r\n            アプリケーションにも独創性に特化したものが存在してもいいではないか。\r\n        </p>\r\n        <p class=\"honbun\" b-x21r9akhen>\r\n            このUIArtシリーズでは、UI自体を表現の媒体とし、アプリケーションを\"コレクション\"するという新しい文化を提案する。\r\n        </p>\r\n        <div class=\"kuuhaku\" b-x21r9akhen></div>\r\n        <p class=\"title\" b-x21r9akhen>\"Dimension\"</p>\r\n        <p class=\"honbun\" b-x21r9akhen>UIArtシリーズ第1作目である\"Dimension\"では3次元をテーマとした。RGBの3次元で表される光と現実世界のXYZ軸の3次元を対応させることで、未知の体験を生みだす。</p>\r\n        <div class=\"kuuhaku\" b-x21r9akhen></div>\r\n        <p class=\"honbun\" style=\"padding-bottom:24px;\" b-x21r9akhen>Web: <a href=\"https://studio.example\" b-x21r9akhen>https://studio.example</a></p></div>");

            builder.CloseElement();
        }
    }
}
