/*
 * Fills a Stimulsoft vehicle report with photos downloaded from Azure blob storage. LoadImages
 * finds the report's first data band and its image component, then queries the vehicle's exposed
 * media and its main media record. It sets the main image through LoadMainImage and downloads and
 * shrinks up to eight gallery images into an in-memory table named AzureImages. It then binds that
 * table to the band and compiles and renders the report. The resize helpers shrink each side by a
 * fraction; ResizePicture encodes through ImageConverter, while ResizePictureAndConvertToJPG saves
 * with the codec matching a given MIME type.
 */
using WellaVo.Data.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

using Stimulsoft.Report;
using Stimulsoft.Report.Components;

namespace WellaVo.Infrastructure
{
    public class VehicleReportImageHelper
    {
        public static void LoadImages(StiReport report, VehicleDetail vehicle)
        {
            // Only the first band matched by exact type is used. The as-cast gives null unless
            // that component is a StiDataBand, and in that case the method returns with nothing
            // loaded.
            var dataBand = report.GetComponents().ToList().FirstOrDefault(x => (x.GetType() == typeof(StiDataBand) || x.GetType() == typeof(StiCrossDataBand))) as StiDataBand;

            if (dataBand == null || vehicle == null)
                return;

            // Only the first StiImage in the band's own component list becomes the gallery image
            // bound to the table column.
            var imageComponent = dataBand.Components.ToList().FirstOrDefault(x => x.GetType() == typeof(StiImage)) as StiImage;

            if (imageComponent == null)
                return;

            // The table name must match the name passed to RegData and the DataSourceName and
            // DataColumn set below, or the band binds to nothing.
            var dataTable = new DataTable { TableName = "AzureImages" };
            dataTable.Columns.Add(new DataColumn("Image"));
            // The column is typed as byte[] so that each row holds encoded image bytes for the
            // report's image component.
            dataTable.Columns[0].DataType = typeof(byte[]);

            using (var context = new WellaVoDbContext())
            {
                // Gallery images are exposed media in Position order; the main image is queried
                // separately and may also appear in this list.
                var imageList = context.VehicleMedia.Where(x => x.VehicleId == vehicle.Id && x.IsExpose)
                    .OrderBy(x => x.Position)
                    .ToList();

                var mainImage = context.VehicleMedia.FirstOrDefault(x => x.IsMain && x.VehicleId == vehicle.Id);

                // With no gallery and no main image, the method returns before any registration,
                // so the report is not bound, compiled or rendered.
                if (imageList.Count == 0 && mainImage == null)
                    return;

                var blobClient = AzureBlobStorageClient.GetInstance();
                // The shared client must be connected before any of the downloads below.
                blobClient.Connect(ValteMexSettings.AzureBlobStorageConnectionString, context.GetDatabaseName());

                LoadMainImage(mainImage, blobClient, report);

                if (imageList.Count > 0)
                {
                    // The band shows at most eight images; e.g. twelve exposed media keep the
                    // first eight by Position.
                    if (imageList.Count > 8)
                    {
                        imageList = imageList.Take(8).ToList();
                    }

                    foreach (var image in imageList)
                    {
                        // Only media whose Image property is null are downloaded and added as
                        // rows; records with Image set produce no row.
                        if (image.Image == null)
                        {
                            var newRow = dataTable.NewRow();

                            if (image.Image == null)
                            {
                                // The download task is waited on synchronously, and any failure in
                                // the download or the resize is swallowed, so that image is simply
                                // left out.
                                try
                                {
                                    var t1 = blobClient.DownloadFile(image.BlobName);
                                    t1.Wait();

                                    // A percentage of 0.5 halves each side before the bytes go
                                    // into the row.
                                    newRow[0] = ResizePicture(t1.Result, 0.5M, 100);
                                    dataTable.Rows.Add(newRow);
                                }
                                catch (Exception)
                                { }
                            }
                        }
                    }
                }
            }

            // Registering the table and synchronizing the dictionary makes the AzureImages source
            // known to the report before the band and the image component point at it.
            report.RegData("AzureImages", dataTable);
            report.Dictionary.Synchronize();

            dataBand.DataSourceName = "AzureImages";
            imageComponent.DataColumn = "AzureImages.Image";

            // Compiling after the data bindings are set lets the rendered output use the new
            // source and column.
            report.Compile();
            report.Render(false);
        }

        /// <summary>
        /// Downloads and shrinks the main image and writes its bytes into the report's StiImage
        /// named mainImage, matched case-insensitively across all report components. A null record,
        /// a missing component or any failure leaves the report unchanged.
        /// </summary>
        public static void LoadMainImage(VehicleMedia mainImage, AzureBlobStorageClient blobClient, StiReport report)
        {
            if (mainImage == null)
                return;

            try
            {
                var t = blobClient.DownloadFile(mainImage.BlobName);
                t.Wait();

                var resizedImage = ResizePicture(t.Result, 0.5M, 100);

                var imageComponent = report.GetComponents().ToList().FirstOrDefault(x => x.GetType() == typeof(StiImage) && string.Compare(x.Name, "mainImage", true) == 0) as StiImage;

                if (imageComponent != null)
                {
                    imageComponent.ImageBytes = resizedImage;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Shrinks each side by the given fraction and truncates the removed part. For example, a
        /// 1001×601 image at 0.5 loses 500 and 300 pixels, giving 501×301.
        /// </summary>
        public static byte[] ResizePicture(byte[] origialImageBytes, decimal percentage = 0.5M, int imageQuality = 100)
        {
            Image origialImage;
            using (var ms = new MemoryStream(origialImageBytes))
            {
                using (var sourceImage = new Bitmap(ms))
                {
                    // Copying into a new Bitmap lets the memory stream be disposed; a GDI+ Bitmap
                    // created from a stream needs that stream kept open for its lifetime.
                    origialImage = new Bitmap(sourceImage);
                }
            }

            var width = origialImage.Size.Width - (int)(origialImage.Size.Width * percentage);
            var height = origialImage.Size.Height - (int)(origialImage.Size.Height * percentage);

            var resizedBitmap = new Bitmap(width, height);
            var graphic = Graphics.FromImage(resizedBitmap);
            graphic.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
            graphic.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            graphic.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            graphic.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            graphic.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

            // Draws the whole source image scaled into the smaller bitmap using the high-quality
            // settings above.
            graphic.DrawImage(origialImage, 0, 0, width, height);

            var encoderParameters = new EncoderParameters();
            encoderParameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, imageQuality);

            byte[] outputBytes = ImageToByte(resizedBitmap);

            resizedBitmap.Dispose();
            origialImage.Dispose();
            graphic.Dispose();

            return outputBytes;
        }

        /// <summary>
        /// Does the same resize as ResizePicture, but saves with the encoder whose MIME type
        /// matches imageMimeType, passing the quality value. The output format follows the given
        /// MIME type, not the method name.
        /// </summary>
        public static byte[] ResizePictureAndConvertToJPG(byte[] origialImageBytes, string imageMimeType, decimal percentage = 0.5M, int imageQuality = 100)
        {
            Image origialImage;
            using (var ms = new MemoryStream(origialImageBytes))
            {
                using (var sourceImage = new Bitmap(ms))
                {
                    origialImage = new Bitmap(sourceImage);
                }
            }

            var width = origialImage.Size.Width - (int)(origialImage.Size.Width * percentage);
            var height = origialImage.Size.Height - (int)(origialImage.Size.Height * percentage);

            var resizedBitmap = new Bitmap(width, height);
            var graphic = Graphics.FromImage(resizedBitmap);
            graphic.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
            graphic.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            graphic.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            graphic.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            graphic.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

            graphic.DrawImage(origialImage, 0, 0, width, height);

            var encoderParameters = new EncoderParameters();
            encoderParameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, imageQuality);

            // imageMimeType must name an encoder that GDI+ has installed, such as image/jpeg,
            // because GetEncoderInfo returns null when none matches.
            var imageCodec = GetEncoderInfo(imageMimeType);

            byte[] outputBytes;

            using (var ms = new MemoryStream())
            {
                // The quality value reaches the codec here; for JPEG, 100 asks for the highest
                // quality.
                resizedBitmap.Save(ms, imageCodec, encoderParameters);
                outputBytes = ms.ToArray();
            }

            resizedBitmap.Dispose();
            origialImage.Dispose();
            graphic.Dispose();

            return outputBytes;
        }

        /// <summary>
        /// Returns the image's encoded bytes through ImageConverter, without choosing a codec or
        /// quality.
        /// </summary>
        public static byte[] ImageToByte(System.Drawing.Image img)
        {
            var converter = new ImageConverter();
            return (byte[])converter.ConvertTo(img, typeof(byte[]));
        }

        /// <summary>
        /// Searches the installed GDI+ encoders in order for a case-insensitive MIME type match and
        /// returns the first one, or null if none matches.
        /// </summary>
        private static ImageCodecInfo GetEncoderInfo(string mimeType)
        {
            var encoders = ImageCodecInfo.GetImageEncoders();

            for (var i = 0; i < encoders.Length; i++)
            {
                if (string.Compare(encoders[i].MimeType, mimeType, true) == 0)
                {
                    return encoders[i];
                }
            }

            return null;
        }
    }
}
