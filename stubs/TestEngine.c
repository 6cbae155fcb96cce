/*
 * Stand-in for the vendor's TestEngine.dll and the Bluetooth chip behind it, which can't be had here.
 * Not the real library: it keeps one simulated chip's state, logs every call on stderr, and computes
 * the HQ reports from what the calls set. Built with gcc -shared -fPIC into libTestEngine.so, which
 * Mono loads for the program's DllImport("TestEngine.dll").
 */
#include <stdio.h>
#include <string.h>

typedef unsigned short u16;
typedef unsigned int u32;

#define CHIP_VERSION 0x3A02
#define TRANSPORT_BCSP 1

static u32 open_handle, last_handle;
static int over_spi;

static struct {
    const char *mode;
    u16 lo_freq, power_int, power_ext, attenuation, iq_trim, lo_level, tx_trim, xtal_trim, pio_dir, pio_port;
    u32 bit_count, sample_size, rxdata[5], ber[9];
} chip = { .mode = "PAUSE" };

/* Logs the call; a handle other than the open one gives -1. */
#define CALL(h, fmt, ...) \
    fprintf(stderr, "%s(handle=%u" fmt ")\n", __func__, h, ##__VA_ARGS__); \
    if ((h) == 0 || (h) != open_handle) return -1
#define START(h, m, fmt, ...) CALL(h, fmt, ##__VA_ARGS__); chip.mode = m
/* HQ reports come only over the host transport, and only in a mode that sends them. */
#define HQ(h, sends, fmt, ...) CALL(h, fmt, ##__VA_ARGS__); if (over_spi || !(sends)) return 0
#define IN_MODE(m) (strcmp(chip.mode, m) == 0)

static u32 open_new(int spi)
{
    open_handle = ++last_handle;
    over_spi = spi;
    return open_handle;
}

u32 openTestEngineSpi(int port, int multi, int transport)
{
    fprintf(stderr, "openTestEngineSpi(port=%d, multi=%d, transport=%d)\n", port, multi, transport);
    return port >= 1 ? open_new(1) : 0;
}

u32 openTestEngine(int transport, const char *device, u32 dataRate, int retryTimeOut, int usbTimeOut)
{
    int n = 0;
    char rest;
    fprintf(stderr, "openTestEngine(transport=%d, device=%s, dataRate=%u, retryTimeOut=%d, usbTimeOut=%d)\n",
            transport, device ? device : "(null)", dataRate, retryTimeOut, usbTimeOut);
    if (transport != TRANSPORT_BCSP || !device || sscanf(device, "COM%d%c", &n, &rest) != 1 || n < 1)
        return 0;
    return open_new(0);
}

int closeTestEngine(u32 h)
{
    CALL(h, "");
    open_handle = 0;
    return 1;
}

static void set_tx(const char *mode, u16 freq, u16 power_int, u16 power_ext)
{
    chip.mode = mode;
    chip.lo_freq = freq;
    chip.power_int = power_int;
    chip.power_ext = power_ext;
}

static void set_rx(const char *mode, u16 freq, u16 attenuation)
{
    chip.mode = mode;
    chip.lo_freq = freq;
    chip.attenuation = attenuation;
}

int radiotestPause(u32 h) { START(h, "PAUSE", ""); return 1; }
int radiotestDeepSleep(u32 h) { START(h, "DEEP SLEEP", ""); return 1; }
int radiotestCtsRtsLb(u32 h) { START(h, "CTS RTS LB", ""); return 1; }
int bccmdEnableDeviceUnderTestMode(u32 h) { START(h, "DUT MODE", ""); return 1; }
int radiotestRadioStatus(u32 h) { CALL(h, ""); return 1; }
int radiotestRadioStatusArray(u32 h) { CALL(h, ""); return 1; }

int radiotestTxstart(u32 h, u16 freq, u16 pint, u16 pext, short mod)
{
    CALL(h, ", loFreq=%u, powerInt=%u, powerExt=%u, modulation=%d", freq, pint, pext, mod);
    set_tx("TXSTART", freq, pint, pext);
    return 1;
}

int radiotestTxdata2(u32 h, u16 cc, u16 pint, u16 pext)
{
    CALL(h, ", countryCode=%u, powerInt=%u, powerExt=%u", cc, pint, pext);
    set_tx("TXDATA2", chip.lo_freq, pint, pext);
    return 1;
}

/* The TX starts that set frequency and powers alike. */
#define TX_START(fn, mode) \
    int fn(u32 h, u16 freq, u16 pint, u16 pext) \
    { \
        CALL(h, ", loFreq=%u, powerInt=%u, powerExt=%u", freq, pint, pext); \
        set_tx(mode, freq, pint, pext); \
        return 1; \
    }
TX_START(radiotestTxdata1, "TXDATA1")
TX_START(radiotestTxdata3, "TXDATA3")
TX_START(radiotestTxdata4, "TXDATA4")
TX_START(radiotestLoopback, "LOOP BACK")

int radiotestRxstart1(u32 h, u16 freq, int hi_side, u16 atten)
{
    CALL(h, ", loFreq=%u, hiSide=%d, attenuation=%u", freq, hi_side, atten);
    set_rx("RXSTART1", freq, atten);
    return 1;
}

int radiotestRxstart2(u32 h, u16 freq, u16 hi_side, u16 atten, u32 sample_size)
{
    CALL(h, ", loFreq=%u, hiSide=%u, attenuation=%u, sampleSize=%u", freq, hi_side, atten, sample_size);
    set_rx("RXSTART2", freq, atten);
    chip.sample_size = sample_size;
    return 1;
}

static void start_rxdata(const char *mode, u16 freq, u16 atten)
{
    set_rx(mode, freq, atten);
    memset(chip.rxdata, 0, sizeof chip.rxdata);
}

int radiotestRxdata1(u32 h, u16 freq, int hi_side, u16 atten)
{
    CALL(h, ", loFreq=%u, hiSide=%d, attenuation=%u", freq, hi_side, atten);
    start_rxdata("RXDATA1", freq, atten);
    return 1;
}

int radiotestRxdata2(u32 h, u16 cc, int hi_side, u16 atten)
{
    CALL(h, ", countryCode=%u, hiSide=%d, attenuation=%u", cc, hi_side, atten);
    start_rxdata("RXDATA2", chip.lo_freq, atten);
    return 1;
}

static void start_ber(int sample_size)
{
    chip.sample_size = sample_size;
    memset(chip.ber, 0, sizeof chip.ber);
}

int radiotestBer1(u32 h, u16 freq, int hi_side, u16 atten, int sample_size)
{
    CALL(h, ", loFreq=%u, hiSide=%d, attenuation=%u, sampleSize=%d", freq, hi_side, atten, sample_size);
    set_rx("BIT ERR1", freq, atten);
    start_ber(sample_size);
    return 1;
}

int radiotestBer2(u32 h, u16 cc, int hi_side, u16 atten, int sample_size)
{
    CALL(h, ", countryCode=%u, hiSide=%d, attenuation=%u, sampleSize=%d", cc, hi_side, atten, sample_size);
    set_rx("BIT ERR2", chip.lo_freq, atten);
    start_ber(sample_size);
    return 1;
}

int radiotestBerLoopback(u32 h, u16 freq, u16 pint, u16 pext, int sample_size)
{
    CALL(h, ", loFreq=%u, powerInt=%u, powerExt=%u, sampleSize=%d", freq, pint, pext, sample_size);
    set_tx("BER LOOP BACK", freq, pint, pext);
    start_ber(sample_size);
    return 1;
}

int radiotestPcmLb(u32 h, u16 mode) { START(h, "PCM LB", ", pcmMode=%u", mode); return 1; }
int radiotestPcmExtLb(u32 h, u16 mode) { START(h, "PCM EXT LB", ", pcmMode=%u", mode); return 1; }

int radiotestStereoCodecLB(u32 h, u16 rate, u16 route)
{
    START(h, "STEREO CODEC LB", ", sampleRate=%u, route=%u", rate, route);
    return 1;
}

int radiotestPcmTimingIn(u32 h, u16 pio_line, u16 clk_sync)
{
    START(h, "PCM TIMING IN", ", pioLine=%u, clkSync=%u", pio_line, clk_sync);
    return 1;
}

int radiotestPcmTone(u32 h, u16 freq, u16 amplitude, u16 constant)
{
    START(h, "PCM TONE", ", freq=%u, amplitude=%u, constant=0x%04X", freq, amplitude, constant);
    return 1;
}

int radiotestSettle(u32 h, u16 start, u16 end)
{
    START(h, "SETTLE", ", start=%u, end=%u", start, end);
    return 1;
}

int radiotestCfgFreq(u32 h, u16 txrx, u16 loopback, u16 report)
{
    CALL(h, ", txRxInterval=%u, loopbackInterval=%u, reportInterval=%u", txrx, loopback, report);
    return 1;
}

int radiotestCfgPkt(u32 h, u16 type, u16 size) { CALL(h, ", packetType=%u, packetSize=%u", type, size); return 1; }
int radiotestCfgTxIf(u32 h, short offset) { CALL(h, ", offset=%d", offset); return 1; }
int radiotestCfgUapLap(u32 h, u16 uap, u32 lap) { CALL(h, ", uap=0x%X, lap=0x%X", uap, lap); return 1; }
int bccmdProvokeFault(u32 h, u16 fault) { CALL(h, ", fault=0x%X", fault); return 1; }

int radiotestCfgBitError(u32 h, u32 bit_count, int reset)
{
    CALL(h, ", bitCount=%u, reset=%d", bit_count, reset);
    chip.bit_count = bit_count;
    return 1;
}

int radiotestCfgXtalFtrim(u32 h, u16 trim) { CALL(h, ", trim=0x%X", trim); chip.xtal_trim = trim; return 1; }
int radiotestCfgIqTrim(u32 h, u16 trim) { CALL(h, ", trim=0x%X", trim); chip.iq_trim = trim; return 1; }
int radiotestCfgTxTrim(u32 h, u16 trim) { CALL(h, ", trim=%u", trim); chip.tx_trim = trim; return 1; }
int radiotestCfgLoLvl(u32 h, u16 level) { CALL(h, ", level=%u", level); chip.lo_level = level; return 1; }

int bccmdSetPio(u32 h, u16 mask, u16 port)
{
    CALL(h, ", mask=0x%X, port=0x%X", mask, port);
    chip.pio_port = (chip.pio_port & ~mask) | (port & mask);
    chip.pio_dir = mask;
    return 1;
}

int bccmdGetPio(u32 h, u16 *mask, u16 *port)
{
    CALL(h, "");
    *mask = chip.pio_dir;
    *port = chip.pio_port;
    return 1;
}

int bccmdGetChipVersion(u32 h, u16 *version)
{
    CALL(h, "");
    *version = CHIP_VERSION;
    return 1;
}

static u16 rx_gain(void) { return chip.attenuation < 15 ? 15 - chip.attenuation : 0; }
static u16 image_ratio(void) { return 20 + (chip.iq_trim & 0x1F); }
static u16 rssi(void) { return chip.attenuation < 100 ? 100 - chip.attenuation : 0; }

int hqGetRadioStatus(u32 h, u16 *data, int timeout)
{
    HQ(h, 1, ", timeout=%d", timeout);
    u16 words[7] = { chip.power_int, chip.power_ext, rx_gain(), chip.attenuation, chip.lo_level, chip.iq_trim, image_ratio() };
    memcpy(data, words, sizeof words);
    return 1;
}

int hqGetRadioStatusArray(u32 h, u16 *data, int timeout)
{
    HQ(h, 1, ", timeout=%d", timeout);
    u16 words[10] = { chip.power_int, chip.power_ext, rx_gain(), chip.lo_level, chip.iq_trim, image_ratio(),
                      chip.attenuation, (u16)(chip.lo_level * 8 + chip.tx_trim), chip.xtal_trim, (u16)(chip.xtal_trim * 2) };
    memcpy(data, words, sizeof words);
    return 1;
}

int hqGetRssi(u32 h, int timeout, int samples, u16 *data)
{
    HQ(h, IN_MODE("RXSTART2"), ", timeout=%d, samples=%d", timeout, samples);
    for (int i = 0; i < samples; i++)
        data[i] = rssi();
    return 1;
}

/* Each read counts 16 more packets; the good ones fall with the attenuation. */
int hqGetRxdata(u32 h, int timeout, u16 *data)
{
    HQ(h, IN_MODE("RXDATA1") || IN_MODE("RXDATA2"), ", timeout=%d", timeout);
    u32 good = chip.attenuation < 16 ? 16 - chip.attenuation : 0;
    chip.rxdata[0] += 16;
    chip.rxdata[1] += good;
    chip.rxdata[2] += 16 - good;
    chip.rxdata[3] += rssi();
    chip.rxdata[4] += 1;
    for (int i = 0; i < 5; i++)
        data[i] = (u16)chip.rxdata[i];
    return 1;
}

int hqGetBer(u32 h, int timeout, u32 *data)
{
    HQ(h, IN_MODE("BIT ERR1") || IN_MODE("BIT ERR2") || IN_MODE("BER LOOP BACK"), ", timeout=%d", timeout);
    for (int i = 0; i < 9; i++)
        data[i] = chip.ber[i] += chip.sample_size;
    return 1;
}
