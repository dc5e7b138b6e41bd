/*
 * Stand-in for the kernel32.dll calls the program imports (LoadLibrary,
 * GetProcAddress, FreeLibrary, WaitNamedPipe, CreateFile, CreateProcess,
 * CloseHandle),
 * built as an ELF shared object for Mono. The library calls go over
 * dlopen/dlsym/dlclose: a bare name (no '/') loads from the current folder,
 * as Windows does; a path is used as is. Failure gives NULL / 0.
 * There are no Windows named pipes here, so WaitNamedPipe and CreateFile
 * find none: errno ENOENT (2), which Mono hands on as the last error,
 * reads as ERROR_FILE_NOT_FOUND.
 * CreateProcess runs its command line in the background through sh and hands
 * out no handles, so CloseHandle has none to close.
 */
#include <dlfcn.h>
#include <errno.h>
#include <stdio.h>
#include <stdlib.h>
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

int WaitNamedPipe(const char *name, unsigned int timeout)
{
    errno = ENOENT;
    return 0;
}

void *CreateFile(const char *name, unsigned int access, unsigned int share, void *security,
                 unsigned int disposition, unsigned int flags, void *template_file)
{
    errno = ENOENT;
    return (void *)-1;
}

/* Each backslash of the command line is read as '/'; the process is not waited for. */
int CreateProcess(const char *application, const char *command_line, void *process_attributes,
                  void *thread_attributes, int inherit_handles, unsigned int creation_flags,
                  void *environment, const char *current_directory, void *startup_info,
                  void *process_information)
{
    char buf[4096];
    char *c;

    if (snprintf(buf, sizeof buf, "%s &", command_line) >= (int)sizeof buf)
        return 0;
    for (c = buf; *c; c++)
        if (*c == '\\')
            *c = '/';
    return system(buf) == 0;
}

int CloseHandle(void *handle)
{
    errno = EBADF;
    return 0;
}
