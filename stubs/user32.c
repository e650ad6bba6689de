/* Stand-in for Windows' user32.dll: the two calls the window imports to drag itself; here they do nothing. */
int ReleaseCapture(void) { return 1; }
void *SendMessage(void *h, int m, int w, int l) { return 0; }
