/* Stand-in for advapi32.dll's account calls (LookupAccountName, LookupAccountSid, ConvertSidToStringSid,
   ConvertStringSidToSid) on Linux: accounts from the passwd database, SID S-1-5-21-0-0-0-<uid>, domain = host
   name, strings UTF-8 (CharSet.Auto on Mono), last error in errno; Mono maps advapi32 here by sybeTo.dll.config. */
#include <errno.h>
#include <pwd.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#define ERROR_INSUFFICIENT_BUFFER 122
#define ERROR_NONE_MAPPED 1332
#define ERROR_INVALID_SID 1337
#define SID_TYPE_USER 1

typedef struct
{
	uint8_t Revision;
	uint8_t SubAuthorityCount;
	uint8_t IdentifierAuthority[6];
	uint32_t SubAuthority[15];
} SID;

#define SID_SIZE(count) (8 + 4 * (count))

static int fail(int error)
{
	errno = error;
	return 0;
}

static void hostname(char *host, size_t size)
{
	if (gethostname(host, size) != 0)
		host[0] = 0;
	host[size - 1] = 0;
}

/* The uid of an account SID S-1-5-21-0-0-0-<uid>, or -1. */
static int64_t sid_uid(const SID *sid)
{
	static const uint8_t NT_AUTHORITY[6] = { 0, 0, 0, 0, 0, 5 };

	if (sid == 0 || sid->Revision != 1 || sid->SubAuthorityCount != 5 || memcmp(sid->IdentifierAuthority, NT_AUTHORITY, 6) != 0
		|| sid->SubAuthority[0] != 21 || sid->SubAuthority[1] != 0 || sid->SubAuthority[2] != 0 || sid->SubAuthority[3] != 0)
		return -1;
	return sid->SubAuthority[4];
}

int LookupAccountName(const char *system, const char *account, SID *sid, int32_t *cbSid,
	char *domain, int32_t *cchDomain, int32_t *use)
{
	char host[256];
	struct passwd *pw = account != 0 ? getpwnam(account) : 0;
	int32_t needDomain;

	if (pw == 0)
		return fail(ERROR_NONE_MAPPED);
	hostname(host, sizeof(host));
	needDomain = (int32_t)strlen(host) + 1;
	if (*cbSid < SID_SIZE(5) || *cchDomain < needDomain)
	{
		*cbSid = SID_SIZE(5);
		*cchDomain = needDomain;
		return fail(ERROR_INSUFFICIENT_BUFFER);
	}
	memset(sid, 0, SID_SIZE(5));
	sid->Revision = 1;
	sid->SubAuthorityCount = 5;
	sid->IdentifierAuthority[5] = 5;
	sid->SubAuthority[0] = 21;
	sid->SubAuthority[4] = (uint32_t)pw->pw_uid;
	*cbSid = SID_SIZE(5);
	strcpy(domain, host);
	*cchDomain = needDomain - 1;
	*use = SID_TYPE_USER;
	return 1;
}

int LookupAccountSid(const char *system, const SID *sid, char *name, int32_t *cchName,
	char *domain, int32_t *cchDomain, int32_t *use)
{
	char host[256];
	int64_t uid = sid_uid(sid);
	struct passwd *pw = uid >= 0 ? getpwuid((uid_t)uid) : 0;
	int32_t needName, needDomain;

	if (pw == 0)
		return fail(ERROR_NONE_MAPPED);
	hostname(host, sizeof(host));
	needName = (int32_t)strlen(pw->pw_name) + 1;
	needDomain = (int32_t)strlen(host) + 1;
	if (*cchName < needName || *cchDomain < needDomain)
	{
		*cchName = needName;
		*cchDomain = needDomain;
		return fail(ERROR_INSUFFICIENT_BUFFER);
	}
	strcpy(name, pw->pw_name);
	strcpy(domain, host);
	*cchName = needName - 1;
	*cchDomain = needDomain - 1;
	*use = SID_TYPE_USER;
	return 1;
}

/* The string is allocated with malloc: Mono's marshaller frees it after copying (Windows: LocalFree). */
int ConvertSidToStringSid(const SID *sid, char **stringSid)
{
	uint64_t authority = 0;
	char *text, *p;
	int i;

	if (sid == 0 || sid->Revision != 1 || sid->SubAuthorityCount > 15)
		return fail(ERROR_INVALID_SID);
	for (i = 0; i < 6; i++)
		authority = (authority << 8) | sid->IdentifierAuthority[i];
	text = malloc(32 + 11 * sid->SubAuthorityCount);
	if (text == 0)
		return fail(ENOMEM);
	p = text + sprintf(text, authority >> 32 ? "S-1-0x%012llX" : "S-1-%llu", (unsigned long long)authority);
	for (i = 0; i < sid->SubAuthorityCount; i++)
		p += sprintf(p, "-%u", sid->SubAuthority[i]);
	*stringSid = text;
	return 1;
}

/* The SID is allocated with malloc: the caller frees it with Marshal.FreeHGlobal (Windows: LocalFree). */
int ConvertStringSidToSid(const char *stringSid, SID **sid)
{
	SID parsed;
	const char *p;
	char *end;
	uint64_t value;
	int i;

	memset(&parsed, 0, sizeof(parsed));
	if (stringSid == 0 || strncmp(stringSid, "S-1-", 4) != 0)
		return fail(ERROR_INVALID_SID);
	p = stringSid + 4;
	value = strtoull(p, &end, strncmp(p, "0x", 2) == 0 ? 16 : 10);
	if (*p < '0' || *p > '9' || value >> 48)
		return fail(ERROR_INVALID_SID);
	for (i = 5; i >= 0; i--, value >>= 8)
		parsed.IdentifierAuthority[i] = (uint8_t)value;
	parsed.Revision = 1;
	while (*end == '-' && parsed.SubAuthorityCount < 15)
	{
		p = end + 1;
		value = strtoull(p, &end, 10);
		if (*p < '0' || *p > '9' || value > UINT32_MAX)
			return fail(ERROR_INVALID_SID);
		parsed.SubAuthority[parsed.SubAuthorityCount++] = (uint32_t)value;
	}
	if (*end != 0)
		return fail(ERROR_INVALID_SID);
	*sid = malloc(SID_SIZE(parsed.SubAuthorityCount));
	if (*sid == 0)
		return fail(ENOMEM);
	memcpy(*sid, &parsed, SID_SIZE(parsed.SubAuthorityCount));
	return 1;
}
