/*
 * A named List<Image> type that keeps page images in order.
 */
using System.Collections.Generic;
using System.Drawing;

namespace PrintPreview
{
    internal class PageImageList : List<Image>
    {
    }
}
