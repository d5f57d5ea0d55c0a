/*
 * Stand-in for DeviceUart.dll, the native serial-port library, which can't be had here.
 * The ports are the names listed in the environment variable DEVICEUART_PORTS (comma-separated;
 * unset or empty means no port). Each open port has a plain stand-in chip on it that speaks the
 * program's wire protocol, starting at 9600 baud: SYN is answered with ACK; a command (command
 * byte, payload length low byte first, payload) is answered with ACK, then 0x01 puts the chip
 * back at 9600 baud, 0x02 sets it to 921600 >> payload[0] baud, and any other command echoes its
 * payload. The chip only hears the host while both run at the same baud; otherwise it drops what
 * it receives. Strings are UTF-16, as the caller marshals them.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define MAX_PORTS 16
#define MAX_NAME 64
#define MAX_FRAME (3 + 65535)
#define SYN 0x16
#define ACK 0x06

typedef struct
{
    int hostBaud;
    int chipBaud;
    int timeout;
    unsigned char in[MAX_FRAME];  /* what the chip has heard of the current command */
    int inLen;
    unsigned char out[MAX_FRAME]; /* what the chip has sent and the host has not read */
    int outLen;
} Port;

static char names[MAX_PORTS][MAX_NAME];
static int numPorts;

/* Like a real receive buffer, it drops what comes when it is full. */
static void chipSend(Port *port, const unsigned char *data, int length)
{
    if (length > MAX_FRAME - port->outLen)
        length = MAX_FRAME - port->outLen;
    memcpy(port->out + port->outLen, data, length);
    port->outLen += length;
}

static void chipHear(Port *port, unsigned char b)
{
    static const unsigned char ack = ACK;
    int length;
    if (port->inLen == 0 && b == SYN)
    {
        chipSend(port, &ack, 1);
        return;
    }
    port->in[port->inLen++] = b;
    if (port->inLen < 3)
        return;
    length = port->in[1] | port->in[2] << 8;
    if (port->inLen < 3 + length)
        return;
    port->inLen = 0;
    chipSend(port, &ack, 1);
    if (port->in[0] == 0x01)
        port->chipBaud = 9600;
    else if (port->in[0] == 0x02 && length > 0)
        port->chipBaud = 921600 >> port->in[3];
    else
        chipSend(port, port->in + 3, length);
}

int deviceUart_Scan(void)
{
    const char *list = getenv("DEVICEUART_PORTS");
    int length;
    numPorts = 0;
    while (list != NULL && *list != '\0' && numPorts < MAX_PORTS)
    {
        length = (int)strcspn(list, ",");
        if (length > 0 && length < MAX_NAME)
        {
            memcpy(names[numPorts], list, length);
            names[numPorts++][length] = '\0';
        }
        list += length;
        if (*list == ',')
            list++;
    }
    return 1;
}

int deviceUart_GetNum(void)
{
    return numPorts;
}

int deviceUart_GetNameLen(int index)
{
    return index >= 0 && index < numPorts ? (int)strlen(names[index]) : 0;
}

uint16_t *deviceUart_GetName(int index)
{
    int length = deviceUart_GetNameLen(index);
    uint16_t *name;
    int i;
    if (length == 0)
        return NULL;
    name = malloc((length + 1) * sizeof(uint16_t));
    for (i = 0; i <= length; i++)
        name[i] = (unsigned char)names[index][i];
    return name;
}

void *deviceUart_Open(const uint16_t *portName)
{
    Port *port;
    int i, j;
    deviceUart_Scan();
    for (i = 0; i < numPorts; i++)
    {
        for (j = 0; portName[j] != 0 && portName[j] == (unsigned char)names[i][j]; j++)
            ;
        if (portName[j] == 0 && names[i][j] == '\0')
        {
            port = calloc(1, sizeof(Port));
            port->hostBaud = port->chipBaud = 9600;
            return port;
        }
    }
    return NULL;
}

void deviceUart_Close(void *handle)
{
    free(handle);
}

/* The calls below fail (return 0) for a port that is not open. */
int deviceUart_SetBaud(void *handle, int baud)
{
    if (handle == NULL)
        return 0;
    ((Port *)handle)->hostBaud = baud;
    return 1;
}

int deviceUart_SetTimeout(void *handle, int timeout)
{
    if (handle == NULL)
        return 0;
    ((Port *)handle)->timeout = timeout;
    return 1;
}

int deviceUart_RxFlush(void *handle)
{
    if (handle == NULL)
        return 0;
    ((Port *)handle)->outLen = 0;
    return 1;
}

int deviceUart_Tx(void *handle, const unsigned char *data, int length)
{
    Port *port = handle;
    int i;
    if (port == NULL)
        return 0;
    for (i = 0; i < length; i++)
    {
        if (port->hostBaud == port->chipBaud)
            chipHear(port, data[i]);
    }
    return length;
}

/* Nothing is pending until the host sends, so an empty read is the timeout. */
int deviceUart_Rx(void *handle, unsigned char *buffer, int length)
{
    Port *port = handle;
    int count;
    if (port == NULL)
        return 0;
    count = length < port->outLen ? length : port->outLen;
    memcpy(buffer, port->out, count);
    memmove(port->out, port->out + count, port->outLen - count);
    port->outLen -= count;
    return count;
}
