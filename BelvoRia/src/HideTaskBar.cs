/*
 * Hides or shows the Windows taskbar: Hide finds the window of class Shell_traywnd and passes it
 * to SetWindowPos with the hide or show flag.
 */
namespace BelvoRia
{
    class HideTaskBar
    {
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern bool SetWindowPos(int hWnd, int hWndInsertAfter,
            short X, short Y, short cx, short cy, uint uFlags);
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern int FindWindow(string lpClassName, string lpWindowName);

        private const int SWP_HIDEWINDOW = 0x80;
        private const int SWP_SHOWWINDOW = 0x40;

        //--隐藏或显示系统任务栏--//
        public static void Hide(bool bshow)
        {
            int hWnd;
            hWnd = FindWindow("Shell_traywnd", "");
            // A false argument hides the taskbar and true shows it.
            if (!bshow) SetWindowPos(hWnd, 0, 0, 0, 0, 0, SWP_HIDEWINDOW);
            else { SetWindowPos(hWnd, 0, 0, 0, 0, 0, SWP_SHOWWINDOW); }
        }
    }
}
