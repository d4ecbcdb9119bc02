/*
 * Stand-in for the native VELSATOUsbIntf.dll that VELSATO.Interface.UsbInterface calls, which
 * cannot be had on this machine. It has only the five functions that UsbInterface imports, and
 * reaches printer stand-ins (stubs/PrinterStandIn) over TCP in place of USB printers.
 *
 * The setting VELSATO_USB_PRINTERS (environment) names the printers:
 *     VELSATO_USB_PRINTERS="S3SIM0001=127.0.0.1:50020;S3SIM0002=127.0.0.1:50021"
 * GetPrintersBySerial lists their serial numbers; Open connects to the one whose serial it is
 * given; SendData and ReadData carry the bytes; Close drops the connection.
 */
#include <errno.h>
#include <netdb.h>
#include <netinet/in.h>
#include <netinet/tcp.h>
#include <poll.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <unistd.h>

#define USB_ERROR_OPEN_FAILED  -1000
#define USB_ERROR_WRITE_FAILED -1001
#define USB_ERROR_READ_FAILED  -1002
#define USB_ERROR_READ_TIMEOUT -1003

/* Calls fn for each "serial=host:port" entry of the setting until it returns non-zero. */
static int each_printer(int (*fn)(const char *serial, const char *address, void *arg), void *arg)
{
    const char *setting = getenv("VELSATO_USB_PRINTERS");
    char *list, *entry, *save = NULL;
    int ret = 0;

    if (setting == NULL)
        return 0;
    list = strdup(setting);
    for (entry = strtok_r(list, ";", &save); entry != NULL && ret == 0; entry = strtok_r(NULL, ";", &save)) {
        char *eq = strchr(entry, '=');
        if (eq == NULL)
            continue;
        *eq = '\0';
        ret = fn(entry, eq + 1, arg);
    }
    free(list);
    return ret;
}

struct listing { char *buf; int size; int used; int count; };

static int add_serial(const char *serial, const char *address, void *arg)
{
    struct listing *l = arg;
    int len = (int)strlen(serial) + (l->count > 0 ? 1 : 0);

    (void)address;
    if (l->used + len + 1 > l->size)
        return 1;
    if (l->count > 0)
        l->buf[l->used++] = ';';
    strcpy(l->buf + l->used, serial);
    l->used += (int)strlen(serial);
    l->count++;
    return 0;
}

int GetPrintersBySerial(char *lpszPrinters, int dwPrintersBufferSize)
{
    struct listing l = { lpszPrinters, dwPrintersBufferSize, 0, 0 };

    if (dwPrintersBufferSize > 0)
        lpszPrinters[0] = '\0';
    each_printer(add_serial, &l);
    return l.count;
}

struct opening { const char *serial; intptr_t fd; };

static int connect_printer(const char *serial, const char *address, void *arg)
{
    struct opening *o = arg;
    struct addrinfo hints, *res, *ai;
    char host[256];
    const char *colon = strrchr(address, ':');
    int one = 1;

    if (strcmp(serial, o->serial) != 0 || colon == NULL || (size_t)(colon - address) >= sizeof(host))
        return 0;
    memcpy(host, address, colon - address);
    host[colon - address] = '\0';
    memset(&hints, 0, sizeof(hints));
    hints.ai_family = AF_UNSPEC;
    hints.ai_socktype = SOCK_STREAM;
    if (getaddrinfo(host, colon + 1, &hints, &res) != 0)
        return 1;
    for (ai = res; ai != NULL; ai = ai->ai_next) {
        int fd = socket(ai->ai_family, ai->ai_socktype, ai->ai_protocol);
        if (fd < 0)
            continue;
        if (connect(fd, ai->ai_addr, ai->ai_addrlen) == 0) {
            setsockopt(fd, IPPROTO_TCP, TCP_NODELAY, &one, sizeof(one));
            o->fd = fd;
            break;
        }
        close(fd);
    }
    freeaddrinfo(res);
    return 1;
}

/* The handle is the connection's descriptor, or -1 where the printer cannot be opened. */
intptr_t Open(const char *szSerialNumber)
{
    struct opening o = { szSerialNumber, -1 };

    each_printer(connect_printer, &o);
    return o.fd;
}

int Close(intptr_t PrinterHandle)
{
    return close((int)PrinterHandle) == 0 ? 0 : -1;
}

/* Like the driver of the serial link, input that nobody read is dropped before a command goes out. */
int SendData(intptr_t PrinterHandle, const unsigned char *Buffer, int BufferLength)
{
    unsigned char scrap[4096];
    int fd = (int)PrinterHandle, sent = 0;

    while (recv(fd, scrap, sizeof(scrap), MSG_DONTWAIT) > 0)
        ;
    while (sent < BufferLength) {
        ssize_t n = send(fd, Buffer + sent, BufferLength - sent, MSG_NOSIGNAL);
        if (n < 0 && errno == EINTR)
            continue;
        if (n <= 0)
            return USB_ERROR_WRITE_FAILED;
        sent += (int)n;
    }
    return 0;
}

/* Waits up to Timeout ms for data and reads what has come, at most BytesToRead bytes. */
int ReadData(intptr_t PrinterHandle, unsigned char *Buffer, int BufferLength, int BytesToRead, int *BytesRead, int Timeout)
{
    struct pollfd p = { (int)PrinterHandle, POLLIN, 0 };
    int want = BytesToRead < BufferLength ? BytesToRead : BufferLength;
    ssize_t n;

    *BytesRead = 0;
    if (want <= 0)
        want = 1;
    n = poll(&p, 1, Timeout);
    if (n == 0)
        return USB_ERROR_READ_TIMEOUT;
    if (n < 0)
        return USB_ERROR_READ_FAILED;
    n = recv(p.fd, Buffer, want, 0);
    if (n <= 0)
        return USB_ERROR_READ_FAILED;
    *BytesRead = (int)n;
    return 0;
}
