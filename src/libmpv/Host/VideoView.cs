/*
 * Hosts a plain Win32 child window inside WPF, so that native code can draw into it through its
 * handle.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Interop;

namespace libmpv.Host
{
    /// <summary>A native child window that mpv draws into (its wid).</summary>
    public class VideoView : HwndHost
    {
        private const int WsChild = 0x40000000, WsVisible = 0x10000000;

        /// <summary>
        /// Creates a visible child of the parent window that WPF supplies, using the built-in
        /// static window class and the control's size at creation. WPF calls DestroyWindowCore to
        /// free it.
        /// </summary>
        protected override HandleRef BuildWindowCore(HandleRef hwndParent) =>
            new HandleRef(this, CreateWindowEx(0, "static", "", WsChild | WsVisible, 0, 0, (int)ActualWidth, (int)ActualHeight,
                hwndParent.Handle, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero));

        protected override void DestroyWindowCore(HandleRef hwnd) => DestroyWindow(hwnd.Handle);

        [DllImport("user32", CharSet = CharSet.Unicode)]
        private static extern IntPtr CreateWindowEx(int exStyle, string className, string windowName, int style,
            int x, int y, int width, int height, IntPtr parent, IntPtr menu, IntPtr instance, IntPtr param);

        [DllImport("user32")]
        private static extern bool DestroyWindow(IntPtr hwnd);
    }
}
