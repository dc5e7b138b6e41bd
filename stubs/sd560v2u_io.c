/*
 * Stand-in for the XDS560v2 emulator's USB I/O library (sd560v2u_io.dll)
 * and the emulator behind it, built as an ELF shared object for Mono.
 *
 * Setting: SD560V2U_PORTS, comma-separated port numbers that have an
 * emulator attached (default "0"). Open "\\.\SD560:<port>" on one of them.
 * Commands: 2 rebound (echo, server query key), 14/79 client statistics
 * of the traffic seen here, 80 EEOS. Others are invalid operations.
 */
#include <stdlib.h>
#include <string.h>

enum { SOK = 0, EPARAM = -2, ENOTOPEN = -3, EALLOC = -4, EINVALIDOP = -5,
       EBADHANDLE = -7 };

#define SERVERS 2
#define CLIENTS 10
#define QUERY_KEY 0xF1D7915Fu
#define FEATURES (79u | 80u)

typedef struct
{
    unsigned int size, version;
    unsigned int h2t[3], t2h[3]; /* packets, total bytes, largest */
    unsigned int other[9];
} client_stats;

typedef struct conn
{
    struct conn *next;
    int server, id;
} conn;

static client_stats stats[SERVERS][CLIENTS];
static conn *live;
static int next_id;

/* Parse a decimal number at *s; -1 if none. */
static long port_num(const char **s)
{
    long n = -1;
    while (**s >= '0' && **s <= '9' && n < 100000)
        n = (n < 0 ? 0 : n * 10) + *(*s)++ - '0';
    return n;
}

static int port_attached(long port)
{
    const char *s = getenv("SD560V2U_PORTS");
    if (!s)
        s = "0";
    for (;;)
    {
        s += strspn(s, " ");
        if (port_num(&s) == port && (s += strspn(s, " "), !*s || *s == ','))
            return 1;
        if (!(s = strchr(s, ',')))
            return 0;
        s++;
    }
}

static int valid(conn *c)
{
    conn *p;
    for (p = live; p && p != c; p = p->next)
        ;
    return c && p == c;
}

/* Count one packet of 'words' words in one direction. */
static void tally(unsigned int *d, unsigned int words)
{
    if (!words)
        return;
    d[0]++;
    d[1] += words * 4;
    if (words * 4 > d[2])
        d[2] = words * 4;
}

int DTC_IO_Open(const char *address, const char *service, void **connection)
{
    static const char prefix[] = "\\\\.\\SD560:";
    const char *s = address;
    int server;
    long port;
    conn *c;

    if (!connection)
        return EPARAM;
    *connection = NULL;
    if (!address || !service || strncmp(address, prefix, sizeof prefix - 1))
        return EPARAM;
    s += sizeof prefix - 1;
    if ((port = port_num(&s)) < 0 || *s)
        return EPARAM;
    if (!strcmp(service, "dtc_io"))
        server = 0;
    else if (!strcmp(service, "dtc_conf"))
        server = 1;
    else
        return EPARAM;
    if (!port_attached(port))
        return ENOTOPEN;
    if (!(c = malloc(sizeof *c)))
        return EALLOC;
    c->server = server;
    c->id = next_id;
    next_id = (next_id + 1) % CLIENTS;
    memset(&stats[server][c->id], 0, sizeof(client_stats));
    stats[server][c->id].size = sizeof(client_stats);
    c->next = live;
    live = c;
    *connection = c;
    return SOK;
}

void DTC_IO_Close(void *connection)
{
    conn **p;
    for (p = &live; *p; p = &(*p)->next)
    {
        if (*p == connection)
        {
            *p = (*p)->next;
            free(connection);
            return;
        }
    }
}

int DTC_IO_Local_Id(void *connection, unsigned int *local_id)
{
    if (!valid(connection))
        return EBADHANDLE;
    if (!local_id)
        return EPARAM;
    *local_id = ((conn *)connection)->id;
    return SOK;
}

int SD_DTC_IO_Execute_Command(void *connection, int command,
                              unsigned int nparms, const unsigned int *in,
                              unsigned int *out, unsigned int *count,
                              int server, int client, client_stats *ret)
{
    conn *c = connection;
    client_stats *st;

    if (!valid(c))
        return EBADHANDLE;
    if (!count)
        return EPARAM;
    switch (command)
    {
    case 2:
        if (nparms && (!in || !out))
            return EPARAM;
        if (nparms)
            memmove(out, in, nparms * sizeof *in);
        if (nparms == 2 && in[0] == QUERY_KEY)
            out[1] = FEATURES;
        *count = nparms;
        st = &stats[c->server][c->id];
        tally(st->h2t, nparms);
        tally(st->t2h, nparms);
        return SOK;
    case 14:
    case 79:
        if (!ret || server < 0 || server >= SERVERS || client < 0
            || client >= CLIENTS)
            return EPARAM;
        *ret = stats[server][client];
        if (ret->size)
            ret->version = command == 14 ? 1 : 2;
        *count = 0;
        return SOK;
    case 80:
        *count = 0;
        return SOK;
    default:
        return EINVALIDOP;
    }
}
