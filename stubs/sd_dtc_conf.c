/*
 * Stand-in for the DTC emulator's configuration library (sd_dtc_conf.dll)
 * and the emulator's stored settings; an ELF shared object for Mono.
 * argv: "", command, adapter (sd560v2u/sd560v2e), address, arguments.
 * Commands: get [name...], set name=value..., restore, update <file>, boot.
 * Settings: $TMPDIR (or /tmp)/sd_dtc_conf_<adapter>_<address>.cfg, one
 * name=value a line; missing file = defaults. ipAddress, ipNetmask and
 * ipGateway are settable; firmware is read-only (changed by update).
 */
#include <arpa/inet.h>
#include <ctype.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <unistd.h>

#define NVAR 4
#define FW 3
#define VLEN 256

typedef void (*out_fn)(const char *);
typedef const char *(*in_fn)(void);

static const char *names[] = { "ipAddress", "ipNetmask", "ipGateway",
    "firmware" };
static const char *defs[] = { "127.0.0.2", "255.0.0.0", "127.0.0.1",
    "default" };
static char vals[NVAR][VLEN];
static char path[512];
static out_fn out;

/* Print through output(); err() adds "ERROR: " and gives 1. */
#define err(...) (say("ERROR: " __VA_ARGS__) + 1)

static int say(const char *fmt, ...)
{
    char buf[1024];
    va_list ap;

    va_start(ap, fmt);
    vsnprintf(buf, sizeof buf, fmt, ap);
    va_end(ap);
    if (out)
        out(buf);
    return 0;
}

static int find(const char *s, size_t n)
{
    int i;

    for (i = 0; i < NVAR; i++)
        if (strlen(names[i]) == n && !strncasecmp(names[i], s, n))
            return i;
    return -1;
}

static void load(void)
{
    char line[VLEN + 64], *eq;
    FILE *f;
    int i;

    for (i = 0; i < NVAR; i++)
        strcpy(vals[i], defs[i]);
    if (!(f = fopen(path, "r")))
        return;
    while (fgets(line, sizeof line, f))
    {
        line[strcspn(line, "\r\n")] = 0;
        if ((eq = strchr(line, '=')) && (i = find(line, eq - line)) >= 0)
            snprintf(vals[i], VLEN, "%s", eq + 1);
    }
    fclose(f);
}

static int save(void)
{
    FILE *f = fopen(path, "w");
    int i;

    if (!f)
        return err("cannot write %s\n", path);
    for (i = 0; i < NVAR; i++)
        fprintf(f, "%s=%s\n", names[i], vals[i]);
    return fclose(f) ? err("cannot write %s\n", path) : 0;
}

/* Prompt in one output() call; yes only on an answer starting y/Y. */
static int ask(in_fn in, const char *prompt)
{
    const char *a;

    say("%s\n", prompt);
    a = in ? in() : NULL;   /* Mono's copy is leaked, not freed */
    if (a && tolower((unsigned char)a[0]) == 'y')
        return 1;
    say("Cancelled, nothing changed.\n");
    return 0;
}

int SD_DTC_CONF_Main(int argc, char **argv, out_fn output, in_fn input)
{
    const char *cmd, *ad, *addr, *tmp, *eq, *base, *p;
    struct in_addr ia;
    struct stat st;
    int i, k;

    out = output;
    if (argc < 4)
        return err("missing command/adapter/address\n");
    cmd = argv[1];
    ad = argv[2];
    addr = argv[3];
    if (strcmp(ad, "sd560v2u") && strcmp(ad, "sd560v2e"))
        return err("unknown adapter '%s'\n", ad);
    for (i = 0; addr[i] && isalnum((unsigned char)addr[i]); i++)
        ;
    if (!i || i > 32 || addr[i])
        return err("bad address '%s'\n", addr);
    tmp = getenv("TMPDIR");
    snprintf(path, sizeof path, "%s/sd_dtc_conf_%s_%s.cfg",
             tmp && *tmp ? tmp : "/tmp", ad, addr);
    load();
    argc -= 4;
    argv += 4;

    if (!strcmp(cmd, "get"))
    {
        for (k = 0; k < argc; k++)
            if (find(argv[k], strlen(argv[k])) < 0)
                return err("unknown variable '%s'\n", argv[k]);
        for (k = 0; k < (argc ? argc : NVAR); k++)
        {
            i = argc ? find(argv[k], strlen(argv[k])) : k;
            say("%s=%s\n", names[i], vals[i]);
        }
        return 0;
    }
    if (!strcmp(cmd, "set"))
    {
        if (argc < 1)
            return err("missing name=value\n");
        for (k = 0; k < argc; k++)    /* saved only if all are valid */
        {
            if (!(eq = strchr(argv[k], '=')) || eq == argv[k])
                return err("'%s' is not name=value\n", argv[k]);
            if ((i = find(argv[k], eq - argv[k])) < 0)
                return err("unknown variable '%.*s'\n",
                           (int)(eq - argv[k]), argv[k]);
            if (i == FW)
                return err("firmware is read-only (use update)\n");
            if (inet_pton(AF_INET, eq + 1, &ia) != 1)
                return err("bad IPv4 address in '%s'\n", argv[k]);
            snprintf(vals[i], VLEN, "%s", eq + 1);
        }
        if (save())
            return 1;
        for (k = 0; k < argc; k++)
            say("set %s\n", argv[k]);
        return 0;
    }
    if (!strcmp(cmd, "restore"))
    {
        if (!ask(input, "This operation will restore the DTC default "
                 "settings.  All configuration variable changes to this "
                 "point will be lost.  Proceed y)es or n)o:"))
            return 0;
        for (i = 0; i < FW; i++)    /* firmware stays as it is */
            strcpy(vals[i], defs[i]);
        return save() ? 1 : say("Defaults restored.\n");
    }
    if (!strcmp(cmd, "update"))
    {
        if (argc < 1 || !*argv[0])
            return err("missing firmware file\n");
        if (stat(argv[0], &st) || !S_ISREG(st.st_mode)
            || access(argv[0], R_OK))
            return err("cannot read '%s'\n", argv[0]);
        if (!ask(input, "This operation will update the DTC firmware.  "
                 "Proceed y)es or n)o:"))
            return 0;
        for (base = p = argv[0]; *p; p++)
            if (*p == '/' || *p == '\\')
                base = p + 1;
        snprintf(vals[FW], VLEN, "%s (%lld bytes)", base,
                 (long long)st.st_size);
        return save() ? 1 : say("Firmware updated: firmware=%s\n", vals[FW]);
    }
    if (!strcmp(cmd, "boot"))
        return say("DTC at %s %s restarted.\n", ad, addr);
    return err("unknown command '%s'\n", cmd);
}
