/* Stand-in for kernel32.dll's drive calls (GetLogicalDrives, QueryDosDeviceW) on Linux: the root file
   system is drive C:, device \Device\HarddiskVolume1; Mono maps kernel32.dll here by sybeTo.dll.config. */
#include <errno.h>
#include <stdint.h>

#define ERROR_FILE_NOT_FOUND 2
#define ERROR_INSUFFICIENT_BUFFER 122

static const char ROOTDEVICE[] = "\\Device\\HarddiskVolume1";

/* Bit 0 is A:, bit 2 is C:. */
uint32_t GetLogicalDrives(void)
{
	return 1u << 2;
}

/* Writes the device of the DOS name (UTF-16) into target, ended by two nulls; returns the characters written. */
uint32_t QueryDosDeviceW(const uint16_t *device, uint16_t *target, uint32_t max)
{
	uint32_t i, len = sizeof(ROOTDEVICE) - 1;

	if (device == 0 || (device[0] != 'C' && device[0] != 'c') || device[1] != ':' || device[2] != 0)
	{
		errno = ERROR_FILE_NOT_FOUND;
		return 0;
	}
	if (max < len + 2)
	{
		errno = ERROR_INSUFFICIENT_BUFFER;
		return 0;
	}
	for (i = 0; i < len; i++)
		target[i] = (uint16_t)ROOTDEVICE[i];
	target[len] = 0;
	target[len + 1] = 0;
	return len + 2;
}
