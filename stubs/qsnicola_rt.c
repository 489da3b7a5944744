/*
 * Stand-in for qsnicola_rt.dll, the native runtime of the larger program that this
 * source does not hold. Only create_mmf, which QsNicolaApp calls at start, is here:
 * it creates the named read/write shared memory block. No private namespace is made
 * (the program passes none), so ns_handle always comes back 0.
 */
#include <windows.h>

__declspec(dllexport) HANDLE __stdcall create_mmf(const wchar_t *name, int need_size,
    const wchar_t *ns_name, HANDLE *ns_handle, DWORD *error)
{
    HANDLE h;

    (void)ns_name;
    *ns_handle = NULL;
    *error = 0;

    /* the file mapping; on failure the last error is left as CreateFileMapping set it */
    h = CreateFileMappingW(INVALID_HANDLE_VALUE, NULL, PAGE_READWRITE, 0, (DWORD)need_size, name);
    if (h == NULL) {
        *error = 1;
    }
    return h;
}
