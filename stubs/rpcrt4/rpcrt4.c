/*
 * A stand-in for Windows' rpcrt4.dll, used here so that Cronometrar's sequential GUID P/Invoke
 * (CronometrarChipsTimeWrapper, UuidCreateSequential) runs under Mono. It holds only that
 * function: a time-based (version 1) GUID whose timestamp, 100 ns since 1582-10-15, grows by at
 * least one on every call, with a clock sequence and node (multicast bit set, as for a host
 * without a network card address) drawn at random once per process. Returns 0 (RPC_S_OK).
 *
 *     gcc -shared -fPIC -O2 -o stubs/rpcrt4/librpcrt4.so stubs/rpcrt4/rpcrt4.c -lpthread
 */
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <time.h>

typedef struct {
    uint32_t data1;
    uint16_t data2;
    uint16_t data3;
    uint8_t data4[8];
} GUID;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static uint64_t last;
static uint8_t seq_node[8];

int32_t UuidCreateSequential(GUID *uuid)
{
    struct timespec now;
    uint64_t stamp;
    int i;

    clock_gettime(CLOCK_REALTIME, &now);
    stamp = (uint64_t)now.tv_sec * 10000000 + now.tv_nsec / 100 + 0x01B21DD213814000ULL;

    pthread_mutex_lock(&lock);
    if (last == 0) {
        FILE *random = fopen("/dev/urandom", "rb");
        if (random == NULL || fread(seq_node, 1, sizeof seq_node, random) != sizeof seq_node)
            for (i = 0; i < 8; i++)
                seq_node[i] = (uint8_t)(stamp >> (i * 5));
        if (random != NULL)
            fclose(random);
        seq_node[0] = (seq_node[0] & 0x3F) | 0x80; /* RFC 4122 variant */
        seq_node[2] |= 0x01;                       /* multicast bit: not a card address */
    }
    if (stamp <= last)
        stamp = last + 1;
    last = stamp;
    pthread_mutex_unlock(&lock);

    uuid->data1 = (uint32_t)stamp;
    uuid->data2 = (uint16_t)(stamp >> 32);
    uuid->data3 = (uint16_t)(((stamp >> 48) & 0x0FFF) | 0x1000);
    for (i = 0; i < 8; i++)
        uuid->data4[i] = seq_node[i];
    return 0;
}
