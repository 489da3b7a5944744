/*
 * Stand-in for the hook hosts dllwrapper32.exe and dllwrapper64.exe of the larger program.
 * The keyboard hooks are not rebuilt: it only keeps a hidden top-level window of the class
 * that QsNicolaApp looks for with FindWindow (QS_DLLWRAPPER, or QS_DLLWRAPPER64 when built
 * with -DWRAPPER64), and ends when that window gets WM_CLOSE. The reset message is left to
 * DefWindowProc, and the "/s" argument is taken and ignored.
 */
#include <windows.h>

#ifdef WRAPPER64
#define WRAPPER_CLASS L"QS_DLLWRAPPER64"
#else
#define WRAPPER_CLASS L"QS_DLLWRAPPER"
#endif

static LRESULT CALLBACK wnd_proc(HWND hwnd, UINT msg, WPARAM wparam, LPARAM lparam)
{
    if (msg == WM_DESTROY) {
        PostQuitMessage(0);
        return 0;
    }
    /* WM_CLOSE: DefWindowProc destroys the window */
    return DefWindowProcW(hwnd, msg, wparam, lparam);
}

int WINAPI WinMain(HINSTANCE inst, HINSTANCE prev, LPSTR cmd_line, int show)
{
    WNDCLASSW wc = { 0 };
    MSG msg;

    (void)prev; (void)cmd_line; (void)show;
    wc.lpfnWndProc = wnd_proc;
    wc.hInstance = inst;
    wc.lpszClassName = WRAPPER_CLASS;
    if (!RegisterClassW(&wc)) {
        return 1;
    }
    if (CreateWindowW(WRAPPER_CLASS, WRAPPER_CLASS, 0, 0, 0, 0, 0, NULL, NULL, inst, NULL) == NULL) {
        return 1;
    }
    while (GetMessageW(&msg, NULL, 0, 0) > 0) {
        DispatchMessageW(&msg);
    }
    return 0;
}
