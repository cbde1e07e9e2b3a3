/*
 * Stand-in for Windows' wininet.dll (InternetSetCookieEx, InternetGetCookieEx) and Kernel32's
 * FormatMessage, as CookieHelper calls them, for running CalneVel under Mono on Linux.
 * Cookies live in this process's memory, keyed by host, path and name. Errors are reported
 * through errno, which Mono hands to Marshal.GetLastWin32Error.
 * Built into libwininet.so by CalneVel.csproj; CalneVel.dll.config maps kernel32.dll to it.
 */
#define _GNU_SOURCE
#include <errno.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <time.h>

#define ERROR_INVALID_PARAMETER 87
#define ERROR_INSUFFICIENT_BUFFER 122
#define ERROR_NO_MORE_ITEMS 259

struct cookie {
    char *host, *path, *name, *value;
    time_t expires; /* 0: kept until the process ends */
    struct cookie *next;
};

static struct cookie *cookies;

/* Splits "scheme://host[:port]/path?query" into a new host string and the path's start; a URL
 * with no host gives NULL and ERROR_INVALID_PARAMETER. */
static char *url_host(const char *url, const char **path)
{
    const char *start = url ? strstr(url, "://") : NULL;
    size_t length = start ? strcspn(start += 3, ":/?#") : 0;
    if (length == 0) {
        errno = ERROR_INVALID_PARAMETER;
        return NULL;
    }
    *path = start + length + strcspn(start + length, "/?#");
    return strndup(start, length);
}

static int expired(const struct cookie *c)
{
    return c->expires != 0 && c->expires <= time(NULL);
}

static void drop(struct cookie **link)
{
    struct cookie *c = *link;
    *link = c->next;
    free(c->host);
    free(c->path);
    free(c->name);
    free(c->value);
    free(c);
}

static char *trimmed(const char *text, size_t length)
{
    while (length > 0 && (*text == ' ' || *text == '\t')) {
        text++;
        length--;
    }
    while (length > 0 && (text[length - 1] == ' ' || text[length - 1] == '\t'))
        length--;
    return strndup(text, length);
}

int InternetSetCookieEx(const char *url, const char *name, const char *data, int flags, void *reserved)
{
    const char *url_path;
    char *host = url_host(url, &url_path);
    if (!host)
        return 0;
    struct cookie *c = calloc(1, sizeof *c);
    c->host = host;
    size_t pair = strcspn(data, ";");
    const char *equals = memchr(data, '=', pair);
    if (name) {
        c->name = strdup(name);
        c->value = trimmed(data, pair);
    } else {
        c->name = trimmed(data, equals ? (size_t)(equals - data) : 0);
        c->value = equals ? trimmed(equals + 1, pair - (equals + 1 - data)) : trimmed(data, pair);
    }
    for (const char *attribute = data + pair; *attribute == ';';) {
        attribute++;
        size_t length = strcspn(attribute, ";");
        char *text = trimmed(attribute, length);
        if (strncasecmp(text, "path=", 5) == 0) {
            c->path = strdup(text + 5);
        } else if (strncasecmp(text, "expires=", 8) == 0) {
            struct tm when = {0};
            if (strptime(text + 8, "%a, %d %b %Y %H:%M:%S", &when))
                c->expires = timegm(&when);
        }
        free(text);
        attribute += length;
    }
    if (!c->path)
        c->path = strdup("/");

    struct cookie **link = &cookies;
    while (*link) {
        struct cookie *old = *link;
        if (strcasecmp(old->host, c->host) == 0 && strcmp(old->path, c->path) == 0 && strcmp(old->name, c->name) == 0)
            drop(link);
        else
            link = &old->next;
    }
    *link = c;
    if (expired(c))
        drop(link);
    return 1;
}

int InternetGetCookieEx(const char *url, const char *name, char *buffer, unsigned int *size, int flags, void *reserved)
{
    const char *path;
    char *host = url_host(url, &path);
    if (!host)
        return 0;
    if (*path != '/')
        path = "/";
    char *text = NULL;
    size_t length = 0;
    FILE *out = open_memstream(&text, &length);
    for (struct cookie **link = &cookies; *link;) {
        struct cookie *c = *link;
        if (expired(c)) {
            drop(link);
            continue;
        }
        link = &c->next;
        if (strcasecmp(c->host, host) == 0 && strncmp(path, c->path, strlen(c->path)) == 0
            && (!name || strcmp(c->name, name) == 0))
            fprintf(out, "%s%s=%s", ftell(out) ? "; " : "", c->name, c->value);
    }
    fclose(out);
    free(host);
    int found = length > 0;
    if (!found) {
        errno = ERROR_NO_MORE_ITEMS;
    } else if (*size < length + 1) {
        *size = length + 1;
        errno = ERROR_INSUFFICIENT_BUFFER;
        found = 0;
    } else {
        memcpy(buffer, text, length + 1);
        *size = length;
    }
    free(text);
    return found;
}

/* Only FORMAT_MESSAGE_FROM_SYSTEM with FORMAT_MESSAGE_ALLOCATE_BUFFER: *buffer gets new text. */
int FormatMessage(int flags, void **source, int id, int language, char **buffer, int size, void **arguments)
{
    const char *text;
    switch (id) {
    case ERROR_INVALID_PARAMETER: text = "The parameter is not valid."; break;
    case ERROR_INSUFFICIENT_BUFFER: text = "The buffer is too small for the data."; break;
    case ERROR_NO_MORE_ITEMS: text = "No more items are available."; break;
    default: return 0;
    }
    *buffer = strdup(text);
    return (int)strlen(text);
}
