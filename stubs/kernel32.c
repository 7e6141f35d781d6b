/*
 * Stand-in for the two INI functions of Windows' kernel32 that IniFile calls,
 * GetPrivateProfileString and WritePrivateProfileString, for machines without
 * Windows. The project's build compiles it beside TalkingCalculator.exe as
 * libkernel32.so, where Mono finds it for [DllImport("kernel32")].
 *
 * It works on a plain INI file: "[section]" lines, then "key=value" lines.
 * Sections and keys are matched without regard to case, as on Windows. The
 * path arrives Windows-style, where a backslash separates folders.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

struct found
{
    /* Where a new key of the section goes: after its last non-blank line. */
    const char *sectionEnd;
    /* The key's whole line, with its line break, and its value. */
    const char *line;
    const char *lineEnd;
    const char *value;
    const char *valueEnd;
};

static char *unixPath(const char *path)
{
    char *copy = strdup(path);
    for (char *p = copy; *p; p++)
    {
        if (*p == '\\')
        {
            *p = '/';
        }
    }
    return copy;
}

/* The whole file as a string; empty when the file is missing. */
static char *readAll(const char *path, long *length)
{
    char *text = NULL;
    *length = 0;
    FILE *file = fopen(path, "rb");
    if (file != NULL)
    {
        fseek(file, 0, SEEK_END);
        *length = ftell(file);
        fseek(file, 0, SEEK_SET);
        text = malloc(*length + 1);
        *length = (long)fread(text, 1, *length, file);
        fclose(file);
    }
    else
    {
        text = malloc(1);
    }
    text[*length] = '\0';
    return text;
}

static void trim(const char **start, const char **end)
{
    while (*start < *end && (**start == ' ' || **start == '\t'))
    {
        (*start)++;
    }
    while (*end > *start && ((*end)[-1] == ' ' || (*end)[-1] == '\t'))
    {
        (*end)--;
    }
}

static int matches(const char *start, const char *end, const char *name)
{
    size_t length = strlen(name);
    return (size_t)(end - start) == length && strncasecmp(start, name, length) == 0;
}

static void find(const char *text, const char *section, const char *key, struct found *f)
{
    int inSection = 0;
    memset(f, 0, sizeof *f);
    const char *line = text;
    while (*line != '\0')
    {
        const char *end = line + strcspn(line, "\r\n");
        const char *after = end;
        if (*after == '\r')
        {
            after++;
        }
        if (*after == '\n')
        {
            after++;
        }
        const char *start = line;
        trim(&start, &end);
        if (start < end && *start == '[')
        {
            if (inSection)
            {
                return;
            }
            const char *nameStart = start + 1;
            const char *nameEnd = memchr(nameStart, ']', end - nameStart);
            if (nameEnd != NULL)
            {
                trim(&nameStart, &nameEnd);
                inSection = matches(nameStart, nameEnd, section);
                if (inSection)
                {
                    f->sectionEnd = after;
                }
            }
        }
        else if (inSection && start < end)
        {
            f->sectionEnd = after;
            const char *equals = memchr(start, '=', end - start);
            if (equals != NULL)
            {
                const char *keyEnd = equals;
                trim(&start, &keyEnd);
                if (matches(start, keyEnd, key))
                {
                    f->line = line;
                    f->lineEnd = after;
                    f->value = equals + 1;
                    f->valueEnd = end;
                    trim(&f->value, &f->valueEnd);
                    return;
                }
            }
        }
        line = after;
    }
}

/* Copies the key's value, or the default when the file, section or key is
   missing, into the buffer within its size; returns the characters copied. */
int GetPrivateProfileString(const char *section, const char *key, const char *def,
                            char *retVal, int size, const char *filePath)
{
    char *path = unixPath(filePath);
    long length;
    char *text = readAll(path, &length);
    struct found f;
    find(text, section, key, &f);
    const char *value = def;
    const char *valueEnd = def + strlen(def);
    if (f.line != NULL)
    {
        value = f.value;
        valueEnd = f.valueEnd;
    }
    int count = 0;
    if (size > 0)
    {
        count = (int)(valueEnd - value);
        if (count > size - 1)
        {
            count = size - 1;
        }
        memcpy(retVal, value, count);
        retVal[count] = '\0';
    }
    free(text);
    free(path);
    return count;
}

/* Writes the key, replacing its value, and creates the file, section or key as
   needed; returns 0 when the file cannot be written. */
long WritePrivateProfileString(const char *section, const char *key, const char *val,
                               const char *filePath)
{
    char *path = unixPath(filePath);
    long length;
    char *text = readAll(path, &length);
    struct found f;
    find(text, section, key, &f);
    const char *cut = text + length;
    const char *resume = cut;
    if (f.line != NULL)
    {
        cut = f.line;
        resume = f.lineEnd;
    }
    else if (f.sectionEnd != NULL)
    {
        cut = f.sectionEnd;
        resume = cut;
    }
    long written = 0;
    FILE *file = fopen(path, "wb");
    if (file != NULL)
    {
        fwrite(text, 1, cut - text, file);
        if (cut > text && cut[-1] != '\n')
        {
            fputc('\n', file);
        }
        if (f.sectionEnd == NULL)
        {
            fprintf(file, "[%s]\n", section);
        }
        fprintf(file, "%s=%s\n", key, val);
        fputs(resume, file);
        written = fclose(file) == 0;
    }
    free(text);
    free(path);
    return written;
}
