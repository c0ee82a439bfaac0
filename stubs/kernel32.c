/*
 * Stand-in for the activation context calls of Windows' kernel32.dll, for running the library
 * under Mono on Linux, where Mono loads this file built as libkernel32.so for "kernel32.dll".
 * It holds only the three functions that Kernel32NativeMethods binds: CreateActCtxA opens the
 * manifest that the config names and hands out a new handle; ActivateActCtx pushes a context on
 * the calling thread's stack and hands back a new cookie; DeactivateActCtx pops the context
 * whose cookie is on top of that stack, and fails for any other cookie.
 */
#include <stdint.h>
#include <stdio.h>

typedef int BOOL;
typedef void *HANDLE;

/* ACTCTXA as ActivationContextConfig marshals it. */
typedef struct
{
    int size;
    int flags;
    const char *source;
    unsigned short processorArchitecture;
    unsigned short languageId;
    const char *assemblyDirectory;
    const char *resourceName;
    const char *applicationName;
} ACTCTXA;

#define INVALID_HANDLE_VALUE ((HANDLE)(intptr_t)-1)
#define MAX_DEPTH 256

static intptr_t last_handle;
static uintptr_t last_cookie;

/* The calling thread's activated contexts, innermost last. */
static __thread struct { HANDLE context; uintptr_t cookie; } stack[MAX_DEPTH];
static __thread int depth;

HANDLE CreateActCtxA(const ACTCTXA *config)
{
    FILE *manifest;

    if (config == NULL || config->source == NULL || (manifest = fopen(config->source, "r")) == NULL)
        return INVALID_HANDLE_VALUE;
    fclose(manifest);
    return (HANDLE)__atomic_add_fetch(&last_handle, 1, __ATOMIC_SEQ_CST);
}

/* A null context means the process default, as on Windows. */
BOOL ActivateActCtx(HANDLE context, uintptr_t *cookie)
{
    if (cookie == NULL || context == INVALID_HANDLE_VALUE || depth == MAX_DEPTH)
        return 0;
    stack[depth].context = context;
    stack[depth].cookie = *cookie = __atomic_add_fetch(&last_cookie, 1, __ATOMIC_SEQ_CST);
    depth++;
    return 1;
}

BOOL DeactivateActCtx(unsigned int flags, uintptr_t cookie)
{
    (void)flags;
    if (depth == 0 || stack[depth - 1].cookie != cookie)
        return 0;
    depth--;
    return 1;
}
