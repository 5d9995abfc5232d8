/* Stand-in for the token and shutdown calls of sybeTo.SybeTo (kernel32 GetCurrentProcess, CloseHandle; advapi32
   OpenProcessToken, LookupPrivilegeValueW, AdjustTokenPrivileges, InitiateSystemShutdownW) on Linux: root holds
   every privilege, other users only SeShutdownPrivilege; a shutdown request prints one line and succeeds. */
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <unistd.h>

#define ERROR_INVALID_HANDLE 6
#define ERROR_NOT_ALL_ASSIGNED 1300
#define ERROR_NO_SUCH_PRIVILEGE 1313
#define ERROR_PRIVILEGE_NOT_HELD 1314
#define SE_PRIVILEGE_ENABLED 2

#define PROCESS ((void *)(intptr_t)-1)

typedef struct
{
	uint32_t LowPart;
	int32_t HighPart;
} LUID;

typedef struct
{
	LUID Luid;
	uint32_t Attributes;
} LUID_AND_ATTRIBUTES;

typedef struct
{
	uint32_t PrivilegeCount;
	LUID_AND_ATTRIBUTES Privileges[1];
} TOKEN_PRIVILEGES;

/* The privileges SybeTo asks for, with their LUIDs on Windows. */
static const struct
{
	const char *name;
	uint32_t luid;
} PRIVILEGES[] = { { "SeBackupPrivilege", 17 }, { "SeRestorePrivilege", 18 }, { "SeShutdownPrivilege", 19 } };

#define COUNT (sizeof(PRIVILEGES) / sizeof(PRIVILEGES[0]))
#define SHUTDOWN 2

/* The process token: which privileges are enabled. */
static int enabled[COUNT];
static int token;

static int fail(int error)
{
	errno = error;
	return 0;
}

static int held(size_t k)
{
	return geteuid() == 0 || k == SHUTDOWN;
}

void *GetCurrentProcess(void)
{
	return PROCESS;
}

int CloseHandle(void *handle)
{
	if (handle != PROCESS && handle != &token)
		return fail(ERROR_INVALID_HANDLE);
	return 1;
}

int OpenProcessToken(void *process, uint32_t access, void **tokenHandle)
{
	if (process != PROCESS)
		return fail(ERROR_INVALID_HANDLE);
	*tokenHandle = &token;
	return 1;
}

int LookupPrivilegeValueW(const uint16_t *system, const uint16_t *name, LUID *luid)
{
	size_t i, j;

	for (i = 0; i < COUNT; i++)
	{
		for (j = 0; PRIVILEGES[i].name[j] != 0 && name[j] == (uint16_t)PRIVILEGES[i].name[j]; j++)
			;
		if (PRIVILEGES[i].name[j] == 0 && name[j] == 0)
		{
			luid->LowPart = PRIVILEGES[i].luid;
			luid->HighPart = 0;
			return 1;
		}
	}
	return fail(ERROR_NO_SUCH_PRIVILEGE);
}

/* Enables or disables the privileges asked for; like Windows it succeeds with ERROR_NOT_ALL_ASSIGNED when one is not held. */
int AdjustTokenPrivileges(void *tokenHandle, int disableAll, const TOKEN_PRIVILEGES *state, uint32_t length, void *previous, uint32_t *returnLength)
{
	uint32_t i;
	size_t k;
	int error = 0;

	if (tokenHandle != &token)
		return fail(ERROR_INVALID_HANDLE);
	for (k = 0; k < COUNT; k++)
		if (disableAll)
			enabled[k] = 0;
	for (i = 0; !disableAll && i < state->PrivilegeCount; i++)
		for (k = 0; k < COUNT; k++)
			if (state->Privileges[i].Luid.LowPart == PRIVILEGES[k].luid && state->Privileges[i].Luid.HighPart == 0)
			{
				if (held(k))
					enabled[k] = (state->Privileges[i].Attributes & SE_PRIVILEGE_ENABLED) != 0;
				else
					error = ERROR_NOT_ALL_ASSIGNED;
			}
	errno = error;
	return 1;
}

/* Needs SeShutdownPrivilege enabled; prints the request instead of shutting the machine down. */
int InitiateSystemShutdownW(const uint16_t *machine, const uint16_t *message, uint32_t timeout, int force, int reboot)
{
	if (!enabled[SHUTDOWN])
		return fail(ERROR_PRIVILEGE_NOT_HELD);
	printf("InitiateSystemShutdown: %s in %u s requested (not done by the stand-in)\n", reboot ? "restart" : "shutdown", timeout);
	fflush(stdout);
	return 1;
}
