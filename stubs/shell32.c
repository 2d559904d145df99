/* Stand-in for the Windows shell (shell32.dll): built as libshell32.so beside Data_Acquisition.exe.
   SHGetFolderPathW writes $HOME, as UTF-16, for every folder, so the program's data lives under the
   home folder. */
#include <iconv.h>
#include <stdlib.h>
#include <string.h>

int SHGetFolderPathW(void *owner, int folder, void *token, unsigned int flags, char *path)
{
    char *home = getenv("HOME");
    size_t in_left = home == NULL ? 0 : strlen(home), out_left = 259 * 2;
    char *out = path;
    iconv_t utf16 = iconv_open("UTF-16LE", "UTF-8");
    iconv(utf16, &home, &in_left, &out, &out_left);
    iconv_close(utf16);
    out[0] = out[1] = '\0';
    return 0;
}
