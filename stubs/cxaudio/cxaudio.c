/* Stand-in for the CX audio SDK's patch-file check (CxAudioSDK.dll, CxMemoryPatchCheckFile), which
 * USBCXAdapter's NativeMethods.cs declares with DllImport; Mono maps CxAudioSDK.dll here (Core.dll.config).
 * It parses the S37 (Motorola S-record) patch file it is handed: counts the data records (S1-S3)
 * and their data bytes, keeps the address range and the S0 header text. A missing file, a line
 * that is no S-record, a wrong checksum or no data record fails. The device-side calls are
 * managed (CxAudioHidDev.cs).
 * Build: gcc -shared -fPIC -O2 -o libcxaudio.so stubs/cxaudio/cxaudio.c */
#include <stdio.h>
#include <stdint.h>
#include <string.h>

typedef struct
{
    uint32_t cbSize, Records, Bytes, StartAddress, EndAddress;
    char Header[32];
} S37_FILE;

enum { CX_STATUS_OK, CX_STATUS_INVALID_PARAM, CX_STATUS_FILE_ERROR, CX_STATUS_INVALID_FILE };

static int hexbyte(const char *p)
{
    int i, v = 0;
    for (i = 0; i < 2; i++) {
        char c = p[i];
        v <<= 4;
        if (c >= '0' && c <= '9') v |= c - '0';
        else if (c >= 'A' && c <= 'F') v |= c - 'A' + 10;
        else if (c >= 'a' && c <= 'f') v |= c - 'a' + 10;
        else return -1;
    }
    return v;
}

/* One S-record line: 0 when valid, its type, address and data bytes returned. */
static int parse_record(const char *line, int *type, uint32_t *addr, unsigned char *data, int *len)
{
    static const int addrlen[10] = { 2, 2, 3, 4, 0, 2, 3, 4, 3, 2 };
    int count, i, b, sum;
    size_t n = strlen(line);
    if (n < 4 || line[0] != 'S' || line[1] < '0' || line[1] > '9' || line[1] == '4')
        return -1;
    *type = line[1] - '0';
    count = hexbyte(line + 2);
    if (count < addrlen[*type] + 1 || n != (size_t)(4 + 2 * count))
        return -1;
    sum = count;
    *addr = 0;
    *len = 0;
    for (i = 0; i < count; i++) {
        if ((b = hexbyte(line + 4 + 2 * i)) < 0)
            return -1;
        sum += b;
        if (i < addrlen[*type])
            *addr = (*addr << 8) | (uint32_t)b;
        else if (i < count - 1)
            data[(*len)++] = (unsigned char)b;
    }
    return ((sum & 0xFF) == 0xFF) ? 0 : -1;
}

int CxMemoryPatchCheckFile(const uint16_t *szPatchFile, S37_FILE *pS37File)
{
    char path[1024], line[600];
    unsigned char data[300];
    size_t i, o = 0;
    int type, len, status = CX_STATUS_OK;
    uint32_t addr;
    FILE *f;

    if (szPatchFile == NULL || pS37File == NULL || pS37File->cbSize != sizeof(S37_FILE))
        return CX_STATUS_INVALID_PARAM;
    /* UTF-16 name to UTF-8; the suite joins paths with '\' */
    for (i = 0; szPatchFile[i] && o < sizeof(path) - 4; i++) {
        uint16_t c = szPatchFile[i];
        if (c == '\\') path[o++] = '/';
        else if (c < 0x80) path[o++] = (char)c;
        else if (c < 0x800) { path[o++] = (char)(0xC0 | (c >> 6)); path[o++] = (char)(0x80 | (c & 0x3F)); }
        else { path[o++] = (char)(0xE0 | (c >> 12)); path[o++] = (char)(0x80 | ((c >> 6) & 0x3F)); path[o++] = (char)(0x80 | (c & 0x3F)); }
    }
    path[o] = 0;
    if ((f = fopen(path, "r")) == NULL)
        return CX_STATUS_FILE_ERROR;

    memset((char *)pS37File + sizeof(uint32_t), 0, sizeof(S37_FILE) - sizeof(uint32_t));
    while (status == CX_STATUS_OK && fgets(line, sizeof(line), f) != NULL) {
        line[strcspn(line, "\r\n")] = 0;
        if (line[0] == 0)
            continue;
        if (parse_record(line, &type, &addr, data, &len) != 0)
            status = CX_STATUS_INVALID_FILE;
        else if (type == 0)
            memcpy(pS37File->Header, data, len < 31 ? len : 31);
        else if (type >= 1 && type <= 3) {
            if (pS37File->Records == 0 || addr < pS37File->StartAddress)
                pS37File->StartAddress = addr;
            if (addr + len > pS37File->EndAddress)
                pS37File->EndAddress = addr + len;
            pS37File->Records++;
            pS37File->Bytes += len;
        }
    }
    fclose(f);
    if (status == CX_STATUS_OK && pS37File->Records == 0)
        status = CX_STATUS_INVALID_FILE;
    return status;
}
