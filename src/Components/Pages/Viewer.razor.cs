/*
 * Shows saved colors read from value.csv in the app data folder and acts on a tapped color
 * according to one mode string. With no mode, a tap copies the color's code to the clipboard. The
 * toolbar toggles switch to delete, copy (duplicate) or edit mode, and each toggle shows or hides
 * icons by swapping inline style strings. OnInitialized fills ColorList from the file, select
 * changes the list, and csvupdate rewrites the whole file from it. Deletions stay in memory until
 * confirm saves them, and cansel discards them by reloading the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Storage;

namespace UIArt01.Components.Pages;

[Route("/viewer")]
public class Viewer : ComponentBase
{
    /// <summary>
    /// One CSV row, with every field kept as a raw string. The code field is both the CSS
    /// background and the visible label, and flag is set to "true" for a row chosen in edit mode.
    /// </summary>
    public class ColorData
    {
        public string red { get; set; }
        public string green { get; set; }
        public string blue { get; set; }
        public string code { get; set; }
        public string flag { get; set; }
    }
    [Inject]
    private NavigationManager NavigationManager { get; set; }

    /// <summary>
    /// Kept in file order, so list index i is line i of value.csv; the render loop walks it
    /// backwards.
    /// </summary>
    List<ColorData> ColorList = new();
    /// <summary>
    /// "" means a tap copies to the clipboard; the other values are "delete", "copy" and "edit".
    /// The toggles only move between "" and one mode, never from one mode straight to another.
    /// </summary>
    string mode = "";
    /// <summary>
    /// Inline styles where "" shows an element and "display:none;" hides it. The toggles keep each
    /// plain icon and its "on" icon opposite, and hide home while any mode is active.
    /// </summary>
    string homedisplay = "";
    string canseldisplay = "display:none;";
    string confirmdisplay = "display:none;";
    string copydisplay = "";
    string editdisplay = "";
    string deletedisplay = "";
    string copyondisplay = "display:none;";
    string editondisplay = "display:none;";
    string deleteondisplay = "display:none;";
    /// <summary>
    /// Each line of this CSV has five comma-separated fields in ColorData order, with no header and
    /// no quoting.
    /// </summary>
    string path = Path.Combine(FileSystem.Current.AppDataDirectory, "value.csv");

    /// <summary>
    /// Added to every element so the component's scoped CSS selectors match.
    /// </summary>
    const string ScopeAttribute = "b-bkd9qejtk7";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "id", "content");
        builder.AddAttribute(2, ScopeAttribute);

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "id", "topbar");
        builder.AddAttribute(5, ScopeAttribute);

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "style", homedisplay);
        builder.AddAttribute(8, ScopeAttribute);
        builder.OpenComponent<NavLink>(9);
        builder.AddComponentParameter(10, "href", "");
        builder.AddAttribute(11, "ChildContent", (RenderFragment)(homeContent =>
        {
            homeContent.AddMarkupContent(12, "<img id=\"homeimg\" src=\"./images/home.svg\" b-bkd9qejtk7>");
        }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(13, "\r\n        ");

        builder.OpenElement(14, "img");
        builder.AddAttribute(15, "id", "canselimg");
        builder.AddAttribute(16, "src", "./images/cansel.svg");
        builder.AddAttribute(17, "style", canseldisplay);
        builder.AddAttribute(18, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, cansel));
        builder.AddAttribute(19, ScopeAttribute);
        builder.CloseElement();
        builder.AddMarkupContent(20, "\r\n        ");

        builder.OpenElement(21, "img");
        builder.AddAttribute(22, "id", "confirmimg");
        builder.AddAttribute(23, "src", "./images/confirm.svg");
        builder.AddAttribute(24, "style", confirmdisplay);
        builder.AddAttribute(25, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, confirm));
        builder.AddAttribute(26, ScopeAttribute);
        builder.CloseElement();

        builder.CloseElement();
        builder.AddMarkupContent(27, "\r\n    ");

        builder.OpenElement(28, "div");
        builder.AddAttribute(29, "id", "colorbox");
        builder.AddAttribute(30, ScopeAttribute);
        // Runs from the last item to the first, so the last line of the file is drawn first. The
        // index is copied to a local because the for variable is shared by all the lambdas, and
        // each handler would otherwise see its final value, -1.
        for (int i = ColorList.Count - 1; i > -1; i--)
        {
            string colorcode = ColorList[i].code;
            int index = i;
            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "id", "eachbox");
            // Passes the list index, not the on-screen position; for 3 items, the first box drawn
            // sends index 2.
            builder.AddAttribute(33, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => select(index)));
            builder.AddAttribute(34, ScopeAttribute);

            builder.OpenElement(35, "div");
            builder.AddAttribute(36, "id", "colorcircle");
            // The stored code is inserted directly into a CSS background, so it must already be a
            // valid CSS color value.
            builder.AddAttribute(37, "style", "background:" + colorcode + ";");
            builder.AddAttribute(38, ScopeAttribute);
            builder.CloseElement();
            builder.AddMarkupContent(39, "\r\n                ");

            builder.OpenElement(40, "p");
            builder.AddAttribute(41, "id", "colorcode");
            builder.AddAttribute(42, ScopeAttribute);
            builder.AddContent(43, colorcode);
            builder.CloseElement();

            builder.CloseElement();
        }
        builder.CloseElement();
        builder.AddMarkupContent(44, "\r\n    ");

        builder.OpenElement(45, "div");
        builder.AddAttribute(46, "id", "toolbar");
        builder.AddAttribute(47, ScopeAttribute);

        // Every action has a plain image and an "on" image sharing one click handler, so clicking
        // either one toggles the mode.
        builder.OpenElement(48, "img");
        builder.AddAttribute(49, "id", "copyimg");
        builder.AddAttribute(50, "src", "./images/copy.svg");
        builder.AddAttribute(51, "style", copydisplay);
        builder.AddAttribute(52, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, copytoggle));
        builder.AddAttribute(53, ScopeAttribute);
        builder.CloseElement();
        builder.AddMarkupContent(54, "\r\n        ");

        builder.OpenElement(55, "img");
        builder.AddAttribute(56, "id", "copyimg");
        builder.AddAttribute(57, "src", "./images/copyon.svg");
        builder.AddAttribute(58, "style", copyondisplay);
        builder.AddAttribute(59, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, copytoggle));
        builder.AddAttribute(60, ScopeAttribute);
        builder.CloseElement();
        builder.AddMarkupContent(61, "\r\n        ");

        builder.OpenElement(62, "img");
        builder.AddAttribute(63, "id", "editimg");
        builder.AddAttribute(64, "src", "./images/edit.svg");
        builder.AddAttribute(65, "style", editdisplay);
        builder.AddAttribute(66, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, edittoggle));
        builder.AddAttribute(67, ScopeAttribute);
        builder.CloseElement();
        builder.AddMarkupContent(68, "\r\n        ");

        builder.OpenElement(69, "img");
        builder.AddAttribute(70, "id", "editimg");
        builder.AddAttribute(71, "src", "./images/editon.svg");
        builder.AddAttribute(72, "style", editondisplay);
        builder.AddAttribute(73, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, edittoggle));
        builder.AddAttribute(74, ScopeAttribute);
        builder.CloseElement();
        builder.AddMarkupContent(75, "\r\n        ");

        builder.OpenElement(76, "img");
        builder.AddAttribute(77, "id", "deleteimg");
        builder.AddAttribute(78, "src", "./images/delete.svg");
        builder.AddAttribute(79, "style", deletedisplay);
        builder.AddAttribute(80, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, deletetoggle));
        builder.AddAttribute(81, ScopeAttribute);
        builder.CloseElement();
        builder.AddMarkupContent(82, "\r\n        ");

        builder.OpenElement(83, "img");
        builder.AddAttribute(84, "id", "deleteimg");
        builder.AddAttribute(85, "src", "./images/deleteon.svg");
        builder.AddAttribute(86, "style", deleteondisplay);
        builder.AddAttribute(87, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, deletetoggle));
        builder.AddAttribute(88, ScopeAttribute);
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// A missing file leaves the list empty. Items are appended, not replaced, so a reload must
    /// clear ColorList first, as cansel does. A line with fewer than five fields makes readline[4]
    /// throw, and a comma inside a value shifts the fields after it.
    /// </summary>
    protected override void OnInitialized()
    {
        Encoding enc = Encoding.UTF8;
        if (File.Exists(path))
        {
            using (StreamReader reader = new StreamReader(path, enc))
            {

                // Peek returns -1 at the end of the stream, so reading stops after the last line.
                while (reader.Peek() != -1)
                {
                    string[] readline = reader.ReadLine().Split(",");

                    ColorList.Add(new ColorData
                    {
                        red = readline[0],
                        green = readline[1],
                        blue = readline[2],
                        code = readline[3],
                        flag = readline[4]
                    });
                }
            }
        }
    } 

    void select(int index)
    {
        if (mode == "")
        {
            // clipboard is async void and is not awaited, so select returns before the text is set
            // and any failure is not seen here.
            clipboard(ColorList[index].code);
        }

        else if (mode == "delete")
        {
            // Removes the item only from memory; the file keeps it until confirm saves, and cansel
            // restores it.
            ColorList.RemoveAt(index);
        }

        else if (mode == "copy")
        {
            // The new item is built before Insert runs, so it copies the original, and inserting
            // at index places it ahead of the original. For [A, B] and index 1, the list becomes
            // [A, B', B], and the reversed display shows B' just after B. The file is saved and
            // copy mode ends, so each tap makes one duplicate.
            ColorList.Insert(index,new ColorData
            {
                red = ColorList[index].red,
                green = ColorList[index].green,
                blue = ColorList[index].blue,
                code = ColorList[index].code,
                flag = ColorList[index].flag
            });
            csvupdate();
            copytoggle();
        }

        else if (mode == "edit")
        {
            // Leaves edit mode, marks the row with flag "true" and writes the file before leaving
            // the page for /color.
            edittoggle();
            ColorList[index].flag = "true";
            csvupdate();
            NavigationManager.NavigateTo("/color", forceLoad: false);
        }
    }


    private async void clipboard(string code)
    {
        await Clipboard.Default.SetTextAsync(code);
    }

    /// <summary>
    /// Overwrites the file (append false) with one line per item in list order. This is the only
    /// place the file is written, and it is the format OnInitialized reads back.
    /// </summary>
    private void csvupdate()
    {
        Encoding enc = Encoding.UTF8;
        using (StreamWriter csvwrite = new StreamWriter(path, append: false, enc))
        {
            for (int i = 0; i < ColorList.Count; i++)
            {
                csvwrite.WriteLine(ColorList[i].red + "," + ColorList[i].green + "," + ColorList[i].blue + "," + ColorList[i].code + "," + ColorList[i].flag);
            }
        }
    }

    /// <summary>
    /// In delete mode, clearing and re-reading the file restores any rows removed since the last
    /// save. Copy and edit leave nothing pending, so cancelling them only ends the mode.
    /// </summary>
    void cansel()
    {
        if (mode == "delete")
        {
            ColorList.Clear();
            OnInitialized();
            deletetoggle();
        }
        else if (mode == "copy")
        {
            copytoggle();
        }
        else if (mode == "edit")
        {
            edittoggle();
        }
    }

    /// <summary>
    /// Only delete mode holds unsaved changes, and deletetoggle is the only toggle that shows the
    /// confirm icon, so confirm does nothing in other modes.
    /// </summary>
    void confirm()
    {
        if (mode == "delete")
        {
            csvupdate();
            deletetoggle();
        }
    }
    
    /// <summary>
    /// Enters delete mode only from "" and leaves it only from "delete"; while copy or edit is
    /// active it does nothing.
    /// </summary>
    void deletetoggle()
    {
        if (mode == "")
        {
            mode = "delete";
            homedisplay = "display:none;";
            canseldisplay = "";
            confirmdisplay = "";
            deletedisplay = "display:none;";
            deleteondisplay = "";
        }
        else if (mode == "delete")
        {
            mode = "";
            homedisplay = "";
            canseldisplay = "display:none;";
            confirmdisplay = "display:none;";
            deletedisplay = "";
            deleteondisplay = "display:none;";
        }
    }
    /// <summary>
    /// Unlike delete mode, copy mode shows only the cancel icon, because each duplicate is saved as
    /// soon as it is made.
    /// </summary>
    void copytoggle()
    {
        if (mode == "")
        {
            mode = "copy";
            homedisplay = "display:none;";
            canseldisplay = "";
            copydisplay = "display:none;";
            copyondisplay = "";
        }
        else if (mode == "copy")
        {
            mode = "";
            homedisplay = "";
            canseldisplay = "display:none;";
            copydisplay = "";
            copyondisplay = "display:none;";
        }
    }
    /// <summary>
    /// Edit mode also shows only cancel, because a tap in this mode saves and leaves the page at
    /// once.
    /// </summary>
    void edittoggle()
    {
        if (mode == "")
        {
            mode = "edit";
            homedisplay = "display:none;";
            canseldisplay = "";
            editdisplay = "display:none;";
            editondisplay = "";
        }
        else if (mode == "edit")
        {
            mode = "";
            homedisplay = "";
            canseldisplay = "display:none;";
            editdisplay = "";
            editondisplay = "display:none;";
        }
    }
}
