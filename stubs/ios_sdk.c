/* Stand-in for the native iOS HTTPDNS SDK that IOSValbelixHelper reaches through DllImport("__Internal"):
 * each function it declares, built by Stubs.csproj into lib__Internal.so. Settings are kept, preloaded
 * hosts are resolved with getaddrinfo into a small cache, and the getters answer from it. Returned strings
 * are malloc'd, since the .NET marshaller frees them. No expiry, speed test or scheduling. */
#include <arpa/inet.h>
#include <netdb.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define MAX_HOSTS 64
#define TEXT_SIZE 256
#define LIST_SIZE 1024
#define JSON_BOOL(value) ((value) ? "true" : "false")

struct entry {
    char host[TEXT_SIZE];
    char ipv4[LIST_SIZE];
    char ipv6[LIST_SIZE];
};

static struct entry cache[MAX_HOSTS];
static int cached;
static int lookups;
static char accountId[TEXT_SIZE], accessKeyId[TEXT_SIZE], accesskeySecret[TEXT_SIZE];
static int cacheEnable, schedulePrefetchEnable, ispEnable, speedTestEnable, shortEnable, ipv6Enable;
static int cacheCountLimit, speedPort, timeout, scheme;
static double maxNegativeCache, maxCacheTTL;

void _setAccountId(const char *value) { snprintf(accountId, TEXT_SIZE, "%s", value); }
void _setAccessKeyId(const char *value) { snprintf(accessKeyId, TEXT_SIZE, "%s", value); }
void _setAccesskeySecret(const char *value) { snprintf(accesskeySecret, TEXT_SIZE, "%s", value); }
void _setCacheEnable(int enable) { cacheEnable = enable; }
void _setSchedulePrefetchEnable(int enable) { schedulePrefetchEnable = enable; }
void _setIspEnable(int enable) { ispEnable = enable; }
void _setSpeedTestEnable(int enable) { speedTestEnable = enable; }
void _setShortEnable(int enable) { shortEnable = enable; }
void _setIpv6Enable(int enable) { ipv6Enable = enable; }
void _setCacheCountLimit(int value) { cacheCountLimit = value; }
void _setSpeedPort(int value) { speedPort = value; }
void _setTimeout(int value) { timeout = value; }
void _setScheme(int value) { scheme = value; }
void _setMaxNegativeCache(double value) { maxNegativeCache = value; }
void _setMaxCacheTTL(double value) { maxCacheTTL = value; }

static void append(char *list, const char *ip) {
    size_t used = strlen(list);
    snprintf(list + used, LIST_SIZE - used, "%s%s", used ? ";" : "", ip);
}

static void resolve(struct entry *entry) {
    struct addrinfo hints = {0}, *found, *address;
    char ip[INET6_ADDRSTRLEN];
    hints.ai_socktype = SOCK_STREAM;
    entry->ipv4[0] = entry->ipv6[0] = '\0';
    lookups++;
    if (getaddrinfo(entry->host, NULL, &hints, &found) != 0) {
        return;
    }
    for (address = found; address; address = address->ai_next) {
        if (address->ai_family == AF_INET) {
            inet_ntop(AF_INET, &((struct sockaddr_in *)address->ai_addr)->sin_addr, ip, sizeof ip);
            append(entry->ipv4, ip);
        } else if (address->ai_family == AF_INET6) {
            inet_ntop(AF_INET6, &((struct sockaddr_in6 *)address->ai_addr)->sin6_addr, ip, sizeof ip);
            append(entry->ipv6, ip);
        }
    }
    freeaddrinfo(found);
}

static struct entry *find(const char *host) {
    for (int i = 0; i < cached; i++) {
        if (strcasecmp(cache[i].host, host) == 0) {
            return &cache[i];
        }
    }
    return NULL;
}

void _setPreloadDomains(const char *list) {
    char *hosts = strdup(list), *rest = hosts, *host;
    while ((host = strtok_r(rest, ";", &rest)) != NULL) {
        struct entry *entry = find(host);
        if (entry == NULL && cached < MAX_HOSTS) {
            entry = &cache[cached++];
            snprintf(entry->host, TEXT_SIZE, "%s", host);
        }
        if (entry != NULL) {
            resolve(entry);
        }
    }
    free(hosts);
}

/* "" for a host not cached; IPv6 only after _setIpv6Enable. */
static char *byCache(const char *host, int ipv4, int ipv6) {
    struct entry *entry = find(host);
    const char *v4 = entry && ipv4 ? entry->ipv4 : "";
    const char *v6 = entry && ipv6 && ipv6Enable ? entry->ipv6 : "";
    char *answer = malloc(2 * LIST_SIZE);
    snprintf(answer, 2 * LIST_SIZE, "%s%s%s", v4, *v4 && *v6 ? ";" : "", v6);
    return answer;
}

char *_getIpsByCacheWithDomain(const char *host, int expiredIPEnabled) { return byCache(host, 1, 1); }
char *_getIpv4ByCacheWithDomain(const char *host, int expiredIPEnabled) { return byCache(host, 1, 0); }
char *_getIpv6ByCacheWithDomain(const char *host, int expiredIPEnabled) { return byCache(host, 0, 1); }

char *_getRequestReportInfo(void) {
    char *report = malloc(2048);
    snprintf(report, 2048,
        "{\"accountId\":\"%s\",\"accessKeyId\":\"%s\",\"cacheEnable\":%s,\"schedulePrefetchEnable\":%s,"
        "\"ispEnable\":%s,\"speedTestEnable\":%s,\"shortEnable\":%s,\"ipv6Enable\":%s,\"cacheCountLimit\":%d,"
        "\"speedPort\":%d,\"timeout\":%d,\"scheme\":%d,\"maxNegativeCache\":%g,\"maxCacheTTL\":%g,\"lookups\":%d}",
        accountId, accessKeyId, JSON_BOOL(cacheEnable), JSON_BOOL(schedulePrefetchEnable), JSON_BOOL(ispEnable),
        JSON_BOOL(speedTestEnable), JSON_BOOL(shortEnable), JSON_BOOL(ipv6Enable), cacheCountLimit, speedPort,
        timeout, scheme, maxNegativeCache, maxCacheTTL, lookups);
    return report;
}
