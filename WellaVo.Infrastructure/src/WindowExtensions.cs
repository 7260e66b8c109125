namespace WellaVo.Infrastructure
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Interop;

    /// <summary>
    /// Window settings that the forms apply once they are loaded.
    /// </summary>
    public static class WindowExtensions
    {
        private const int GwlStyle = -16;

        private const int WsMaximizeBox = 0x10000;

        private const int WsMinimizeBox = 0x20000;

        /// <summary>Removes the minimise and maximise buttons from the window's title bar.</summary>
        public static void HideMinMaxButtons(this Window window)
        {
            var handle = new WindowInteropHelper(window).Handle;
            if (handle == IntPtr.Zero)
            {
                return;
            }

            SetWindowLong(handle, GwlStyle, GetWindowLong(handle, GwlStyle) & ~WsMaximizeBox & ~WsMinimizeBox);
        }

        /// <summary>The loaded size becomes the smallest size, so a form cannot shrink over its controls.</summary>
        public static void SetMinWidthHeight(this Window window)
        {
            window.MinWidth = window.ActualWidth;
            window.MinHeight = window.ActualHeight;
        }

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
    }
}
