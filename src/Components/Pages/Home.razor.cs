/*
 * Renders the home page, with links to the viewer, color and info pages and an update bar that
 * stays hidden until a newer build is found. The injected UpdateState's Flag is the shared gate:
 * true means no download is running. When Flag is true, initialization fetches a version number
 * and shows the bar if it exceeds this build. Clicking the bar clears Flag, downloads the new APK
 * into the cache directory and hands it to the launcher. A failed download or launch sets Flag
 * back to true and reruns the version check, while an instance that starts with Flag false shows a
 * downloading bar and polls until Flag returns to true.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Maui.ApplicationModel;
using System.IO;
using System.Net.Http;
using Microsoft.Maui.Storage;
using Microsoft.AspNetCore.Components.Routing;
using UIArt01.DI;


namespace UIArt01.Components.Pages
{
    [Route("/")]
    public class Home : ComponentBase
    {
        //表示内容
        private string verCode = AppInfo.Current.BuildString;
        /// <summary>
        /// Inline style of the update bar: "display:none;" hides it, an empty string shows it, and
        /// the translucent background marks a download in progress.
        /// </summary>
        private string updatedisplay = "display:none;";
        private string updatetext = "アップデート";
        //更新サーバー(環境変数UIART01_UPDATE_URLで変更)
        private string updateurl = Environment.GetEnvironmentVariable("UIART01_UPDATE_URL") ?? "https://studio.example/uiart01/";
        
        //クラス
        [Inject]
        private UpdateState updateState { get; set; }

        /// <summary>
        /// Scoped-CSS attribute added to every element here; the literal markup strings carry the
        /// same attribute, so the two must stay identical for the scoped styles to match.
        /// </summary>
        private const string Scope = "b-jlzfaqrw7k";

        /// <summary>
        /// Sequence numbers are fixed per source position so that render-tree diffing can pair
        /// frames across renders; renumbering or reusing them changes how updates are matched.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", "content");
            builder.AddAttribute(2, Scope);
            builder.AddMarkupContent(3, "<div id=\"topimgbox\" b-jlzfaqrw7k><img id=\"topimg\" src=\"./images/top.svg\" b-jlzfaqrw7k></div>\r\n\r\n\t");
            builder.AddMarkupContent(4, "<p id=\"title\" b-jlzfaqrw7k>Dimension</p>\r\n\r\n\t");

            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "id", "toolbar");
            builder.AddAttribute(7, Scope);

            // Each NavLink takes an href relative to the base URI and wraps an icon passed as
            // ChildContent.
            builder.OpenComponent<NavLink>(8);
            builder.AddComponentParameter(9, "href", "viewer");
            builder.AddAttribute(10, "ChildContent", (RenderFragment)(content =>
            {
                content.AddMarkupContent(11, "<img id=\"paletteimg\" src=\"./images/palette.svg\" b-jlzfaqrw7k>");
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(12, "\r\n\t\t");

            builder.OpenComponent<NavLink>(13);
            builder.AddComponentParameter(14, "href", "color");
            builder.AddAttribute(15, "ChildContent", (RenderFragment)(content =>
            {
                content.AddMarkupContent(16, "<div id=\"startbutton\" b-jlzfaqrw7k><img id=\"colorimg\" src=\"./images/color.svg\" b-jlzfaqrw7k></div>");
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(17, "\r\n\t\t");

            builder.OpenComponent<NavLink>(18);
            builder.AddComponentParameter(19, "href", "info");
            builder.AddAttribute(20, "ChildContent", (RenderFragment)(content =>
            {
                content.AddMarkupContent(21, "<img id=\"infoimg\" src=\"./images/info.svg\" b-jlzfaqrw7k>");
            }));
            builder.CloseComponent();

            builder.CloseElement();
            builder.AddMarkupContent(22, "\r\n\r\n\t");

            // The update bar's style and text are read from fields on every render, so changing
            // them only has an effect once the component renders again.
            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "id", "updatebar");
            builder.AddAttribute(25, "style", updatedisplay);
            // Creating the callback with this as receiver makes the component re-render when
            // update returns control at its first await, so the downloading text set before that
            // await appears right away.
            builder.AddAttribute(26, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, update));
            builder.AddAttribute(27, Scope);
            builder.OpenElement(28, "p");
            builder.AddAttribute(29, "id", "updatetext");
            builder.AddAttribute(30, Scope);
            builder.AddContent(31, updatetext);
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }
        
        //バージョン確認
        private int latestver;
        /// <summary>
        /// With Flag false, the polling loop checks every 100 ms, then restores the hidden bar and
        /// calls itself again so the version check runs now that Flag is true. The downloading
        /// style is set before the first await, so the first render already shows it.
        /// </summary>
        protected override async void OnInitialized()
        {
            if (updateState.Flag)
            {
                GetLatestVersion(updateurl + "DimensionVersion.txt");
            }
            else
            {
                updatedisplay = "background-color:rgba(0,0,0,25%);";
                updatetext = "ダウンロード中…";
                
                while (!updateState.Flag)
                {
                    await Task.Delay(100);
                }
                updatetext = "アップデート";
                updatedisplay = "display:none;";

                this.OnInitialized();
            }
            
            
        }


        /// <summary>
        /// Expects the response body to be a plain integer, compares it with the build string
        /// parsed as an integer, and stores it in latestver, which update uses to build the
        /// download file name. A non-success status throws at EnsureSuccessStatusCode.
        /// </summary>
        public async Task GetLatestVersion(string url)
        {
            //URLから最新バージョンコードを取得
            using HttpClient http = new HttpClient();
            HttpResponseMessage response = await http.GetAsync(url);
            response.EnsureSuccessStatusCode();
            string responseBody = await response.Content.ReadAsStringAsync();
            
            Console.WriteLine(responseBody);
            //バージョン確認
            latestver = int.Parse(responseBody);
            // Example: build "12" and body "13" give 12 < 13, so the bar is shown; a body of "12"
            // or lower leaves it hidden.
            if (int.Parse(verCode) < latestver)
            {
                updatedisplay = "";
                // OnInitialized does not await this method, so the framework does not re-render
                // when it finishes; this call makes the newly shown bar visible.
                this.StateHasChanged();
            }
        }

        //アップデート実行
        public async void update()
        {
            // Flag is false while a download runs, so repeated clicks do nothing until it is set
            // back to true.
            if (updateState.Flag)
            {
                updateState.Flag = false;
                //キャッシュのバージョンコード除去
               updatetext = "ダウンロード中…";
                updatedisplay = "background-color:rgba(0,0,0,25%);";
                // An APK named after the current build is an earlier download that is already
                // installed, so it is removed from the cache.
                string filename = "UIArt01_" + verCode + ".apk";
                string filepath = Path.Combine(FileSystem.Current.CacheDirectory, filename);
                if (File.Exists(filepath))
                {
                    File.Delete(filepath);
                }

                //新バージョン取得
                filename = "UIArt01_" + latestver.ToString() + ".apk";
                filepath = Path.Combine(FileSystem.Current.CacheDirectory, filename);

                string downloadURL = updateurl + filename;

                try
                {
                    using (HttpClient httpClient = new HttpClient())
                    {
                        // ResponseHeadersRead returns once the headers arrive, so the body is
                        // streamed into the file rather than buffered in memory first.
                        using (var response = await httpClient.GetAsync(downloadURL, HttpCompletionOption.ResponseHeadersRead))
                        {
                            response.EnsureSuccessStatusCode();
                            using (Stream responseContent = await response.Content.ReadAsStreamAsync())
                            {
                                using (var fileStream = new FileStream(filepath, FileMode.Create))
                                {
                                    await responseContent.CopyToAsync(fileStream);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    //途中で切れたファイルは残さない
                    System.Console.WriteLine("Exception: " + ex.Message);
                    File.Delete(filepath);
                }
                // Errors are caught above, so whether the file exists is what decides success.
                if (File.Exists(filepath))
                {
                    System.Console.WriteLine("File exists at: " + filepath);

                    //filepathを開いてインストーラーを起動。
                    try
                    {
                        // Opens the APK with the system's handler for the file. Afterwards Flag is
                        // restored and the bar is shown again so the user can start the update
                        // again.
                        await Launcher.OpenAsync(new OpenFileRequest(filename, new ReadOnlyFile(filepath)));
                        updateState.Flag = true;
                        updatedisplay = "";
                        updatetext = "アップデート";
                        this.StateHasChanged();
                    }catch(Exception ex)
                    {
                        System.Console.WriteLine("Exception: " + ex.Message);
                        System.Console.WriteLine("StackTrace: " + ex.StackTrace);
                        updateState.Flag = true;
                        updatetext = "アップデート";
                        updatedisplay = "display:none;";
                        // Hides the bar and reruns the version check, which shows the bar again if
                        // the server still reports a newer version.
                        this.OnInitialized();
                    }

                }
                else
                {
                    System.Console.WriteLine("File does not exist.");
                    updateState.Flag = true;
                    updatetext = "アップデート";
                    updatedisplay = "display:none;";
                    this.OnInitialized();
                }

            }
        }

    }
}
