/* Stand-in for the Windows shell (shell32.dll): built as libshell32.so beside Data_Acquisition.exe.
   SHGetFolderPath writes $HOME for every folder, so the program's data lives under the home folder. */
#include <stdlib.h>
#include <string.h>

int SHGetFolderPath(void *owner, int folder, void *token, unsigned int flags, char *path)
{
    const char *home = getenv("HOME");
    if (home == NULL)
        home = "";
    strncpy(path, home, 259);
    path[259] = '\0';
    return 0;
}
