/*
 * Stand-in for the kernel32.dll calls the program imports (LoadLibrary,
 * GetProcAddress, FreeLibrary), built as an ELF shared object for Mono,
 * over dlopen/dlsym/dlclose. A bare name (no '/') loads from the current
 * folder, as Windows does; a path is used as is. Failure gives NULL / 0.
 */
#include <dlfcn.h>
#include <stdio.h>
#include <string.h>

void *LoadLibrary(const char *name)
{
    char buf[4096];

    if (!name || !*name)
        return NULL;
    if (!strchr(name, '/'))
    {
        snprintf(buf, sizeof buf, "./%s", name);
        name = buf;
    }
    return dlopen(name, RTLD_NOW);
}

void *GetProcAddress(void *module, const char *proc)
{
    return module && proc ? dlsym(module, proc) : NULL;
}

int FreeLibrary(void *module)
{
    return module && dlclose(module) == 0;
}
