/*
 * Stand-in for the JTAG diagnostic tool (dbgjtag.exe) and the emulator
 * behind it. Options: -f board -d adapter -p address, then -r, -S
 * pathlength, -S integrity or -G range, lowest=<n>MHz,highest=<n>MHz; -o
 * is ignored. Adapters sd560v2u (passes up to 30 MHz) and sd560v2e (50).
 *
 * Board file: plain text, one scan path device per line; blank lines and
 * text from '#' on are ignored. A number word on a line is that device's
 * instruction register length in bits (1..1024, default 8).
 */
#define _GNU_SOURCE
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include <poll.h>

#define BIT(i) (((i) ^ (i) >> 2 ^ (i) >> 5) & 1)

static int fail(const char *msg, const char *arg)
{
    fprintf(stderr, "ERROR: %s%s\n", msg, arg);
    return 1;
}

static int board(const char *file, int *devs, int *bits)
{
    char line[512], *w;
    int n = 0;
    FILE *f = fopen(file, "r");

    if (f == NULL)
        return fail("cannot read board file ", file);
    *devs = *bits = 0;
    while (fgets(line, sizeof line, f))
    {
        int ir = 8, dev = 0;

        line[strcspn(line, "#\r\n")] = 0;
        n++;
        for (w = strtok(line, " \t,"); w; w = strtok(NULL, " \t,"))
        {
            dev = 1;
            if (w[strspn(w, "0123456789")] == 0 && ir == 8)
                ir = atoi(w);
        }
        if (ir < 1 || ir > 1024)
        {
            fclose(f);
            fprintf(stderr, "ERROR: %s line %d: bad register length\n", file, n);
            return 1;
        }
        *devs += dev;
        *bits += dev * ir;
    }
    fclose(f);
    return 0;
}

/* Shift a pattern through a simulated path of len bits and check it. */
static int integrity(int len)
{
    char *reg = calloc(len, 1);
    int i, bad = len == 0 || reg == NULL;

    for (i = 0; !bad && i < 3 * len; i++)
    {
        int out = reg[i % len];

        reg[i % len] = BIT(i);
        bad = i >= len && out != BIT(i - len);
    }
    free(reg);
    return !bad;
}

int main(int argc, char **argv)
{
    const char *file = NULL, *dev = NULL, *addr = NULL, *test = NULL;
    char range[256] = "";
    const char *s;
    int i, reset = 0, g = 0, lo = 0, hi = 0, devs, bits = 0, rc = 0, in = 1;

    setvbuf(stdout, NULL, _IOLBF, 0);
    for (i = 1; i < argc; i++)
    {
        const char *a = argv[i], *v = i + 1 < argc ? argv[i + 1] : NULL;

        if (!strcmp(a, "-r") || !strcmp(a, "-o"))
            reset |= a[1] == 'r';
        else if (a[0] == '-' && a[1] && strchr("fdpS", a[1]) && !a[2] && v)
        {
            *(a[1] == 'f' ? &file : a[1] == 'd' ? &dev : a[1] == 'p' ? &addr
              : &test) = v;
            i++;
        }
        else if (!strcmp(a, "-G") && ++g)
            while (i + 1 < argc && argv[i + 1][0] != '-')
                strncat(range, argv[++i], sizeof range - strlen(range) - 1);
        else
            return fail("unknown option or missing value: ", a);
    }
    if (dev == NULL || (strcmp(dev, "sd560v2u") && strcmp(dev, "sd560v2e")))
        return fail("unknown adapter: ", dev ? dev : "(none given, use -d)");
    if (addr == NULL || !*addr)
        return fail("no adapter address given (use -p)", "");
    if (!reset && !test && !g)
        return fail("nothing to do (use -r, -S or -G)", "");
    if (test && strcmp(test, "pathlength") && strcmp(test, "integrity"))
        return fail("unknown scan test: ", test);
    if (reset)
        printf("The adapter %s at %s has been reset.\n", dev, addr);
    if (test && file == NULL)
        printf("No board file given: the scan path is unknown.\n");
    else if (test && board(file, &devs, &bits))
        return 1;
    else if (test && test[0] == 'p')
        printf("Scan path: %d devices, %d bits in total.\n", devs, bits);
    else if (test)
    {
        rc = !integrity(bits);
        printf("Scan path of %d devices (%d bits) %s the integrity test.\n",
               devs, bits, rc ? "failed" : "passed");
    }
    if (!g)
        return rc;
    if (strncasecmp(range, "range,", 6) || !(s = strcasestr(range, "lowest="))
        || sscanf(s + 7, "%d", &lo) != 1 || !(s = strcasestr(range, "highest="))
        || sscanf(s + 8, "%d", &hi) != 1 || lo < 1 || hi < lo || hi > 1000)
        return fail("bad range, use -G range, lowest=<n>MHz,highest=<n>MHz", "");
    printf("press any key to finish early\n");
    for (i = lo; i <= hi; i++)
    {
        struct pollfd p = { 0, POLLIN, 0 };
        char c;

        for (s = "|/-\\"; *s; s++)
        {
            printf("%c\b", *s);
            fflush(stdout);
            usleep(25000);
        }
        printf("Frequency %d MHz: %s\n", i,
               i <= (dev[7] == 'u' ? 30 : 50) ? "passed" : "failed");
        if (in && poll(&p, 1, 0) > 0)
        {
            if (read(0, &c, 1) > 0)
                break;
            in = 0;
        }
    }
    return rc;
}
