/* Stand-in for the parts of Windows' user32 and kernel32 that the plug-in calls, which are not on
 * this machine. Mono maps the DllImports here (BELTENIA.dll.config). It keeps the hook procedures
 * that SetWindowsHookEx is given and calls them when the host example sends a message
 * (win32_send), reads and writes INI files as GetPrivateProfile* and WritePrivateProfileString do,
 * answers GetDoubleClickTime with 500 and the foreground window as this process's own. */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <dlfcn.h>
#include <unistd.h>

typedef int (*HOOKPROC)(int nCode, int wParam, void *lParam);

#define MAX_HOOKS 64
static struct { int id; HOOKPROC proc; } hooks[MAX_HOOKS]; /* handle = index + 1; proc 0 = free */
static int window_enabled = 1;

int SetWindowsHookEx(int idHook, HOOKPROC lpfn, void *hInstance, int threadId)
{
    for (int i = 0; i < MAX_HOOKS; i++)
        if (!hooks[i].proc) { hooks[i].id = idHook; hooks[i].proc = lpfn; return i + 1; }
    return 0;
}

int UnhookWindowsHookEx(int hhk)
{
    if (hhk < 1 || hhk > MAX_HOOKS || !hooks[hhk - 1].proc) return 0;
    hooks[hhk - 1].proc = 0;
    return 1;
}

/* The hooks of one type form a chain, the newest first: this calls the one installed before hhk. */
int CallNextHookEx(int hhk, int nCode, int wParam, void *lParam)
{
    if (hhk < 1 || hhk > MAX_HOOKS) return 0;
    for (int i = hhk - 2; i >= 0; i--)
        if (hooks[i].proc && hooks[i].id == hooks[hhk - 1].id) return hooks[i].proc(nCode, wParam, lParam);
    return 0;
}

/* Host side: the system delivers a message to the newest hook of that type. */
int win32_send(int idHook, int wParam, void *lParam)
{
    for (int i = MAX_HOOKS - 1; i >= 0; i--)
        if (hooks[i].proc && hooks[i].id == idHook) return hooks[i].proc(0, wParam, lParam);
    return 0;
}

void *GetModuleHandle(const char *name) { return dlopen(NULL, RTLD_LAZY); }
int GetDoubleClickTime(void) { return 500; }
void *GetForegroundWindow(void) { return (void *)(long)getpid(); }

int GetWindowThreadProcessId(void *hWnd, int *processId)
{
    if (processId) *processId = (int)(long)hWnd;
    return (int)(long)hWnd;
}

int EnableWindow(void *hWnd, int enable)
{
    int was_disabled = !window_enabled;
    window_enabled = enable != 0;
    return was_disabled;
}

void *GetCurrentProcess(void) { return (void *)-1L; }

int TerminateProcess(void *process, int exitCode)
{
    if (process != (void *)-1L) return 0;
    fflush(NULL);
    _exit(exitCode);
}

/* INI files: a Windows path's backslashes are separators here too. */
static char *read_file(const char *path, char *fixed)
{
    strncpy(fixed, path, 4095);
    fixed[4095] = 0;
    for (char *p = fixed; *p; p++) if (*p == '\\') *p = '/';
    FILE *f = fopen(fixed, "rb");
    if (!f) return calloc(1, 1);
    fseek(f, 0, SEEK_END);
    long n = ftell(f);
    fseek(f, 0, SEEK_SET);
    char *text = calloc(n + 1, 1);
    if (fread(text, 1, n, f) != (size_t)n) text[0] = 0;
    fclose(f);
    return text;
}

static void trim(char *s, size_t *len)
{
    size_t start = 0, end = *len;
    while (start < end && isspace((unsigned char)s[start])) start++;
    while (end > start && isspace((unsigned char)s[end - 1])) end--;
    memmove(s, s + start, end - start);
    *len = end - start;
    s[*len] = 0;
}

/* Finds the key in the section. Returns the start of its line, or with key NULL of the section's
 * header line; *end is where that line (or the whole section) ends and *value the value. */
static char *find(char *text, const char *section, const char *key, char **end, char *value, size_t size)
{
    int in_section = 0;
    char *section_start = NULL;
    for (char *line = text; *line; ) {
        char *next = strchr(line, '\n');
        next = next ? next + 1 : line + strlen(line);
        char buf[4096];
        size_t len = (size_t)(next - line) < sizeof buf - 1 ? (size_t)(next - line) : sizeof buf - 1;
        memcpy(buf, line, len);
        buf[len] = 0;
        trim(buf, &len);
        if (buf[0] == '[') {
            char *close = strchr(buf, ']');
            if (close) *close = 0;
            if (in_section && !key) { *end = line; return section_start; }
            in_section = strcasecmp(buf + 1, section) == 0;
            if (in_section) section_start = line;
        } else if (in_section && key) {
            char *eq = strchr(buf, '=');
            if (eq) {
                size_t name_len = (size_t)(eq - buf);
                *eq = 0;
                trim(buf, &name_len);
                if (strcasecmp(buf, key) == 0) {
                    size_t value_len = strlen(eq + 1);
                    trim(eq + 1, &value_len);
                    snprintf(value, size, "%s", eq + 1);
                    *end = next;
                    return line;
                }
            }
        }
        line = next;
    }
    if (section_start && !key) { *end = text + strlen(text); return section_start; }
    return NULL;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def, char *buffer, int size, const char *file)
{
    char path[4096], value[4096], *end;
    char *text = read_file(file, path);
    if (!section || !key || !find(text, section, key, &end, value, sizeof value)) snprintf(value, sizeof value, "%s", def ? def : "");
    free(text);
    if (size <= 0) return 0;
    snprintf(buffer, size, "%s", value);
    return (int)strlen(buffer);
}

int GetPrivateProfileInt(const char *section, const char *key, int def, const char *file)
{
    char value[4096];
    GetPrivateProfileString(section, key, "", value, sizeof value, file);
    char *end;
    long n = strtol(value, &end, 10);
    return end == value ? def : (int)n;
}

/* A NULL key removes the section, a NULL value the key; a NULL section changes nothing. */
int WritePrivateProfileString(const char *section, const char *key, const char *value, const char *file)
{
    if (!section) return 1;
    char path[4096], old[4096], *end = NULL;
    char *text = read_file(file, path);
    char *at = find(text, section, key, &end, old, sizeof old);
    FILE *f = fopen(path, "wb");
    if (!f) { free(text); return 0; }
    if (at) {
        fwrite(text, 1, at - text, f);
        if (key && value) fprintf(f, "%s=%s\n", key, value);
        fputs(end, f);
    } else if (key && value) {
        char *header = find(text, section, NULL, &end, old, sizeof old);
        if (header) {
            fwrite(text, 1, end - text, f);
            if (end > text && end[-1] != '\n') fputc('\n', f);
            fprintf(f, "%s=%s\n", key, value);
            fputs(end, f);
        } else {
            fputs(text, f);
            if (*text && text[strlen(text) - 1] != '\n') fputc('\n', f);
            fprintf(f, "[%s]\n%s=%s\n", section, key, value);
        }
    } else {
        fputs(text, f);
    }
    fclose(f);
    free(text);
    return 1;
}
