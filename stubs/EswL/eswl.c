/* Stand-in for the native library EswL: gives the database name, password and call password
   from environment variables (ESWL_DBNAME, default "ESWDB"; ESWL_PASS and ESWL_CALLPASS, default empty). */
#include <stdlib.h>
#include <string.h>

/* Copies the setting into buf (size bytes, ending NUL included); returns the length copied. */
static int copy_setting(const char *name, const char *fallback, char *buf, unsigned int size)
{
	const char *value = getenv(name);
	size_t len;

	if (value == NULL)
		value = fallback;
	if (buf == NULL || size == 0)
		return 0;
	len = strlen(value);
	if (len > size - 1)
		len = size - 1;
	memcpy(buf, value, len);
	buf[len] = '\0';
	return (int)len;
}

int GetDbNameV(char *buf, unsigned int size) { return copy_setting("ESWL_DBNAME", "ESWDB", buf, size); }
int GetPassV(char *buf, unsigned int size) { return copy_setting("ESWL_PASS", "", buf, size); }
int GetCallPassV(char *buf, unsigned int size) { return copy_setting("ESWL_CALLPASS", "", buf, size); }
