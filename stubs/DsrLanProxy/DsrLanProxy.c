/*
 * DsrLanProxy: a replacement for DsrLanProxy.dll, the recorder maker's native LAN library, which
 * is not available. This is outside code standing in for that library (stubs/, no tests of its
 * own), written from its callers: the twelve functions declared in LanBase.cs, doing the real work
 * over TCP. Built by DsrLanProxy.csproj with gcc into libDsrLanProxy.so beside BelvoRia.exe.
 *
 * Wire text: the recorder's own line protocol, the one the serial link speaks through BaseTerm.
 *   PC -> recorder:  "@SN!AT+<Name>[=<value>]" CR LF  (no "@SN!" when the serial number is empty)
 *   recorder -> PC:  the echo "AT+<Name>" CR LF, "Key=Value" CR LF lines, then "OK!" or "ERROR!" CR LF.
 *   <Name> is the tagDSRCMDID member (BaseTerm.2.cs) after "enumCmd_" and a leading "cmd":
 *   enumCmd_SetTime -> AT+SetTime=yy-MM-dd HH:mm:ss, enumCmd_BackStandby -> AT+BackStandby,
 *   enumCmd_cmdTakeRecordInfo -> AT+TakeRecordInfo.
 *   AT+TakeRecordData is answered by the echo, binary packets (one count byte n of 1..10, then n
 *   records of 6 bytes: meter Int16 LE, temperature Int16 LE, humidity Int16 LE or a signed byte
 *   and 0) and "\r\nOK!\r\n".
 * Results are CCommandExecuteResult values: 0 ERROR, 1 OK, 2 TIMEOUT (also no connection),
 * 4 IDLE (nothing sent yet), 5 DOWNLOADFINISHED. TakeCommandData gives the Key=Value lines of the
 * last reply joined by CR LF, or one "meter,temperature,humidity" line per downloaded record.
 */
#include <netdb.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <sys/time.h>
#include <unistd.h>

#define RESULT_ERROR 0
#define RESULT_OK 1
#define RESULT_TIMEOUT 2
#define RESULT_IDLE 4
#define RESULT_DOWNLOADFINISHED 5

#define REPLY_TIMEOUT_S 5
#define CMD_TAKERECORDDATA 34

/* tagDSRCMDID -> wire name, indexed by the enum value (0..37); 80 is ConnectHost. */
static const char *cmdNames[] = {
	"TakeProductInfo", "TakeSysState", "StopDownload", "SetTime", "SetRefresh", "SetStoreTime",
	"SetStartMode", "SetFinishMode", "SetStartTime", "SetFinishTime", "SetStoreNum",
	"SetStartDelayTime", "SetLcdMode", "SetTemperUnit", "SetBackLight", "SetBLTime", "SetBeepTime",
	"SetPowerMode", "SetTemperatureUpLimit", "SetTemperatureLowLimit", "SetHumidityUpLimit",
	"SetHumidityLowLimit", "SetAirPressUpLimit", "SetAirPressLowLimit", "SetDelAfterSend",
	"BackStandby", "StartRecord", "ClearRecord", "StartCalibrate", "EnterSleep",
	"SetTemperature2UpLimit", "SetTemperature2LowLimit", "TakeRecordInfo", "TakeRecordSet",
	"TakeRecordData", "TakeRealData", "TakeParamSet", "DownLoadAck"
};

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static int sock = -1;
static unsigned char rxBuf[4096];
static int rxLen, rxPos;
static int lastState = RESULT_IDLE;
static char *data;
static size_t dataLen, dataCap;

static const char *CmdName(int nCmdID)
{
	if (nCmdID >= 0 && nCmdID < (int)(sizeof(cmdNames) / sizeof(cmdNames[0])))
		return cmdNames[nCmdID];
	return nCmdID == 80 ? "ConnectHost" : NULL;
}

/* Appends one line to the reply text, lines joined by CR LF. */
static void AddLine(const char *line)
{
	size_t n = strlen(line);
	if (dataLen + n + 3 > dataCap) {
		dataCap = (dataLen + n + 3) * 2;
		data = realloc(data, dataCap);
	}
	if (dataLen > 0) {
		memcpy(data + dataLen, "\r\n", 2);
		dataLen += 2;
	}
	memcpy(data + dataLen, line, n + 1);
	dataLen += n;
}

/* Next received byte, or -1 on timeout or a closed connection. */
static int RecvByte(void)
{
	if (rxPos == rxLen) {
		int n = recv(sock, rxBuf, sizeof(rxBuf), 0);
		if (n <= 0)
			return -1;
		rxLen = n;
		rxPos = 0;
	}
	return rxBuf[rxPos++];
}

/* One line without its CR LF; returns -1 on timeout. */
static int RecvLine(char *line, int size)
{
	int c, n = 0;
	while ((c = RecvByte()) >= 0) {
		if (c == '\n') {
			if (n > 0 && line[n - 1] == '\r')
				n--;
			line[n] = 0;
			return n;
		}
		if (n < size - 1)
			line[n++] = (char)c;
	}
	return -1;
}

/* The packets of a download after its echo, up to the closing OK!. */
static int RecvRecords(int nHumidityDot)
{
	unsigned char rec[6];
	char line[64];
	int c, i, k;
	while ((c = RecvByte()) >= 0) {
		if (c < 1 || c > 10) {
			rxPos--;
			while (RecvLine(line, sizeof(line)) >= 0)
				if (line[0])
					return strcmp(line, "OK!") == 0 ? RESULT_DOWNLOADFINISHED : RESULT_ERROR;
			return RESULT_TIMEOUT;
		}
		for (i = 0; i < c; i++) {
			for (k = 0; k < 6; k++) {
				int b = RecvByte();
				if (b < 0)
					return RESULT_TIMEOUT;
				rec[k] = (unsigned char)b;
			}
			snprintf(line, sizeof(line), "%d,%d,%d", (int16_t)(rec[0] | rec[1] << 8),
				(int16_t)(rec[2] | rec[3] << 8),
				nHumidityDot > 0 ? (int16_t)(rec[4] | rec[5] << 8) : (signed char)rec[4]);
			AddLine(line);
		}
	}
	return RESULT_TIMEOUT;
}

/* Sends "[@SN!]text" CR LF and reads the reply; sets and returns the command's result.
   A NULL text (a command id with no name) is an error and sends nothing. */
static int Execute(const char *sn, const char *text, int nHumidityDot)
{
	char line[1024];
	int echoed = 0, result = RESULT_TIMEOUT;
	size_t n;
	char *out;

	pthread_mutex_lock(&lock);
	dataLen = 0;
	if (data)
		data[0] = 0;
	if (!text)
		result = RESULT_ERROR;
	else if (sock >= 0) {
		/* A late reply to an earlier command is dropped. */
		rxLen = rxPos = 0;
		while (recv(sock, rxBuf, sizeof(rxBuf), MSG_DONTWAIT) > 0)
			;
		n = strlen(text) + (sn ? strlen(sn) : 0) + 5;
		out = malloc(n);
		if (sn && sn[0])
			snprintf(out, n, "@%s!%s\r\n", sn, text);
		else
			snprintf(out, n, "%s\r\n", text);
		if (send(sock, out, strlen(out), MSG_NOSIGNAL) == (ssize_t)strlen(out)) {
			while (RecvLine(line, sizeof(line)) >= 0) {
				if (!echoed) {
					echoed = strncmp(line, "AT+", 3) == 0;
					if (strcmp(line, "AT+TakeRecordData") == 0) {
						result = RecvRecords(nHumidityDot);
						break;
					}
				} else if (strcmp(line, "OK!") == 0 || strcmp(line, "ERROR!") == 0) {
					result = line[0] == 'O' ? RESULT_OK : RESULT_ERROR;
					break;
				} else {
					AddLine(line);
				}
			}
		}
		free(out);
	}
	lastState = result;
	pthread_mutex_unlock(&lock);
	return result;
}

int DLLStartup(void)
{
	return 1;
}

int ReleaseConnection(void)
{
	pthread_mutex_lock(&lock);
	if (sock >= 0)
		close(sock);
	sock = -1;
	pthread_mutex_unlock(&lock);
	return 1;
}

int DLLCleanup(void)
{
	ReleaseConnection();
	return 1;
}

/* szSrvParam is "ip\r\nport". */
int CreateConnect(const char *szSrvParam)
{
	char host[256];
	const char *port;
	struct addrinfo hints, *res, *ai;
	struct timeval tv = { REPLY_TIMEOUT_S, 0 };
	size_t n;
	int s = -1;

	ReleaseConnection();
	if (!szSrvParam || !(port = strstr(szSrvParam, "\r\n")))
		return 0;
	n = (size_t)(port - szSrvParam);
	if (n >= sizeof(host))
		return 0;
	memcpy(host, szSrvParam, n);
	host[n] = 0;
	memset(&hints, 0, sizeof(hints));
	hints.ai_family = AF_UNSPEC;
	hints.ai_socktype = SOCK_STREAM;
	if (getaddrinfo(host, port + 2, &hints, &res) != 0)
		return 0;
	for (ai = res; ai && s < 0; ai = ai->ai_next) {
		s = socket(ai->ai_family, ai->ai_socktype, ai->ai_protocol);
		if (s < 0)
			continue;
		/* On Linux the send timeout also bounds connect. */
		setsockopt(s, SOL_SOCKET, SO_RCVTIMEO, &tv, sizeof(tv));
		setsockopt(s, SOL_SOCKET, SO_SNDTIMEO, &tv, sizeof(tv));
		if (connect(s, ai->ai_addr, ai->ai_addrlen) != 0) {
			close(s);
			s = -1;
		}
	}
	freeaddrinfo(res);
	if (s < 0)
		return 0;
	pthread_mutex_lock(&lock);
	sock = s;
	rxLen = rxPos = 0;
	pthread_mutex_unlock(&lock);
	return 1;
}

int TakePcCommand(int nCmdID, const char *szCmdParam, int nHumidityDot)
{
	char text[64];
	const char *name = CmdName(nCmdID);
	if (name)
		snprintf(text, sizeof(text), "AT+%s", name);
	return Execute(szCmdParam, name ? text : NULL, nHumidityDot);
}

int SetCommonParam(int nCmdID, const char *szDeviceID, const char *szValue)
{
	const char *name = CmdName(nCmdID);
	char *text;
	size_t n;
	int result;
	if (!name)
		return Execute(szDeviceID, NULL, 0);
	n = strlen(name) + (szValue ? strlen(szValue) : 0) + 5;
	text = malloc(n);
	if (szValue && szValue[0])
		snprintf(text, n, "AT+%s=%s", name, szValue);
	else
		snprintf(text, n, "AT+%s", name);
	result = Execute(szDeviceID, text, 0);
	free(text);
	return result;
}

int Send(const char *szDeviceID, const char *szParam)
{
	return Execute(szDeviceID, szParam ? szParam : "", 0);
}

int TakeCommandExecuteState(void)
{
	return lastState;
}

/* The library keeps the text; it stays valid until the next command. */
const char *TakeCommandData(void)
{
	return data ? data : "";
}

/* Licence checks always refuse. */
int CheckSaftWareVersion(void)
{
	return 0;
}

int CheckRegisterInfo(const char *szParam)
{
	return 0;
}

/* "<machine id>\r\n<host name>"; malloc'd, the caller (Mono's marshaller) frees it. */
char *GetSaftWareSerialNumber(void)
{
	char id[128] = "", host[256] = "";
	char *ret;
	FILE *f = fopen("/etc/machine-id", "r");
	if (f) {
		if (fgets(id, sizeof(id), f))
			id[strcspn(id, "\r\n")] = 0;
		fclose(f);
	}
	gethostname(host, sizeof(host) - 1);
	ret = malloc(strlen(id) + strlen(host) + 3);
	sprintf(ret, "%s\r\n%s", id, host);
	return ret;
}
