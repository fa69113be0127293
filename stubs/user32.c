/* Stand-in for Windows' user32.dll, built into libuser32.so beside RenreVik.exe, where Mono looks
   for the launcher's DllImport. Only ShowWindow, which the launcher calls to hide Tomcat's console.
   There is no console window here, so it counts as hidden at once. */
int ShowWindow(void *hWnd, int nCmdShow)
{
    return 1;
}
