/* Stand-in for the iOS Game Center identity plug-in behind src/GCIdentityPlugin/GCIdentity.cs:
   _GenerateIdentity only logs the request to standard output; no identity is made. */
#include <stdio.h>

void _GenerateIdentity(const char *gameObjectName)
{
    printf("GCIdentity: identity requested for %s\n", gameObjectName ? gameObjectName : "(null)");
    fflush(stdout);
}
