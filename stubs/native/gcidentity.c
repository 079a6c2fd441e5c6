/* Stand-in for the iOS Game Center identity plug-in behind src/GCIdentityPlugin/GCIdentity.cs:
   _GenerateIdentity only logs the request to standard output and keeps the name it was given,
   which _LastIdentityRequest answers (for tests); no identity is made. */
#include <stdio.h>

static char lastRequest[256];

void _GenerateIdentity(const char *gameObjectName)
{
    snprintf(lastRequest, sizeof lastRequest, "%s", gameObjectName ? gameObjectName : "(null)");
    printf("GCIdentity: identity requested for %s\n", lastRequest);
    fflush(stdout);
}

const char *_LastIdentityRequest(void)
{
    return lastRequest;
}
