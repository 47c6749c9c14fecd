/*
 * An empty subclass of List<Image> that adds no members of its own.
 */
using System.Collections.Generic;
using System.Drawing;

namespace CoolPrintPreview
{
    class PageImageList : List<Image>
    {
        public PageImageList()
        {
        }
	}
}
