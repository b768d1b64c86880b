/*
 * Holds a device type's id, name and picture for display. A stored PNG blob is decoded; when no
 * blob is given, a default picture loaded from an application resource is shared instead.
 */
using Norlebex.General.Core.Collections;
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Norlebex.TelviTro.CalbeTec.ApplicationServices.DeviceDisplayDatabase
{
    public class DeviceDisplayContent : IDeviceDisplayContent
    {
        private const string Url = "/CalbeTec.UserInterface;component/UiResources/Images/TV-Connector.png";
        /// <summary>
        /// Lazy loads the default picture once, the first time it is needed, and every instance
        /// shares it.
        /// </summary>
        static readonly Lazy<ImageSource> DefaultImage = new Lazy<ImageSource>(GetDefaultImage);

        public DeviceDisplayContent(long deviceTypeId, string productName, Byte[] image)
        {
            // The id arrives as a long and is narrowed to int. An image that is null or has zero
            // length selects the default picture.
            DeviceTypeId = (int)deviceTypeId;
            DeviceName = productName;
            DeviceImage = image.IsNullOrEmpty() ? DefaultImage.Value : ConvertToImageSource(image);
        }

        public int DeviceTypeId { get; }
        public string DeviceName { get; }
        public ImageSource DeviceImage { get; }

        static ImageSource ConvertToImageSource(byte[] imageBlob)
        {
            if (imageBlob.IsNullOrEmpty()) return null;

            var pngBitmapDecoder = new PngBitmapDecoder(new MemoryStream(imageBlob), BitmapCreateOptions.PreservePixelFormat,
               BitmapCacheOption.Default);

            // Only the first frame of the PNG is returned.
            return pngBitmapDecoder.Frames[0];
        }

        static ImageSource GetDefaultImage()
        {
            BitmapSource bitmapSource;

            // The stream is disposed after decoding, so the frame is decoded at once and does not
            // rely on it later.
            using (var byteArrayStream = Application.GetResourceStream(new Uri(Url, UriKind.RelativeOrAbsolute))?.Stream )
            {
                var pngBitmapDecoder = new PngBitmapDecoder(byteArrayStream, BitmapCreateOptions.PreservePixelFormat,
                    BitmapCacheOption.OnLoad);
                bitmapSource = pngBitmapDecoder.Frames[0];
            }

            return bitmapSource;
        }
    }
}
