/*///////////////////////////////////////////////////////////////////
	MovoEther stand-in
	A small native replacement for the vendor's MovoEther.dll, built
	with gcc into libMovoEther.so, with the Movo devices as a plain
	in-memory stand-in inside it. It is not the vendor's library and
	talks to no network: the devices are the IPv4 addresses listed in
	the setting MOVO_DEVICES (e.g. "127.0.0.2,127.0.0.3").
/////////////////////////////////////////////////////////////////////*/
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <ifaddrs.h>
#include <net/if.h>
#include <netinet/in.h>
#include <arpa/inet.h>

// Same values as MovoAPI
#define MOVO_MAX_DEV 32
#define MOVO_MAX_DDA 60
#define MOVO_MAX_LOG 50
#define MOVO_SUCCESS 0
#define MOVO_FAILURE (-1)
#define MOVO_NODATA 0
#define MOVO_HASDATA 1
#define MOVO_SET8 0x0001
#define MOVO_SET16 0x0002
#define MOVO_SET32 0x0004
#define MOVO_GET8 0x0005
#define MOVO_GET16 0x0006
#define MOVO_GET32 0x0008
#define MOVO_NAK_BUSY 0xE000
#define MOVO_NAK_WDATA 0xE001
#define MOVO_NAK_WADRS 0xE002
#define MOVO_NAK_WSIZE 0xE003
#define MOVO_NAK_UNDEF 0xE00F
#define MOVO_NAK_CONN 0xE020
#define MOVO_NAK_WARG 0xE021
#define MOVO_NAK_IBUF 0xE022
#define MOVO_NAK_WID 0xE023
#define MOVO_NAK_TOUT 0xE024
#define MOVO_NAK_FULL 0xE025
#define MOVO_NAK_NODEV 0xE026
#define MOVO_NAK_NODATA 0xE027
#define MOVO_NAK_NODLL 0xE030
#define MOVO_NAK_SEND 0xE040
#define MOVO_NAK_RECV 0xE041
#define MOVO_NAK_WIP 0xE042

#define MAX_SEL 4       // device selectors 0..3
#define MAX_IF 16       // interfaces kept per selector
#define MAX_TEXT 63     // MovoAPI hands at least a StringBuilder(64)
#define MEM_SIZE 4096   // bytes of memory per device

typedef struct { unsigned short cmd; } MOVO_VAR;
typedef struct { unsigned short cmd; unsigned short addr; } MOVO_VAR2;
typedef struct { unsigned short addr; unsigned short size; } COM_BIN;
typedef struct { int id; } DDA_INFO;
typedef struct { int data; } DDA_DATA;

//*******************************************
//* The devices, shared by all selectors
//*******************************************
typedef struct
{
	uint32_t ip;
	unsigned char mem[MEM_SIZE];
	int pos, nlog, log[MOVO_MAX_LOG];
} DEVICE;

static DEVICE devs[MOVO_MAX_DEV + 1];  // by MvID, from 1
static int ndev;

//*******************************************
//* The state of one device selector
//*******************************************
typedef struct
{
	int nif, cur;
	uint32_t ip[MAX_IF], mask[MAX_IF];
	unsigned char conn[MOVO_MAX_DEV + 1];
	unsigned char comid;
	int hasreply;
	char reply[MAX_TEXT + 1];
	struct { int has, size; uint32_t value; } pend[MOVO_MAX_DEV + 1];
	int ddaid[MOVO_MAX_DEV + 1], nextid;
	int timeout, error;
} SELECTOR;

static SELECTOR sels[MAX_SEL] = { [0 ... MAX_SEL - 1] = { .cur = -1, .timeout = 1000 } };

#define GET_SEL(s, iDevSel) SELECTOR *s = get_sel(iDevSel); if (!s) return MOVO_FAILURE
#define NEED_DEV(s, MvID) if (!connected(s, MvID)) return fail(s, MOVO_NAK_WID)

static SELECTOR *get_sel(int iDevSel)
{
	return iDevSel >= 0 && iDevSel < MAX_SEL ? &sels[iDevSel] : NULL;
}

static int fail(SELECTOR *s, int code)
{
	s->error = code;
	return MOVO_FAILURE;
}

static void copy_text(char *dest, const char *src)
{
	snprintf(dest, MAX_TEXT + 1, "%s", src);
}

//*******************************************
//* Library version
//*******************************************
void GetLibVersion(char *szVer)
{
	copy_text(szVer, "MovoEther stand-in 1.0");
}

//*******************************************
//* Host interfaces
//*******************************************
int SearchInterface(int iDevSel)
{
	GET_SEL(s, iDevSel);
	struct ifaddrs *list, *p;

	s->nif = 0;
	s->cur = -1;
	if (getifaddrs(&list) != 0) return MOVO_SUCCESS;
	for (p = list; p && s->nif < MAX_IF; p = p->ifa_next)
	{
		if (!p->ifa_addr || p->ifa_addr->sa_family != AF_INET || !(p->ifa_flags & IFF_UP)) continue;
		s->ip[s->nif] = ntohl(((struct sockaddr_in *)p->ifa_addr)->sin_addr.s_addr);
		s->mask[s->nif] = ntohl(((struct sockaddr_in *)p->ifa_netmask)->sin_addr.s_addr);
		s->nif++;
	}
	freeifaddrs(list);
	return s->nif;
}

int GetInterfaceNum(int iDevSel)
{
	GET_SEL(s, iDevSel);
	return s->nif;
}

static int host_addr(int iDevSel, int iInterface, int netmask, char *szText, int *pValue)
{
	GET_SEL(s, iDevSel);
	uint32_t v;

	if (iInterface < 0 || iInterface >= s->nif) return fail(s, MOVO_NAK_WARG);
	v = netmask ? s->mask[iInterface] : s->ip[iInterface];
	snprintf(szText, MAX_TEXT + 1, "%u.%u.%u.%u", v >> 24, (v >> 16) & 255, (v >> 8) & 255, v & 255);
	*pValue = (int)v;
	return MOVO_SUCCESS;
}

int GetHostIP(int iDevSel, int iInterface, char *szIP, int *pIP)
{
	return host_addr(iDevSel, iInterface, 0, szIP, pIP);
}

int GetHostSN(int iDevSel, int iInterface, char *szSN, int *pSN)
{
	return host_addr(iDevSel, iInterface, 1, szSN, pSN);
}

int SetInterface(int iDevSel, int iInterface)
{
	GET_SEL(s, iDevSel);
	if (iInterface < 0 || iInterface >= s->nif) return fail(s, MOVO_NAK_WARG);
	s->cur = iInterface;
	return MOVO_SUCCESS;
}

//*******************************************
//* Finding and connecting devices
//*******************************************
static void read_devices(void)
{
	char list[1024], *tok, *save;
	const char *env = getenv("MOVO_DEVICES");
	struct in_addr a;

	ndev = 0;
	snprintf(list, sizeof list, "%s", env ? env : "");
	for (tok = strtok_r(list, ",", &save); tok && ndev < MOVO_MAX_DEV; tok = strtok_r(NULL, ",", &save))
		if (inet_pton(AF_INET, tok, &a) == 1) devs[++ndev].ip = ntohl(a.s_addr);
}

// A device search reads the devices anew; it needs a current interface
static int search(SELECTOR *s)
{
	if (s->cur < 0) return 0;
	read_devices();
	return 1;
}

static int reachable(SELECTOR *s, int k)
{
	uint32_t m = s->mask[s->cur];
	return (devs[k].ip & m) == (s->ip[s->cur] & m);
}

static int connected(SELECTOR *s, unsigned char MvID)
{
	return MvID >= 1 && MvID <= MOVO_MAX_DEV && s->conn[MvID];
}

// Adds an entry of len chars to a ',' separated list while it fits
static void append(char *list, const char *entry, size_t len)
{
	size_t n = strlen(list);
	if (n + (n > 0) + len > MAX_TEXT) return;
	if (n > 0) list[n++] = ',';
	memcpy(list + n, entry, len);
	list[n + len] = 0;
}

// Lists the reachable devices, or the connected ones, in the given layout
static int list_devices(SELECTOR *s, int conn, const char *layout, size_t len, char *szList)
{
	char e[16];
	int k, n = 0;

	szList[0] = 0;
	for (k = 1; k <= ndev; k++)
	{
		if (conn ? !s->conn[k] : !reachable(s, k)) continue;
		snprintf(e, sizeof e, layout, devs[k].ip & 255, k, devs[k].ip & 0xFFFFFF);
		append(szList, e, len);
		n++;
	}
	return n;
}

int SearchDevice(int iDevSel, char *szList)
{
	GET_SEL(s, iDevSel);
	if (!search(s)) return fail(s, MOVO_NAK_CONN);
	return list_devices(s, 0, "%03u", 3, szList);
}

int GetAllDeviceInfo(int iDevSel, char *szList)
{
	GET_SEL(s, iDevSel);
	if (!search(s)) return fail(s, MOVO_NAK_CONN);
	// [0..2] MvIP, [3] MvID, [4] version, [5] ' ', [6..11] serial
	if (list_devices(s, 0, "%03u%c1 %06X", 12, szList) == 0) return fail(s, MOVO_NAK_NODEV);
	return MOVO_SUCCESS;
}

int ConnectAll(int iDevSel, char *szList)
{
	GET_SEL(s, iDevSel);
	int k, n = 0;

	if (!search(s)) return fail(s, MOVO_NAK_CONN);
	for (k = 1; k <= ndev; k++)
	{
		if (!reachable(s, k)) continue;
		s->conn[k] = 1;
		szList[n++] = (char)k;
	}
	szList[n] = 0;
	return n ? MOVO_SUCCESS : fail(s, MOVO_NAK_NODEV);
}

int ConnectGroup(int iDevSel, char *szList)
{
	GET_SEL(s, iDevSel);
	unsigned char *p;
	int missing = 0;

	if (!search(s)) return fail(s, MOVO_NAK_CONN);
	for (p = (unsigned char *)szList; *p; p++)
	{
		if (*p <= ndev && reachable(s, *p)) s->conn[*p] = 1;
		else missing = 1;
	}
	return missing ? fail(s, MOVO_NAK_NODEV) : MOVO_SUCCESS;
}

int AddDevice(int iDevSel, char *pMvID, char *szIP)
{
	GET_SEL(s, iDevSel);
	struct in_addr a;
	int k;

	if (inet_pton(AF_INET, szIP, &a) != 1) return fail(s, MOVO_NAK_WARG);
	read_devices();
	for (k = 1; k <= ndev; k++)
	{
		if (devs[k].ip != ntohl(a.s_addr)) continue;
		s->conn[k] = 1;
		*pMvID = (char)k;
		return MOVO_SUCCESS;
	}
	return fail(s, MOVO_NAK_NODEV);
}

void DisconnectAll(int iDevSel)
{
	SELECTOR *s = get_sel(iDevSel);
	if (s) memset(s->conn, 0, sizeof s->conn);
}

void DisconnectGroup(int iDevSel, char *szList)
{
	SELECTOR *s = get_sel(iDevSel);
	unsigned char *p;

	if (!s) return;
	for (p = (unsigned char *)szList; *p; p++)
		if (*p <= MOVO_MAX_DEV) s->conn[*p] = 0;
}

int GetConnectedDeviceInfo(int iDevSel, char *szList)
{
	GET_SEL(s, iDevSel);
	// [0..2] MvIP, [3] MvID, [4] ' ', [5] version
	list_devices(s, 1, "%03u%c 1", 6, szList);
	return MOVO_SUCCESS;
}

//*******************************************
//* Text communication
//*******************************************
int SetComID(int iDevSel, char CommID)
{
	GET_SEL(s, iDevSel);
	NEED_DEV(s, CommID);
	s->comid = CommID;
	return MOVO_SUCCESS;
}

int GetComID(int iDevSel, char *pCommID)
{
	GET_SEL(s, iDevSel);
	if (!s->comid) return fail(s, MOVO_NAK_WID);
	*pCommID = s->comid;
	return MOVO_SUCCESS;
}

int SendCom(int iDevSel, char *szSrc)
{
	GET_SEL(s, iDevSel);
	NEED_DEV(s, s->comid);
	if (s->hasreply) return fail(s, MOVO_NAK_FULL);
	copy_text(s->reply, szSrc);
	s->hasreply = 1;
	return MOVO_SUCCESS;
}

int RecvCom(int iDevSel, char *szDest)
{
	GET_SEL(s, iDevSel);
	if (!s->hasreply) return fail(s, MOVO_NAK_NODATA);
	copy_text(szDest, s->reply);
	s->hasreply = 0;
	return MOVO_SUCCESS;
}

//*******************************************
//* Device memory, values little endian
//*******************************************
static uint32_t load(const void *data, int size)
{
	return size == 1 ? *(const uint8_t *)data : size == 2 ? *(const uint16_t *)data : *(const uint32_t *)data;
}

static void store(void *data, int size, uint32_t v)
{
	if (size == 1) *(uint8_t *)data = (uint8_t)v;
	else if (size == 2) *(uint16_t *)data = (uint16_t)v;
	else *(uint32_t *)data = v;
}

static uint32_t peek(int MvID, long addr, int size)
{
	uint32_t v = 0;
	int i;
	for (i = 0; i < size; i++) v |= (uint32_t)devs[MvID].mem[addr + i] << (8 * i);
	return v;
}

// Writes size bytes of *data at addr, or reads them into *data
static int mem_io(SELECTOR *s, unsigned char MvID, int write, long addr, int size, void *data)
{
	int i;
	uint32_t v;

	if (size != 1 && size != 2 && size != 4) return fail(s, MOVO_NAK_WSIZE);
	if (addr < 0 || addr + size > MEM_SIZE) return fail(s, MOVO_NAK_WADRS);
	if (!write)
	{
		store(data, size, peek(MvID, addr, size));
		return MOVO_SUCCESS;
	}
	v = load(data, size);
	for (i = 0; i < size; i++) devs[MvID].mem[addr + i] = (unsigned char)(v >> (8 * i));
	return MOVO_SUCCESS;
}

// Size in bytes of a MOVO_SETn or MOVO_GETn command, 0 for any other
static int cmd_size(unsigned short cmd, int *write)
{
	*write = cmd == MOVO_SET8 || cmd == MOVO_SET16 || cmd == MOVO_SET32;
	switch (cmd)
	{
	case MOVO_SET8: case MOVO_GET8: return 1;
	case MOVO_SET16: case MOVO_GET16: return 2;
	case MOVO_SET32: case MOVO_GET32: return 4;
	}
	return 0;
}

int Movo_DataIO(int iDevSel, char MvID, MOVO_VAR2 *pMVar2, void *data)
{
	GET_SEL(s, iDevSel);
	int write, size = cmd_size(pMVar2->cmd, &write);

	NEED_DEV(s, MvID);
	if (!size) return fail(s, MOVO_NAK_UNDEF);
	return mem_io(s, MvID, write, pMVar2->addr, size, data);
}

int GetComAddr(int iDevSel, char *szSrc, COM_BIN *pCombin)
{
	GET_SEL(s, iDevSel);
	char *end;
	unsigned long addr, bits;

	addr = strtoul(szSrc, &end, 16);
	if (end == szSrc || *end != ':' || addr > 0xFFFF) return fail(s, MOVO_NAK_WARG);
	bits = strtoul(end + 1, &end, 10);
	if (*end || (bits != 8 && bits != 16 && bits != 32)) return fail(s, MOVO_NAK_WARG);
	pCombin->addr = (unsigned short)addr;
	pCombin->size = (unsigned short)(bits / 8);
	return MOVO_SUCCESS;
}

int Movo_ComAddrIO(int iDevSel, char MvID, int mode, COM_BIN *pCombin, void *data)
{
	GET_SEL(s, iDevSel);
	NEED_DEV(s, MvID);
	if (mode != MOVO_HASDATA && mode != MOVO_NODATA) return fail(s, MOVO_NAK_WARG);
	return mem_io(s, MvID, mode == MOVO_HASDATA, pCombin->addr, pCombin->size, data);
}

//*******************************************
//* Requested data
//*******************************************
int DataRequest(int iDevSel, char MvID, int target, MOVO_VAR *pMVar, void *src)
{
	GET_SEL(s, iDevSel);
	int write, size = cmd_size(pMVar->cmd, &write);
	unsigned char id = MvID;

	NEED_DEV(s, id);
	if (!size) return fail(s, MOVO_NAK_UNDEF);
	if (mem_io(s, id, write, target, size, src) != MOVO_SUCCESS) return MOVO_FAILURE;
	s->pend[id].has = 1;
	s->pend[id].size = size;
	s->pend[id].value = peek(id, target, size);
	return MOVO_SUCCESS;
}

int CheckInit(int iDevSel, char MvID)
{
	GET_SEL(s, iDevSel);
	NEED_DEV(s, MvID);
	return s->pend[(unsigned char)MvID].has;
}

int GetValue(int iDevSel, char MvID, void *dest)
{
	GET_SEL(s, iDevSel);
	unsigned char id = MvID;

	NEED_DEV(s, id);
	if (!s->pend[id].has) return fail(s, MOVO_NAK_NODATA);
	store(dest, s->pend[id].size, s->pend[id].value);
	s->pend[id].has = 0;
	return MOVO_SUCCESS;
}

//*******************************************
//* DDA motion
//*******************************************
int InitDda(int iDevSel, char MvID, int S_time, int mode, int feedfwd, DDA_INFO *pInfo)
{
	GET_SEL(s, iDevSel);
	unsigned char id = MvID;

	NEED_DEV(s, id);
	if (S_time <= 0) return fail(s, MOVO_NAK_WARG);
	devs[id].pos = 0;
	devs[id].nlog = 0;
	s->ddaid[id] = pInfo->id = ++s->nextid;
	return MOVO_SUCCESS;
}

int SetDda(int iDevSel, char MvID, int number, DDA_DATA *src, DDA_DATA *dest, DDA_INFO *pInfo)
{
	GET_SEL(s, iDevSel);
	unsigned char id = MvID;
	DEVICE *d;
	int i;

	NEED_DEV(s, id);
	d = &devs[id];
	if (!s->ddaid[id] || pInfo->id != s->ddaid[id]) return fail(s, MOVO_NAK_WID);
	if (number < 1 || number > MOVO_MAX_DDA) return fail(s, MOVO_NAK_WSIZE);
	for (i = 0; i < number; i++)
	{
		d->pos += src[i].data;
		if (d->nlog < MOVO_MAX_LOG) d->log[d->nlog++] = d->pos;
	}
	dest->data = d->pos;
	return MOVO_SUCCESS;
}

int GetLog(int iDevSel, char MvID, unsigned short max, unsigned short *pNumber, DDA_DATA *dest)
{
	GET_SEL(s, iDevSel);
	unsigned char id = MvID;
	DEVICE *d;
	int i, n;

	NEED_DEV(s, id);
	d = &devs[id];
	n = max < d->nlog ? max : d->nlog;
	for (i = 0; i < n; i++) dest[i].data = d->log[i];
	*pNumber = (unsigned short)n;
	d->nlog = 0;
	return MOVO_SUCCESS;
}

//*******************************************
//* Errors
//*******************************************
static const struct { int code; const char *text; } error_texts[] =
{
	{ 0, "No error" },
	{ MOVO_NAK_BUSY, "Device busy" },
	{ MOVO_NAK_WDATA, "Wrong data" },
	{ MOVO_NAK_WADRS, "Wrong address" },
	{ MOVO_NAK_WSIZE, "Wrong size" },
	{ MOVO_NAK_UNDEF, "Undefined command" },
	{ MOVO_NAK_CONN, "No interface set" },
	{ MOVO_NAK_WARG, "Wrong argument" },
	{ MOVO_NAK_IBUF, "Input buffer error" },
	{ MOVO_NAK_WID, "Wrong ID" },
	{ MOVO_NAK_TOUT, "Timeout" },
	{ MOVO_NAK_FULL, "Buffer full" },
	{ MOVO_NAK_NODEV, "No device" },
	{ MOVO_NAK_NODATA, "No data" },
	{ MOVO_NAK_NODLL, "No library" },
	{ MOVO_NAK_SEND, "Send error" },
	{ MOVO_NAK_RECV, "Receive error" },
	{ MOVO_NAK_WIP, "Wrong IP address" },
};

int GetError(int iDevSel)
{
	GET_SEL(s, iDevSel);
	return s->error;
}

int GetErrorText(int iDevSel, char *szDest)
{
	GET_SEL(s, iDevSel);
	size_t i;

	copy_text(szDest, "Unknown error");
	for (i = 0; i < sizeof error_texts / sizeof error_texts[0]; i++)
		if (error_texts[i].code == s->error) copy_text(szDest, error_texts[i].text);
	return MOVO_SUCCESS;
}

//*******************************************
//* Hex text and timeout
//*******************************************
int Movo_HexToInt(char *szHex)
{
	return (int)strtoul(szHex, NULL, 16);
}

int Movo_SetTimeout(int iDevSel, int iLength)
{
	GET_SEL(s, iDevSel);
	if (iLength <= 0) return fail(s, MOVO_NAK_WARG);
	s->timeout = iLength;
	return MOVO_SUCCESS;
}

int Movo_GetTimeout(int iDevSel, int *piLength)
{
	GET_SEL(s, iDevSel);
	*piLength = s->timeout;
	return MOVO_SUCCESS;
}
