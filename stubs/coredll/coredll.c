/* Stand-in for Windows CE's coredll.dll, with only the call briroFen makes. A device would start
   the application at the event (11: wake-up, 0: none); here the call is only told on stderr. */
#include <stdio.h>

void CeRunAppAtEvent(const char *path, unsigned int event)
{
	fprintf(stderr, "CeRunAppAtEvent: %s, event %u\n", path, event);
}
