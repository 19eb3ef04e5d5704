// Stand-in for the native "Docking" platform plugin: it keeps the callback and answers each request at once with its own JSON; the real service (event logs, sharing, picture upload and checks) is not rebuilt.
#include <stdlib.h>
#include <string.h>

typedef void (*ResponseFunc)(int nRespID, int retCode, int nReqID, int nResponseType, const char *szInfo, unsigned int len, const char *szInfo2);

typedef struct { ResponseFunc callback; } Docking;

/* Answers ready (response id 0) before it returns. szInfo, the game's folder, is not used. */
void *CreateDocking(ResponseFunc callback, const char *szInfo)
{
	Docking *p = malloc(sizeof(Docking));
	p->callback = callback;
	callback(0, 0, 0, 0, NULL, 0, NULL);
	return p;
}

/* Answers before it returns: response id 1, ret 0, type 0, the JSON (szInfo2) as the payload and the event name (szInfo1) second. */
int Request(void *pContext, int reqID, const char *szInfo1, const char *szInfo2, const char *szInfo3)
{
	Docking *p = pContext;
	p->callback(1, 0, reqID, 0, szInfo2, (unsigned int)strlen(szInfo2), szInfo1);
	return 1;
}

void DestroyDocking(void *pContext)
{
	free(pContext);
}
