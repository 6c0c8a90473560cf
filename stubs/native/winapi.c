/*
 * STAND-IN: the Windows and vendor DLL functions that the project's code calls through DllImport
 * (kernel32, user32, MIVEZA.Traverse.dll), for Linux. Built by native.targets with the machine's gcc
 * into libwinapi.so and mapped by Mono dllmap entries in each calling assembly's .dll.config.
 */
#include <stdio.h>
#include <string.h>
#include <strings.h>
#include <unistd.h>

/* kernel32: Linux has no 8.3 names, so the short form of an existing path is the path itself. Returns its
 * length when it fits the buffer, the size needed when it does not, 0 when the path does not exist. */
int GetShortPathNameA(const char *longPath, char *shortPath, int bufferSize)
{
    size_t length;
    if (longPath == NULL || access(longPath, F_OK) != 0)
        return 0;
    length = strlen(longPath);
    if ((int)length + 1 > bufferSize)
        return (int)length + 1;
    memmove(shortPath, longPath, length + 1);
    return (int)length;
}

int GetShortPathName(const char *longPath, char *shortPath, int bufferSize)
{
    return GetShortPathNameA(longPath, shortPath, bufferSize);
}

/* user32: there is no desktop message box here; the message goes to standard error and is answered OK (1). */
int MessageBoxA(void *owner, const char *text, const char *caption, unsigned int type)
{
    fprintf(stderr, "[%s] %s\n", caption ? caption : "", text ? text : "");
    return 1;
}

int MessageBox(void *owner, const char *text, const char *caption, unsigned int type)
{
    return MessageBoxA(owner, text, caption, type);
}

/* user32: a message to a window of the host program; no such host runs here, so nothing receives it (0). */
unsigned int SendMessage(unsigned int window, unsigned int message, unsigned int wParam, unsigned int lParam)
{
    return 0;
}

/* MIVEZA.Traverse.dll: 3 when the module name is one of the reserved names that the installation lists in
 * As/ReservedNames.txt, else 0. */
int TrCheckModulName(const char *name, const char *installDirectory, int caseSensitive)
{
    char path[4096], line[512];
    FILE *file;
    int result = 0;
    if (name == NULL || installDirectory == NULL)
        return 0;
    snprintf(path, sizeof path, "%s/As/ReservedNames.txt", installDirectory);
    file = fopen(path, "r");
    if (file == NULL)
        return 0;
    while (result == 0 && fgets(line, sizeof line, file) != NULL) {
        line[strcspn(line, "\r\n")] = '\0';
        if (caseSensitive ? strcmp(line, name) == 0 : strcasecmp(line, name) == 0)
            result = 3;
    }
    fclose(file);
    return result;
}
