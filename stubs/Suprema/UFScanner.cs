// Stand-in for the fingerprint scanner SDK's scanner: a virtual scanner over a folder. Placing a
// finger is putting a PNG or BMP image into the folder; a capture takes the oldest one and deletes
// it, and the template is the image's gray levels on a fixed grid of 384 cells.
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;

namespace Suprema
{
    /// <summary>
    /// Capture polls the folder every 100 ms for up to two seconds and loads its oldest image;
    /// ExtractEx then writes one averaged gray byte per cell of a 16 by 24 grid. Quality is only
    /// the spread of those bytes, not the SDK's own image-quality score: min 40 and max 220 give
    /// 180 * 100 / 255 = 70.
    /// </summary>
    public class UFScanner
    {
        public const int TemplateCells = 384;
        const int GridColumns = 16, GridRows = 24, CaptureWaitMilliseconds = 2000;
        readonly string folder;
        Bitmap image;

        internal UFScanner(string folder)
        {
            this.folder = folder;
        }

        public int nTemplateType { get; set; } = UFM_TEMPLATE_TYPE.SUPREMA;

        public UFS_STATUS CaptureSingleImage()
        {
            DateTime deadline = DateTime.Now.AddMilliseconds(CaptureWaitMilliseconds);
            while (true)
            {
                string file = new DirectoryInfo(folder).GetFiles()
                    .Where(f => f.Extension.Equals(".png", StringComparison.OrdinalIgnoreCase) || f.Extension.Equals(".bmp", StringComparison.OrdinalIgnoreCase))
                    .OrderBy(f => f.LastWriteTimeUtc).Select(f => f.FullName).FirstOrDefault();
                if (file != null)
                {
                    using (var stream = new MemoryStream(File.ReadAllBytes(file)))
                    using (var loaded = Image.FromStream(stream))
                        image = new Bitmap(loaded);
                    File.Delete(file);
                    return UFS_STATUS.OK;
                }
                if (DateTime.Now >= deadline)
                    return UFS_STATUS.ERR_CAPTURE_TIMEOUT;
                Thread.Sleep(100);
            }
        }

        public UFS_STATUS ExtractEx(int maxSize, byte[] template, out int size, out int quality)
        {
            size = 0;
            quality = 0;
            if (image == null)
                return UFS_STATUS.ERR_NO_IMAGE;
            if (maxSize < TemplateCells || template.Length < TemplateCells)
                return UFS_STATUS.ERROR;
            for (int cell = 0; cell < TemplateCells; cell++)
            {
                int column = cell % GridColumns, row = cell / GridColumns;
                int x = column * image.Width / GridColumns, right = Math.Max(x + 1, (column + 1) * image.Width / GridColumns);
                int y = row * image.Height / GridRows, bottom = Math.Max(y + 1, (row + 1) * image.Height / GridRows);
                long sum = 0;
                for (int py = y; py < bottom; py++)
                    for (int px = x; px < right; px++)
                    {
                        Color c = image.GetPixel(px, py);
                        sum += (c.R * 299 + c.G * 587 + c.B * 114) / 1000;
                    }
                template[cell] = (byte)(sum / ((right - x) * (bottom - y)));
            }
            size = TemplateCells;
            int min = template.Take(TemplateCells).Min(b => b), max = template.Take(TemplateCells).Max(b => b);
            quality = (max - min) * 100 / 255;
            return UFS_STATUS.OK;
        }

        public void DrawCaptureImageBuffer(Graphics graphics, Rectangle rect, bool core)
        {
            if (image != null)
                graphics.DrawImage(image, rect);
        }

        public void ClearCaptureImageBuffer()
        {
            image = null;
        }

        public UFS_STATUS RemoveScannerCallback()
        {
            return UFS_STATUS.OK;
        }

        public static UFS_STATUS GetErrorString(UFS_STATUS status, out string text)
        {
            switch (status)
            {
                case UFS_STATUS.OK: text = "OK"; break;
                case UFS_STATUS.ERR_CAPTURE_TIMEOUT: text = "Capture timeout"; break;
                case UFS_STATUS.ERR_NO_IMAGE: text = "No captured image"; break;
                default: text = "Error " + (int)status; break;
            }
            return UFS_STATUS.OK;
        }
    }
}
