/*
 * STAND-IN: the Windows and vendor DLL functions that the project's code calls through DllImport
 * (kernel32, user32, advapi32, MIVEZA.Traverse.dll, PviCom), for Linux. Built by native.targets with the machine's gcc
 * into libwinapi.so and mapped by Mono dllmap entries in each calling assembly's .dll.config.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <ctype.h>
#include <string.h>
#include <strings.h>
#include <unistd.h>
#include <sys/ioctl.h>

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

/* kernel32: INI files. Sections "[name]", entries "key=value"; names compare without case; ';' starts a comment. */
static char *trim(char *text)
{
    char *end;
    while (isspace((unsigned char)*text)) text++;
    end = text + strlen(text);
    while (end > text && isspace((unsigned char)end[-1])) *--end = '\0';
    return text;
}

/* Appends name and its NUL to a list buffer; returns 0 when it does not fit. */
static int append_name(char *out, int size, int *used, const char *name)
{
    int length = (int)strlen(name);
    if (*used + length + 2 > size) return 0;
    memcpy(out + *used, name, length + 1);
    *used += length + 1;
    return 1;
}

/* A Windows path: its backslashes separate folders, as slashes do here. */
static const char *unix_path(const char *file, char *path, size_t size)
{
    size_t i;
    snprintf(path, size, "%s", file);
    for (i = 0; path[i] != '\0'; i++)
        if (path[i] == '\\') path[i] = '/';
    return path;
}

/* section NULL: the section names; key NULL: the section's key names (each NUL-ended, then a NUL); else the
 * value. Returns the number of characters written without the last NUL, or -1 when the value is not found. */
static int ini_read(const char *file, const char *section, const char *key, char *out, int size)
{
    char line[4096], path[4096];
    int used = 0, inSection = 0, result = -1;
    FILE *ini;
    if (out == NULL || size <= 0 || file == NULL || (ini = fopen(unix_path(file, path, sizeof path), "r")) == NULL)
        return section == NULL || key == NULL ? 0 : -1;
    while (fgets(line, sizeof line, ini) != NULL) {
        char *text = trim(line), *equals;
        if (*text == ';' || *text == '#' || *text == '\0') continue;
        if (*text == '[') {
            char *close = strchr(text, ']');
            if (close == NULL) continue;
            *close = '\0';
            text = trim(text + 1);
            if (section == NULL) { if (!append_name(out, size, &used, text)) break; }
            else inSection = strcasecmp(text, section) == 0;
            continue;
        }
        if (!inSection || (equals = strchr(text, '=')) == NULL) continue;
        *equals = '\0';
        if (key == NULL) { if (!append_name(out, size, &used, trim(text))) break; continue; }
        if (strcasecmp(trim(text), key) == 0) {
            char *value = trim(equals + 1);
            size_t length = strlen(value);
            if (length >= 2 && (value[0] == '"' || value[0] == '\'') && value[length - 1] == value[0]) {
                value[length - 1] = '\0';
                value++;
            }
            snprintf(out, size, "%s", value);
            result = (int)strlen(out);
            break;
        }
    }
    fclose(ini);
    if (section == NULL || key == NULL) {
        out[used < size ? used : size - 1] = '\0';
        return used;
    }
    return result;
}

unsigned int GetPrivateProfileIntA(const char *section, const char *key, int defaultValue, const char *file)
{
    char value[256];
    if (section == NULL || key == NULL || ini_read(file, section, key, value, sizeof value) < 0)
        return (unsigned int)defaultValue;
    return (unsigned int)strtol(value, NULL, 10);
}

int GetPrivateProfileStringA(const char *section, const char *key, const char *defaultValue, char *out, int size, const char *file)
{
    int length = ini_read(file, section, key, out, size);
    if (length >= 0)
        return length;
    snprintf(out, size, "%s", defaultValue ? defaultValue : "");
    return (int)strlen(out);
}

static char *to_utf8(const uint16_t *text)
{
    size_t length = 0, i;
    char *result, *out;
    if (text == NULL) return NULL;
    while (text[length]) length++;
    out = result = malloc(length * 3 + 1);
    for (i = 0; i < length; i++) {
        unsigned int c = text[i];
        if (c < 0x80) *out++ = (char)c;
        else if (c < 0x800) { *out++ = (char)(0xC0 | c >> 6); *out++ = (char)(0x80 | (c & 0x3F)); }
        else { *out++ = (char)(0xE0 | c >> 12); *out++ = (char)(0x80 | ((c >> 6) & 0x3F)); *out++ = (char)(0x80 | (c & 0x3F)); }
    }
    *out = '\0';
    return result;
}

/* The UTF-16 form: the result, NULs included, is written into the caller's characters. */
int GetPrivateProfileStringW(const uint16_t *section, const uint16_t *key, const uint16_t *defaultValue, uint16_t *out, int size, const uint16_t *file)
{
    char *s = to_utf8(section), *k = to_utf8(key), *d = to_utf8(defaultValue), *f = to_utf8(file);
    char *buffer = calloc(size > 0 ? size : 1, 1);
    int length = GetPrivateProfileStringA(s, k, d, buffer, size, f), i;
    for (i = 0; i <= length && i < size; i++)
        out[i] = (unsigned char)buffer[i];
    free(s); free(k); free(d); free(f); free(buffer);
    return length;
}

/* kernel32: how many bytes wait in a pipe; here a pipe handle is the file descriptor of its socket. Nothing is
 * read: the buffer arguments are not used. */
int PeekNamedPipe(intptr_t pipe, void *buffer, unsigned int bufferSize, unsigned int *bytesRead, unsigned int *totalBytesAvailable, unsigned int *bytesLeftThisMessage)
{
    int available = 0;
    if (ioctl((int)pipe, FIONREAD, &available) != 0)
        return 0;
    if (totalBytesAvailable != NULL)
        *totalBytesAvailable = (unsigned int)available;
    return 1;
}

/* PviCom (ordinal 31, mapped to this name by the dllmap): the switch that turns off the trial message box. A trial
 * mechanism: it refuses and switches nothing off. */
int PviServerClient(void *pviSecure, int flag)
{
    return -1;
}

/* advapi32: the credential store, kept in the file .credentials of the user's home folder, one credential a line:
 * target name, user name and the hexadecimal bytes of the secret, separated by tabs. Only what the callers use. */
typedef struct
{
    uint32_t Flags, Type;
    uint16_t *TargetName, *Comment;
    uint32_t LastWrittenLow, LastWrittenHigh;
    uint32_t CredentialBlobSize;
    uint8_t *CredentialBlob;
    uint32_t Persist, AttributeCount;
    void *Attributes;
    uint16_t *TargetAlias, *UserName;
} CREDENTIALW;

static void credential_file(char *path, size_t size)
{
    const char *home = getenv("HOME");
    snprintf(path, size, "%s/.credentials", home != NULL ? home : ".");
}

/* Copies every line of the store but the one of the target to out (when not NULL); returns that line, or NULL. */
static char *credential_lines(const char *target, FILE *out)
{
    char path[4096], line[8192], *found = NULL;
    size_t length = strlen(target);
    FILE *in;
    credential_file(path, sizeof path);
    if ((in = fopen(path, "r")) == NULL)
        return NULL;
    while (fgets(line, sizeof line, in) != NULL)
    {
        if (strncmp(line, target, length) == 0 && line[length] == '\t')
        {
            free(found);
            found = strdup(line);
        }
        else if (out != NULL)
            fputs(line, out);
    }
    fclose(in);
    return found;
}

static int credential_rewrite(const char *target, const char *newLine)
{
    char path[4096], temporary[4200], *old;
    int changed;
    FILE *out;
    credential_file(path, sizeof path);
    snprintf(temporary, sizeof temporary, "%s.new", path);
    if ((out = fopen(temporary, "w")) == NULL)
        return 0;
    old = credential_lines(target, out);
    if (newLine != NULL)
        fputs(newLine, out);
    fclose(out);
    rename(temporary, path);
    changed = old != NULL || newLine != NULL;
    free(old);
    return changed;
}

int CredWriteW(const CREDENTIALW *credential, uint32_t flags)
{
    char *target = to_utf8(credential->TargetName), *user = to_utf8(credential->UserName);
    size_t size = strlen(target) + strlen(user) + 2 * credential->CredentialBlobSize + 4, used;
    char *line = malloc(size);
    uint32_t i;
    int written;
    used = (size_t)snprintf(line, size, "%s\t%s\t", target, user);
    for (i = 0; i < credential->CredentialBlobSize; i++)
        used += (size_t)snprintf(line + used, size - used, "%02x", credential->CredentialBlob[i]);
    snprintf(line + used, size - used, "\n");
    written = credential_rewrite(target, line);
    free(target); free(user); free(line);
    return written;
}

/* The credential is one block: the structure, then its strings and secret; CredFree frees it. */
int CredReadW(const uint16_t *targetName, uint32_t type, uint32_t flags, CREDENTIALW **credential)
{
    char *target = to_utf8(targetName), *line = credential_lines(target, NULL), *user, *secret, *end;
    size_t userLength, blobSize, i;
    CREDENTIALW *result;
    free(target);
    if (line == NULL)
        return 0;
    user = strchr(line, '\t') + 1;
    secret = strchr(user, '\t');
    *secret++ = '\0';
    if ((end = strpbrk(secret, "\r\n")) != NULL)
        *end = '\0';
    userLength = strlen(user);
    blobSize = strlen(secret) / 2;
    result = calloc(1, sizeof(CREDENTIALW) + (userLength + 1) * 2 + blobSize + 1);
    result->Type = type;
    result->UserName = (uint16_t *)(result + 1);
    for (i = 0; i < userLength; i++)
        result->UserName[i] = (unsigned char)user[i];
    result->CredentialBlob = (uint8_t *)(result->UserName + userLength + 1);
    result->CredentialBlobSize = (uint32_t)blobSize;
    for (i = 0; i < blobSize; i++)
        sscanf(secret + 2 * i, "%2hhx", &result->CredentialBlob[i]);
    free(line);
    *credential = result;
    return 1;
}

int CredDeleteW(const uint16_t *targetName, uint32_t type, uint32_t flags)
{
    char *target = to_utf8(targetName);
    int deleted = credential_rewrite(target, NULL);
    free(target);
    return deleted;
}

void CredFree(void *buffer)
{
    free(buffer);
}
