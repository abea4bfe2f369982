using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;

namespace BRARANIX.ObjectSpy
{
    //全局鼠标钩子: 从程序所在的X显示读取鼠标位置和左键状态, 不拦截其他窗口的消息
    public class Spy
    {
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_LBUTTONUP = 0x0202;
        private const uint Button1Mask = 0x100;

        public delegate void ObjectCapturedEventHandler(int nCode, Point point);
        public event ObjectCapturedEventHandler ObjectCaptured;

        private volatile bool hooked = false;

        [DllImport("libX11.so.6")]
        private static extern IntPtr XOpenDisplay(IntPtr displayName);
        [DllImport("libX11.so.6")]
        private static extern IntPtr XDefaultRootWindow(IntPtr display);
        [DllImport("libX11.so.6")]
        private static extern bool XQueryPointer(IntPtr display, IntPtr window, out IntPtr root, out IntPtr child, out int rootX, out int rootY, out int winX, out int winY, out uint mask);
        [DllImport("libX11.so.6")]
        private static extern int XCloseDisplay(IntPtr display);

        public void Hook()
        {
            hooked = true;
            Thread thread = new Thread(Watch);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Unhook()
        {
            hooked = false;
        }

        private void Watch()
        {
            IntPtr display = XOpenDisplay(IntPtr.Zero);
            IntPtr rootWindow = XDefaultRootWindow(display);
            bool wasDown = false;
            while (hooked)
            {
                IntPtr root, child;
                int x, y, winX, winY;
                uint mask;
                XQueryPointer(display, rootWindow, out root, out child, out x, out y, out winX, out winY, out mask);
                bool isDown = (mask & Button1Mask) != 0;
                if (isDown != wasDown && ObjectCaptured != null)
                    ObjectCaptured(isDown ? WM_LBUTTONDOWN : WM_LBUTTONUP, new Point(x, y));
                wasDown = isDown;
                Thread.Sleep(10);
            }
            XCloseDisplay(display);
        }
    }
}
